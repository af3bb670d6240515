using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// Boot (J01) and the engine rules the game leans on.
public class EngineBootTests
{
	static string FreshData()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Engine.Init(dir);
		return dir;
	}

	static string CaptureErrors(Action action)
	{
		var old = Console.Error;
		var sw = new StringWriter();
		Console.SetError(sw);
		try { action(); } finally { Console.SetError(old); }
		return sw.ToString();
	}

	[Fact]
	public void Boot_GoSplash_asks_for_SPLASH()
	{
		FreshData();
		Host.Scenes.RegisterAll();
		Application.LoadLevel("INITSCENE");
		string errors = CaptureErrors(() => Engine.Run(0.5f));
		if (Application.CanStreamedLevelBeLoaded("SPLASH"))
			Assert.Equal("SPLASH", Application.loadedLevelName);
		else
		{
			Assert.Contains("Scene 'SPLASH' couldn't be loaded because it has not been added to the build settings", errors);
			Assert.Equal("INITSCENE", Application.loadedLevelName);
		}
	}

	class Recorder : MonoBehaviour
	{
		public static List<string> log = new List<string>();
		public GameObject target;
		public bool done;
		void Awake() { log.Add("Awake " + name); }
		void OnEnable() { log.Add("OnEnable " + name); }
		void Start() { log.Add("Start " + name); }
		void OnDisable() { log.Add("OnDisable " + name); }
		public IEnumerator Wait(object seconds) { yield return new WaitForSeconds((float)seconds); done = true; }
	}
	class Singleton : MonoBehaviour { void Awake() { Recorder.log.Add("base Awake"); } }
	class Derived : Singleton { void Awake() { Recorder.log.Add("derived Awake"); } }

	[Fact]
	public void Messages_coroutines_and_fake_null()
	{
		FreshData();
		Recorder.log.Clear();
		var rec = new GameObject("a").AddComponent<Recorder>();
		new GameObject("d").AddComponent<Derived>();
		Engine.Step();
		Assert.Equal(new[] { "Awake a", "OnEnable a", "derived Awake", "Start a" }, Recorder.log);

		// WaitForSeconds runs on scaled time.
		Time.timeScale = 0.5f;
		rec.StartCoroutine("Wait", 1f);
		Engine.Run(1.5f);
		Assert.False(rec.done);
		Engine.Run(0.6f);
		Assert.True(rec.done);

		// A missing name is logged as Unity does; deactivation runs OnDisable.
		Assert.Contains("Coroutine 'Nope' couldn't be started!", CaptureErrors(() => rec.StartCoroutine("Nope")));
		rec.gameObject.SetActive(false);
		Assert.Equal("OnDisable a", Recorder.log[Recorder.log.Count - 1]);

		// Destroy takes effect at the end of the frame; then the object equals null.
		GameObject go = rec.gameObject;
		Object.Destroy(go);
		Assert.True(go != null);
		Engine.Step();
		Assert.True(go == null);
		Assert.False(rec);
	}

	[Fact]
	public void Instantiate_remaps_inner_references_and_prefabs_stay_dormant()
	{
		FreshData();
		Recorder.log.Clear();
		Engine.RegisterPrefab("Thing", () =>
		{
			var root = new GameObject("Thing");
			var child = new GameObject("Child");
			child.transform.parent = root.transform;
			root.AddComponent<Recorder>().target = child;
			return root;
		});
		var prefab = (GameObject)Resources.Load("Thing");
		Assert.Empty(Recorder.log);
		Assert.Null(Object.FindObjectOfType<Recorder>());

		var clone = (GameObject)Object.Instantiate(prefab, new Vector3(1, 2, 3), Quaternion.identity);
		var rec = clone.GetComponent<Recorder>();
		Assert.Same(clone.transform.Find("Child").gameObject, rec.target);
		Assert.NotSame(prefab.GetComponent<Recorder>().target, rec.target);
		Assert.Equal(new[] { "Awake Thing(Clone)", "OnEnable Thing(Clone)" }, Recorder.log);
		Assert.Equal(2f, rec.target.transform.position.y);
		Assert.Same(rec, Object.FindObjectOfType<Recorder>());
	}

	[Fact]
	public void Load_keeps_DontDestroyOnLoad_and_PlayerPrefs_survive_a_restart()
	{
		string dir = FreshData();
		Engine.RegisterScene("A", () => new GameObject("sceneObject"));
		var kept = new GameObject("kept").AddComponent<Recorder>();
		Object.DontDestroyOnLoad(kept);
		var lost = new GameObject("lost");
		Application.LoadLevel("A");
		Engine.Step();
		Assert.Equal("A", Application.loadedLevelName);
		Assert.True(kept != null);
		Assert.True(lost == null);

		PlayerPrefs.SetInt("level", 7);
		Engine.Init(dir);
		Assert.Equal(7, PlayerPrefs.GetInt("level", 0));
		PlayerPrefs.DeleteAll();
		Engine.Init(dir);
		Assert.False(PlayerPrefs.HasKey("level"));
	}
}
