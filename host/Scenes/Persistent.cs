// The objects that outlive their scene (DontDestroyOnLoad): MainSystem with its popups, NetworkManager, Waiting,
// QihooAdMgr, UITouchPointEffect. SPLASH holds them: ClearKeepList is always followed by a load that leads to
// SPLASH ("splash" itself, or INITSCENE whose GoSplash loads it), so they are built again there.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void BuildPersistentObjects()
		{
			BuildMainSystem();

			NetworkManager nm = Make("NetworkManager").AddComponent<NetworkManager>();
			BuildNetworkPopups(nm, nm.transform);

			// The dots spinner: Waiting.Awake finds MainObject/Images/Dots and takes each child as a dot.
			GameObject waiting = Make("Waiting");
			Transform dots = Make("Dots", Make("Images", Make("MainObject", waiting.transform).transform).transform).transform;
			for (int i = 0; i < 3; i++) Make("Dot" + i, dots).AddComponent<tk2dSprite>().Collection.spriteNames.Add("waiting_dot");
			waiting.AddComponent<Waiting>();

			// Named as the phone's ad activity calls it back.
			Make("QihooAdMgr").AddComponent<QihooAdMgr>();

			// A canvas whose world camera maps taps to the UI plane, and the first of count touch effects.
			// Its camera is switched off, as Camera.main here is the first live camera and must stay each scene's own.
			GameObject touch = Make("UITouchPointEffect");
			Camera uiCamera = Make("UICamera", touch.transform).AddComponent<Camera>();
			uiCamera.enabled = false;
			touch.AddComponent<Canvas>().worldCamera = uiCamera;
			UITouchPointEffect effect = touch.AddComponent<UITouchPointEffect>();
			effect.touchEffect = Make("TouchEffect", touch.transform);
			effect.touchEffect.AddComponent<tk2dSprite>().Collection.spriteNames.Add("touch_effect");
			effect.count = 5;
		}

		static void BuildMainSystem()
		{
			GameObject go = Make("MainSystem");
			MainSystem ms = go.AddComponent<MainSystem>();
			ms.pXmlManager = go.AddComponent<XMLManager>();
			ms.pThemeData = new ThemeData();
			// Font assets that ClampContentText puts on its text meshes.
			Material FontMaterial(string name) { Material m = new MeshRenderer().material; m.name = name; return m; }
			ms.KoreanFont = new Font("KoreanFont");
			ms.KoreanFontMaterial = FontMaterial("KoreanFont");
			ms.EnglishFont = new Font("EnglishFont");
			ms.EnglishFontMaterial = FontMaterial("EnglishFont");
			ms.JapaneseFont = new Font("JapaneseFont");
			ms.JapaneseFontMaterial = FontMaterial("JapaneseFont");

			// The popup groups, children of MainSystem so they persist with it.
			BuildShopPopups(ms, go.transform);
			BuildThemePopups(ms, go.transform);
			BuildSystemPopups(ms, go.transform);
			BuildGamePopups(ms, go.transform);
		}
	}
}
