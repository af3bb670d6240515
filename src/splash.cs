/*
 * Splash-screen component: Awake hides the map error popup, then Start resets the time scale,
 * initializes the language and level-manager singletons, and launches the Go_Title coroutine by
 * name.
 */
using UnityEngine;
using GalsafenModule;

public partial class splash : MonoBehaviour {
    public GameObject GoogleLogo;
    public GameObject MyLogo;
    public GameObject KakaoLogo;
    public GameObject MapErrorPopup;

    private bool _mapInitComplete = false;

    public GameObject STILL_CUT;

    private AsyncOperation async = null;

    private string mapMainURL = string.Empty;
    protected string VersionInfo = string.Empty;
    protected string FileLink = string.Empty;
    private bool DontTouch = false;

    void CheckScene()
    {
        // Scans every .unity file under Assets/_SCENES, including subfolders, and throws on the
        // first scene name that Application.CanStreamedLevelBeLoaded rejects.
        string[] files = System.IO.Directory.GetFiles(Application.dataPath + "/_SCENES", "*.unity", System.IO.SearchOption.AllDirectories);
        for (int i = 0; i < files.Length; i++)
        {
            string sceneName = System.IO.Path.GetFileNameWithoutExtension(files[i]);
            if (Application.CanStreamedLevelBeLoaded(sceneName) == false)
            {
                throw new System.InvalidOperationException(string.Format("{0} is not exist", sceneName));
            }
        }
    }

    void Awake() {
        if (MapErrorPopup != null) {
            MapErrorPopup.SetActive(false);
        }
    }

    void Start () {
        // Restores normal speed, so a pause or slow-motion left by an earlier scene does not carry
        // over.
        Time.timeScale = 1.0f;
        GalsafenUtils.Lang.Initialize();
        LevelManager.inst.Initialize();
        // Starting the coroutine by string lets StopCoroutine("Go_Title") cancel it later.
        StartCoroutine("Go_Title");
	}
}
