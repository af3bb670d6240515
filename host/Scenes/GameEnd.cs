// GameScene's end of a level: the success and fail boards (TOP holds the result image, the theme model with its
// "building done" text and tap area, and the score board; BOTTOM the buttons), the building being raised with its
// 31-piece shield and progress bar (THEME_OBJECT_MAIN), the particles of the build-up, the theme-complete popup,
// and the pause panel.
using Spine.Unity;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static partial void BuildGameEndBoards(GameManager1 game, Transform root)
		{
			GameObject target = game.gameObject;

			// Success: NEXT plays on, BACK goes to the lobby. The score counts up in SCORE.
			game.SUCCESS_PANEL = Make("SUCCESS_PANEL", root);
			Transform top = Make("TOP", game.SUCCESS_PANEL.transform).transform;
			game.CLEAR_IMG = EndPlaced("CLEAR_IMG", top, 0f, 2.5f);
			game.SUCCESS_THEME = EndThemeStage("SUCCESS_THEME", top, target);
			game.SUCCESS_SCOREBOARD = Make("SUCCESS_SCOREBOARD", top);
			game.SUCCESS_Score_Current = Make("SCORE", game.SUCCESS_SCOREBOARD.transform).AddComponent<tk2dTextMesh>();
			game.ClearBonusObject = EndPlaced("CLEAR_BONUS", game.SUCCESS_SCOREBOARD.transform, -30f, -3f);
			game.ClearBonusNumObject = EndPlaced("CLEAR_BONUS_NUM", game.SUCCESS_SCOREBOARD.transform, 30f, -3f);
			game.SuccessADButtonObject = Button("AD", game.SUCCESS_SCOREBOARD.transform, target, "SuccessGetScoreButtonAD").gameObject;
			game.SUCCESS_BOTTOM = Make("BOTTOM", game.SUCCESS_PANEL.transform);
			game.SUCCESS_NEXT_BUTTON = Button("NEXT", game.SUCCESS_BOTTOM.transform, target, "ProtoScene_Next").gameObject;
			game.SUCCESS_NEXT_BUTTON.SetActive(false);
			Button("BACK", game.SUCCESS_BOTTOM.transform, target, "BackButton_GoThemeScene");
			BuildOptionBar(game.SUCCESS_BOTTOM.transform);
			game.SUCCESS_PANEL.SetActive(false);

			// Fail: RETRY plays the level again, BACK goes to the lobby.
			game.FAIL_PANEL = Make("FAIL_PANEL", root);
			top = Make("TOP", game.FAIL_PANEL.transform).transform;
			game.FAIL_IMG = EndPlaced("FAIL_IMG", top, 0f, 2.5f);
			game.FAIL_THEME = EndThemeStage("FAIL_THEME", top, target);
			game.FAIL_SCOREBOARD = Make("FAIL_SCOREBOARD", top);
			game.FailADButtonObject = Button("AD", game.FAIL_SCOREBOARD.transform, target, "FailGetScoreButtonAD").gameObject;
			game.FAIL_BOTTOM = Make("BOTTOM", game.FAIL_PANEL.transform);
			game.FAIL_RETRY_BUTTON = Button("RETRY", game.FAIL_BOTTOM.transform, game.gameObject, "ProtoScene_Replay").gameObject;
			game.FAIL_RETRY_BUTTON.SetActive(false);
			Button("BACK", game.FAIL_BOTTOM.transform, target, "BackButton_GoThemeScene");
			BuildOptionBar(game.FAIL_BOTTOM.transform);
			game.FAIL_PANEL.SetActive(false);

			// The building being raised: a tap on it turns it and takes a shield piece off for the points scored.
			game.THEME_OBJECT_MAIN = Make("THEME_OBJECT_MAIN", root);
			Button("TOUCH", game.THEME_OBJECT_MAIN.transform, target, "RotateObject");
			game.THEME_SHIELD = Make("THEME_SHIELD", game.THEME_OBJECT_MAIN.transform);
			for (int i = 0; i < 31; i++) Make(i.ToString(), game.THEME_SHIELD.transform).AddComponent<tk2dSprite>().Collection.spriteNames.Add("shield");
			game.EXP_BOARD = Make("EXP_BOARD", game.THEME_OBJECT_MAIN.transform);
			game.EXP_FILL = Make("EXP_FILL", game.EXP_BOARD.transform).AddComponent<tk2dUIProgressBar>();
			game.EXP_TEXT = Make("EXP_TEXT", game.EXP_BOARD.transform).AddComponent<tk2dTextMesh>();
			game.EXP_BOARD.SetActive(false);
			// Trophies fly from pf_Trophy's place to the bar; tap sparks at the building.
			game.pf_Trophy = EndPlaced("pf_Trophy", game.THEME_OBJECT_MAIN.transform, 0f, -6f);
			game.pf_Trophy.AddComponent<tk2dSprite>().Collection.spriteNames.Add("trophy");
			game.pf_Trophy.SetActive(false);
			game.pf_SmallEffect = Make("pf_SmallEffect", game.THEME_OBJECT_MAIN.transform);
			game.pf_SmallEffect.AddComponent<ParticleSystem>();
			game.pf_SmallEffect.SetActive(false);
			game.ParticleEffect = Make("ParticleEffect", game.THEME_OBJECT_MAIN.transform);
			game.ParticleEffect.SetActive(false);
			game.ThemeParticle = Make("ThemeParticle", root);
			game.ThemeParticle.SetActive(false);

			// Fireworks of the score count (0-3) and of a building raised (4, 6-8); 3 and 4 are shown when played.
			Transform fx = Make("SPINE_PARTICLES", root).transform;
			game.SpineParticleAnim = new SkeletonAnimation[9];
			for (int i = 0; i < game.SpineParticleAnim.Length; i++)
			{
				game.SpineParticleAnim[i] = Make("SpineParticle" + i, fx).AddComponent<SkeletonAnimation>();
				if (i == 3 || i == 4) game.SpineParticleAnim[i].gameObject.SetActive(false);
			}

			// The last building of the theme: the theme is complete, OK goes to the lobby.
			game.CompletePopup = Make("COMPLETE_POPUP", root);
			Button("OK", game.CompletePopup.transform, target, "CompleteClick");
			game.CompletePopup.SetActive(false);

			// Pause: the button opens a backdrop and the panel; RESUME closes them, RETRY and HOME leave the level. The
			// backdrop covers the screen in front of the board and takes its touches.
			Button("PAUSE", root, target, "PauseOn");
			game.PauseBack = Button("PAUSE_BACK", root, null, null).gameObject;
			game.PauseBack.transform.localPosition = new Vector3(0f, 0f, -50f);
			game.PauseBack.AddComponent<BoxCollider>().size = new Vector3(1000f, 1000f, 1f);
			game.PauseBack.SetActive(false);
			game.PauseOption = Make("PAUSE_OPTION", root);
			Button("RESUME", game.PauseOption.transform, target, "PauseOff");
			Button("RETRY", game.PauseOption.transform, target, "GameRetry");
			Button("HOME", game.PauseOption.transform, target, "SceneChange2");
			game.PauseOption.SetActive(false);
		}

		// The result board's theme stage (out of sight above until a building is done): the model goes here, with
		// the "done" text and NEXT, the tap that goes on.
		static GameObject EndThemeStage(string name, Transform parent, GameObject target)
		{
			GameObject stage = EndPlaced(name, parent, 0f, 40f);
			ThemeText("THEME_COMPLETE_TEXT", stage.transform, 12f, 1.5f);
			Button("NEXT", stage.transform, target, "BuildUpEvent").gameObject.SetActive(false);
			return stage;
		}

		static GameObject EndPlaced(string name, Transform parent, float x, float y)
		{
			GameObject go = Make(name, parent);
			go.transform.localPosition = new Vector3(x, y, 0f);
			return go;
		}
	}
}
