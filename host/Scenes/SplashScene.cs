// SPLASH (also loaded as "splash"): splash on the main camera with its logos, the map error popup, the still-cut
// story (STILLCUT_MANAGER), the storage permission popup, and the persistent objects (Persistent.cs).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterSplashScene()
		{
			Engine.RegisterScene("SPLASH", BuildSplash);
			Engine.RegisterScene("splash", BuildSplash);
		}

		static void BuildSplash()
		{
			// A placeholder piece of art: an object with a sprite of that name.
			GameObject Art(string name, Transform parent, bool active = true)
			{
				GameObject go = Make(name, parent);
				go.AddComponent<tk2dSprite>().Collection.spriteNames.Add(name);
				go.SetActive(active);
				return go;
			}
			tk2dUIItem Button(string name, Transform parent, GameObject target, string method)
			{
				tk2dUIItem item = Art(name, parent).AddComponent<tk2dUIItem>();
				item.sendMessageTarget = target;
				item.SendMessageOnClickMethodName = method;
				return item;
			}

			// The main camera first: Camera.main finds it, and STILLCUT_MANAGER reaches splash through it.
			GameObject camera = Make("Main Camera");
			camera.AddComponent<Camera>();
			splash sp = camera.AddComponent<splash>();
			sp.GoogleLogo = Art("GoogleLogo", camera.transform, false);
			sp.MyLogo = Art("MyLogo", camera.transform, false);
			sp.KakaoLogo = Art("KakaoLogo", camera.transform, false);

			// splash.Awake hides it; OpenMapErrorPopup fills TEXT and Button/TEXT.
			GameObject popup = Art("MapErrorPopup", null);
			Make("TEXT", popup.transform).AddComponent<tk2dTextMesh>();
			tk2dUIItem ok = Button("Button", popup.transform, camera, "MapErorPopupOkButtonClicked");
			Make("TEXT", ok.transform).AddComponent<tk2dTextMesh>();
			sp.MapErrorPopup = popup;

			// The story: four pages tweened in and out; a tap anywhere (NEXT) calls Next.
			GameObject still = Make("STILL_CUT");
			still.AddComponent<AudioSource>().playOnAwake = false;
			STILLCUT_MANAGER sc = still.AddComponent<STILLCUT_MANAGER>();
			Transform s = still.transform;
			sc.Scene1_1 = Art("Scene1_1", s);
			sc.Scene1_2 = Art("Scene1_2", s);
			sc.Scene2_1 = Art("Scene2_1", s);
			sc.Scene2_2 = Art("Scene2_2", s);
			sc.Scene3_BG = Art("Scene3_BG", s);
			Transform bg3 = sc.Scene3_BG.transform;
			sc.Scene3_Mayor = Art("Scene3_Mayor", bg3);
			sc.Scene3_Girl = Art("Scene3_Girl", bg3);
			sc.Scene3_Train = Art("Scene3_Train", bg3);
			for (int i = 0; i < sc.DollerSymbol.Length; i++) sc.DollerSymbol[i] = Art("DollerSymbol" + i, bg3);
			sc.Scene4_BG = Art("Scene4_BG", s);
			Transform bg4 = sc.Scene4_BG.transform;
			sc.Scene4_Shot = Art("Scene4_Shot", bg4);
			sc.Scene4_Friends = Art("Scene4_Friends", bg4);
			sc.Scene4_Line = Art("Scene4_Line", bg4);
			sc.Scene4_Feng = Art("Scene4_Feng", bg4);
			sc.Scene4_Text = Art("Scene4_Text", bg4);
			sc.Hand = Art("Hand", s, false);
			Button("NEXT", s, still, "Next");
			sc.ReplayButton = Button("ReplayButton", s, still, "Replay").gameObject;
			AudioClip Clip(string name) { return new AudioClip("stillcut_" + name, 1f); }
			sc.Scene_Page_clip = Clip("page");
			sc.Scene1_1_clip = Clip("1_1"); sc.Scene1_2_clip = Clip("1_2");
			sc.Scene2_1_clip = Clip("2_1"); sc.Scene2_2_clip = Clip("2_2");
			sc.Scene3_1_clip = Clip("3_1"); sc.Scene3_2_clip = Clip("3_2"); sc.Scene3_3_clip = Clip("3_3");
			sc.Scene4_1_clip = Clip("4_1"); sc.Scene4_2_clip = Clip("4_2");
			still.SetActive(false);
			sp.STILL_CUT = still;

			BuildPersistentObjects();

			// No script or scene name in the code places the storage permission popup; its Awake asks at once,
			// so it sits in the first scene with a screen.
			GameObject permission = Make("PermissionPopup");
			PermissionPopupManager pm = permission.AddComponent<PermissionPopupManager>();
			pm.BlackBack = Art("BlackBack", permission.transform);
			pm.Mainobject = Art("MainObject", permission.transform);
			Button("OKButton", pm.Mainobject.transform, permission, "OKButton");
			pm.PermissionNeverCheck = Art("PermissionNeverCheck", permission.transform, false);
		}
	}
}
