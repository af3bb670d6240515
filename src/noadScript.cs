/*
 * Builds a loading caption. Awake hides this object and its two assigned text parts, then adds a
 * copy of the SysFontObject resource as a child at (1.9, -1, 0) that shows the localized loading
 * message.
 */
using UnityEngine;

public class noadScript : MonoBehaviour {
	
	protected GameObject cSysFontObject;
	protected static GameObject cSysFontTemplate_;
	public tk2dSprite text;

	public tk2dTextMesh fontText;



	protected static bool bInitialized_ = false;

	
	void Awake()
	{
		gameObject.SetActive(false);

		if (bInitialized_ == false)
		{
			// Static, so the template is loaded once and shared by every instance.
			bInitialized_ = true;
			cSysFontTemplate_ = Resources.Load("SysFontObject") as GameObject;          
		}

		text.gameObject.SetActive(false);
		fontText.gameObject.SetActive(false);

		cSysFontObject = Instantiate(cSysFontTemplate_);

		cSysFontObject.transform.parent = transform;
		cSysFontObject.transform.localPosition = new Vector3(1.9f, -1.0f, 0);

		cSysFontObject.transform.Find("Text").GetComponent<SysFontText>().Text = GalsafenUtils.Lang.GetLoadingMessage();


	}

	void OnEnable()
	{
	}




}
