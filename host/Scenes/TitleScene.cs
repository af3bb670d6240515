// Title: TitleSystem fades the title, copyright and mascot (pf_SPLASH), then the login panel (pf_LOGIN) and its
// guest button, which starts LoginEvent. The scene's AudioSystem plays the click.
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterTitleScene()
		{
			Engine.RegisterScene("Title", BuildTitle);
		}

		static void BuildTitle()
		{
			tk2dSprite Art(string name, Transform parent, bool active = true)
			{
				GameObject go = Make(name, parent);
				go.SetActive(active);
				return Sprite(go, name);
			}

			Make("Main Camera").AddComponent<Camera>();

			GameObject sys = Make("TitleSystem");
			AudioSource bgm = sys.AddComponent<AudioSource>();
			bgm.clip = new AudioClip("title_bgm", 60f);
			bgm.loop = true;
			bgm.playOnAwake = false;
			TitleSystem title = sys.AddComponent<TitleSystem>();

			title.pf_SPLASH = Make("pf_SPLASH");
			title.pGameTitleObject = Art("GameTitle", title.pf_SPLASH.transform);
			title.pCopyRights = Art("CopyRights", title.pf_SPLASH.transform);
			title.Icecream = Make("Icecream", title.pf_SPLASH.transform);
			title.Icecream.AddComponent<Spine.Unity.SkeletonAnimation>();
			title.pObjectJump = new GameObject[0];

			// LEFT and RIGHT stay when the rest of the panel fades out on login.
			title.pf_LOGIN = Make("pf_LOGIN");
			Transform login = title.pf_LOGIN.transform;
			Art("LoginBG", login);
			Art("LEFT", login);
			Art("RIGHT", login);
			title.LoginBtnGuest = Art("LoginBtnGuest", login, false).gameObject;
			tk2dUIItem guest = title.LoginBtnGuest.AddComponent<tk2dUIItem>();
			guest.sendMessageTarget = sys;
			guest.SendMessageOnClickMethodName = "LoginEvent";
			title.LoginBtnFacebook = Art("LoginBtnFacebook", login, false).gameObject;
			title.GameDataLostTEXT = Art("GameDataLostTEXT", login, false).gameObject;
			title.pGoogleLoginBack = Art("GoogleLoginBack", login, false).gameObject;
			title.pGoogleLoginLoading = Art("GoogleLoginLoading", login, false).gameObject;
			title.pf_LOGIN.SetActive(false);
		}
	}
}
