// The themes' models. THEME_n: the model ThemeScene previews and GameScene's result boards show: THEME_ROTATION on
// its root turning AXIS, SHADOW, and AXIS/THEME holding one building per child ("0".."k-1", shown once built) and
// Earth with the same-numbered empty lots. THEME_OBJECT/n/m: building m of theme n alone, as GameScene raises it;
// a building spins on its AXIS. k is the theme's ObjectCount in theme_json/theme(n+1).
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterThemePrefabs()
		{
			for (int n = 0; n < 10; n++)
			{
				int theme = n, count = JsonUtility.FromJson<ThemeData>(Resources.Load<TextAsset>("theme_json/theme" + (n + 1)).text).ObjectCount;
				Engine.RegisterPrefab("THEME_" + theme, () => ThemeModel(theme, count));
				for (int m = 0; m < count; m++)
				{
					int building = m;
					Engine.RegisterPrefab(string.Format("THEME_OBJECT/{0}/{1}", theme, building), () => ThemeBuilding(building, null));
				}
			}
		}

		static GameObject ThemeModel(int theme, int count)
		{
			var root = Make("THEME_" + theme);
			Make("SHADOW", root.transform);
			var axis = Make("AXIS", root.transform);
			var node = Make("THEME", axis.transform);
			for (int m = 0; m < count; m++) ThemeBuilding(m, node.transform).SetActive(false);
			var earth = Make("Earth", node.transform);
			for (int m = 0; m < count; m++) Make(m.ToString(), earth.transform);
			var rotation = root.AddComponent<THEME_ROTATION>();
			rotation.tRotateObject = axis.transform;
			rotation.nThemeIndex = theme + 1;
			// The touch area over the model that turns it.
			root.AddComponent<BoxCollider>().size = new Vector3(12f, 12f, 1f);
			var touch = root.AddComponent<tk2dUIItem>();
			touch.sendMessageTarget = root;
			touch.SendMessageOnDownMethodName = "ObjectTouchDown";
			touch.SendMessageOnReleaseMethodName = "ObjectTochUp";
			return root;
		}

		static GameObject ThemeBuilding(int building, Transform parent)
		{
			var go = Make(building.ToString(), parent);
			Make("AXIS", go.transform).AddComponent<MeshRenderer>();
			go.transform.localPosition = new Vector3(-4f + 2f * (building % 5), 2f * (building / 5), 0f);
			return go;
		}
	}
}
