// ThemeScene: the lobby. ThemeSystem with the theme list (THEME_0..THEME_9), the preview of the selected theme with its
// Start, LockOpen and Clear buttons, the level grid of MissionFrameManager, the pre-start popup, the welcome popup, the
// theme unlock popup, and the heart HUD and option bar.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterThemeScene()
		{
			Engine.RegisterScene("ThemeScene", BuildThemeScene);
		}

		static void BuildThemeScene()
		{
			var cam = Make("Main Camera").AddComponent<Camera>();
			cam.orthographicSize = 16f;
			cam.transform.position = new Vector3(0f, 0f, -10f);
			var ts = Make("ThemeSystem").AddComponent<ThemeSystem>();
			GameObject target = ts.gameObject;

			// The theme screen, which is also the mission board that the pre-start popup replaces: TOP holds the
			// preview, the theme's name and its buttons, BOTTOM the theme list and the level grid.
			var screen = Make("THEME_SCROLL");
			ts.THEME_SCROLL = screen.AddComponent<tk2dUIScrollableArea>();
			ts.MissionBoard = screen;
			Transform top = Make("TOP", screen.transform).transform, bottom = Make("BOTTOM", screen.transform).transform;
			Make("AdRoot", bottom);
			ts.THEME_TOP = Make("THEME_TOP", top).transform;
			ts.THEME_TOP.localPosition = new Vector3(0f, 9f, 0f);
			ts.TextThemeName = ThemeText("ThemeName", top, 8f, 1.5f);
			ts.TextThemeName.transform.localPosition = new Vector3(0f, 13f, 0f);
			ts.ThemeStartButton = Button("StartButton", top, ts.gameObject, "PlayGameStart").gameObject;
			ts.ThemeLockOpenButton = Button("LockOpenButton", top, target, "ThemePopupOn").gameObject;
			ts.ThemeClearButton = Make("ClearButton", top);	// a badge: nothing is wired to it
			ts.ThemeStartButton.SetActive(false);
			ts.ThemeLockOpenButton.SetActive(false);
			ts.ThemeClearButton.SetActive(false);

			var list = Make("THEMES", bottom);
			ts.THEME_SCROLL.contentContainer = list;
			var icons = new tk2dSpriteCollectionData();
			for (int i = 1; i <= 10; i++) icons.spriteNames.AddRange(new[] { string.Format("t_{0:00}_1", i), string.Format("t_{0:00}_open", i) });
			icons.spriteNames.AddRange(new[] { "t_lock", "t_open" });
			ts.ThemeObject = new GameObject[10];
			for (int i = 0; i < 10; i++) ts.ThemeObject[i] = ThemeEntry(i, list.transform, icons);
			ts.SelectParticle = Make("SelectParticle", list.transform).AddComponent<ParticleSystem>();

			var grid = Make("LEVELS", bottom).AddComponent<MissionFrameManager>();
			grid.transform.localPosition = new Vector3(0f, -14f, 0f);
			grid.TOP_OBJECT = Make("TOP", grid.transform);
			grid.BOTTOM_OBJECT = Make("BOTTOM", grid.transform);
			grid.pf_MissionTemplate = Make("Level", grid.transform);
			grid.pf_MissionTemplate.AddComponent<tk2dUIItem>();
			grid.pf_MissionTemplate.SetActive(false);

			var pre = Make("PRESTART");
			Make("TOP", pre.transform);
			Transform preBottom = Make("BOTTOM", pre.transform).transform;
			Make("AdRoot", preBottom);
			Button("StartButton", preBottom, ts.gameObject, "PlayGameStart");
			Button("BackButton", preBottom, ts.gameObject, "BackButtonClick");
			pre.SetActive(false);
			ts.PreStart = pre;

			var welcome = Make("WELCOME_POPUP");
			var we = welcome.AddComponent<WelcomeEvent>();
			we.Title = Make("Title", welcome.transform);
			we.Title.transform.localPosition = new Vector3(0f, 40f, 0f);
			we.Character = Make("Character", welcome.transform);
			we.Character.transform.localPosition = new Vector3(-20f, 0f, 0f);
			we.TextBoard = Make("TextBoard", welcome.transform);
			we.TextBoard.transform.localScale = Vector3.zero;
			we.YesBtn = Button("YesBtn", welcome.transform, target, "WelcomePopupClose").gameObject;
			we.YesBtn.transform.localPosition = new Vector3(0f, -40f, 0f);
			welcome.SetActive(false);
			ts.WelcomePopup = welcome;

			var open = Make("THEME_OPEN_POPUP");
			Transform openMain = Make("MainObject", open.transform).transform;
			Button("OKButton", openMain, target, "ThemePurchease");
			Button("CloseButton", openMain, target, "ThemePopupClose");
			open.SetActive(false);
			ts.ThemeOpenPopup = open;

			var hud = Make("HUD");
			BuildHeartHud(hud.transform);
			BuildOptionBar(hud.transform);
		}

		// One entry of the theme list, with what ThemeContents.InitTheme finds: the icon, StartButton (the tap area)
		// with the "built/total" TextMesh and CLEAR, Lock, and Select with its Mark.
		static GameObject ThemeEntry(int i, Transform parent, tk2dSpriteCollectionData icons)
		{
			var entry = Make("THEME_" + i, parent);
			entry.transform.localPosition = new Vector3(-4.6f + 4.6f * (i % 3), -1f - 3.2f * (i / 3), 0f);
			entry.AddComponent<tk2dSprite>().Collection = icons;
			var button = Make("StartButton", entry.transform);
			button.AddComponent<BoxCollider>().size = new Vector3(3f, 3f, 1f);
			button.AddComponent<tk2dUIItem>();
			Make("TextMesh", button.transform).AddComponent<tk2dTextMesh>();
			Make("CLEAR", button.transform);
			Make("Lock", entry.transform).AddComponent<tk2dSprite>().Collection = icons;
			Make("Mark", Make("Select", entry.transform).transform);
			return entry;
		}

		// A text that ClampContentText fits into its draw area.
		static ClampContentText ThemeText(string name, Transform parent, float width, float height)
		{
			var go = Make(name, parent);
			go.AddComponent<MeshRenderer>();
			go.AddComponent<RPGTextMesh>().DrawSize = new Vector2(width, height);
			return go.AddComponent<ClampContentText>();
		}
	}
}
