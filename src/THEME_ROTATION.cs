/*
 * Turns tRotateObject by changing its localEulerAngles while the pointer is held, and on enable
 * shows the theme's unlocked sub-objects. Awake caches the numbered children of THEME and its
 * Earth child. OnEnable and NewObjectInit activate numbered objects and hide the Earth children of
 * the same name. ObjectTouchDown sets the drag state that Update reads each frame, and
 * ObjectTochUp clears it.
 */
using UnityEngine;

public class THEME_ROTATION : MonoBehaviour {

	public Transform tRotateObject;
	
	private Vector3 vDownPos = Vector3.zero;
	private Vector3 vDownScale = Vector3.zero;

	private float m_fCameraRotate;

	private float m_fObjectScale;

	private float _scale = 1f;
	
	private bool isRotate;

	private bool bisTouch;

	private GameObject[] _Object;

	private Transform tEarth;

	public int nThemeIndex;

	private int Current_Opening_Object_Index;

	void Awake()
	{
		if(tRotateObject.Find("THEME") != null)
		{
			// Sized one less than THEME's child count; each index i is looked up as "THEME/i", so
			// children named 0 to Length-1 must exist or .gameObject throws.
			_Object = new GameObject[tRotateObject.Find("THEME").childCount-1];	
            for (int i = 0; i < _Object.Length; i++)
            {
                _Object[i] = tRotateObject.Find("THEME/"+i).gameObject;
            }         
		}
		if(tRotateObject.Find("THEME/Earth")!=null)
		{
			tEarth = tRotateObject.Find("THEME/Earth");
		}
	}
	void OnEnable()
	{
		if(_Object!=null)
		{
			// GetThemeIndex takes a zero-based theme index, hence nThemeIndex-1; the result bounds
			// the loop below and must not exceed _Object.Length.
			Current_Opening_Object_Index = MonoSingleton<MainSystem>.inst.pThemeIndex.GetThemeIndex(nThemeIndex-1);
			Debug.Log("CurrentOpeningObjectIndex : " + Current_Opening_Object_Index);

			if (MonoSingleton<MainSystem>.inst.SelectThemeInfo(nThemeIndex - 1)!=0)
			{
				for (int i = 0; i < Current_Opening_Object_Index; i++)
				{
					_Object[i].SetActive(true);
					if(tEarth != null && tEarth.Find(i.ToString())!=null)
					{
						tEarth.Find(i.ToString()).gameObject.SetActive(false);
					}
				}
			}
			else
			{
				// When SelectThemeInfo returns 0, every object is shown rather than only the first
				// Current_Opening_Object_Index.
				for (int i = 0; i < _Object.Length; i++)
				{
					_Object[i].SetActive(true);
					if(tEarth != null && tEarth.Find(i.ToString())!=null)
					{
						tEarth.Find(i.ToString()).gameObject.SetActive(false);
					}
				}
			}
		}
	}
	public void NewObjectInit(int _currentObjectNum)
	{
		if(_Object!=null)
		{
			Debug.Log("CurrentOpeningObjectIndex : " + _currentObjectNum);

			_Object[_currentObjectNum].SetActive(true);
			if(tEarth != null && tEarth.Find(_currentObjectNum.ToString())!=null)
			{
				tEarth.Find(_currentObjectNum.ToString()).gameObject.SetActive(false);
			}                
						
		}
	}

	void ObjectTouchDown()
	{
		vDownPos = Input.mousePosition.sY(0f);
		vDownScale = Input.mousePosition.sX(0f);

		_scale = tRotateObject.transform.localScale.x;
		isRotate = true;
		bisTouch = true;
	}
    void ObjectTochUp()
    {
		isRotate = false;
		bisTouch = false;
		m_fCameraRotate = 0f;
    }

    void Update()
	{
		if (!bisTouch)
			return;
		if (isRotate)
		{
			Vector2 _mousePos = Input.mousePosition.sY(0f);

			float fTouchMove = Vector2.Distance(vDownPos, _mousePos) * 2f;
			// An unchanged non-zero distance means the pointer stopped; the drag origin moves
			// there and rotation pauses until the else branch sees the distance change.
			if (m_fCameraRotate == fTouchMove && fTouchMove != 0f)
			{
				vDownPos = _mousePos;
				isRotate = false;
			}
			m_fCameraRotate = fTouchMove;

            if (vDownPos.x < _mousePos.x )
            {
				fTouchMove *= -1f;
			}

            // Example: a 50-pixel drag doubles to 100, and a 0.02 s frame gives 100 × 0.02 × 0.4 =
            // 0.8 here.
            tRotateObject.localEulerAngles = tRotateObject.localEulerAngles.pY(fTouchMove * Time.deltaTime * 0.4f);			
		}
		else
		{
			Vector2 _mousePos = Input.mousePosition.sY(0f);
			float fTouchMove = Vector2.Distance(vDownPos, _mousePos);
			if (m_fCameraRotate != fTouchMove)
			{
				isRotate = true;
			}
		}
	}
}
