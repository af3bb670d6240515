/*
 * Shows a pooled effect at each left click or touch point: Awake builds count slots, Update takes
 * the first free slot, and a coroutine shows that effect for 1.5 s before freeing the slot.
 */
using UnityEngine;
using System.Collections;

public class UITouchPointEffect : MonoBehaviour
{
    public GameObject touchEffect;
    public int count;
    private GameObject[] touchEffects;
    private Camera uiCamera;
    private bool[] inUse;

    public static UITouchPointEffect _instance;

    /// <summary>
    /// Creates an instance from the prefab; its Awake then sets _instance.
    /// </summary>
    public static void Init(Object prefab)
    {
        Instantiate(prefab);
    }

    void Awake()
    {
        _instance = this;
        DontDestroyOnLoad(this);

        // count must be at least 1, since slot 0 is always written; slot 0 reuses the assigned
        // touchEffect itself, and the other slots are clones parented to this object.
        touchEffects = new GameObject[count];
        touchEffects[0] = touchEffect;
        touchEffects[0].SetActive(false);
        for (int i = 1; i < count; i++)
        {
            touchEffects[i] = Instantiate(touchEffect);
            touchEffects[i].transform.parent = transform;
            touchEffects[i].transform.localScale = Vector3.one;
            touchEffects[i].SetActive(false);
        }

        inUse = new bool[count];

        uiCamera = GetComponent<Canvas>().worldCamera;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // When every slot is in use, the click shows nothing.
            for (int i = 0; i < touchEffects.Length; i++)
            {
				if(! inUse[i])
				{
                    StartCoroutine(TouchAnimation(i, uiCamera.ScreenToWorldPoint(Input.mousePosition)));
                    break;
                }
            }
        }
    }

    IEnumerator TouchAnimation(int idx, Vector3 pos)
    {
        // Zeroing z puts the effect on the z = 0 plane, whatever depth the camera conversion
        // returned.
        pos.z = 0;
        touchEffects[idx].transform.position = pos;
        inUse[idx] = true;
        touchEffects[idx].SetActive(inUse[idx]);
        yield return new WaitForSeconds(1.5f);
        if (inUse[idx])
        {
            inUse[idx] = false;
            touchEffects[idx].SetActive(inUse[idx]);
        }
    }
}
