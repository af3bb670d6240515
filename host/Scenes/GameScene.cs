// GameScene: the board (GameManager, the match-3 core, with the children it and GameManager1 find: the tutorials
// TUTO_START and LEVEL1-6, the confetti), GameManager1 with the characters the board items send and the no-match
// banner, the top bar (the goals of MissionTest, moves, score, shuffle and +5 moves of ADItemSystem, hearts, gems,
// options), the six board items (ItemManager), the item tutorials, the obstacle card (ObjectInfoManager), and the end
// boards (GameEnd.cs). Roots are made in the order they wake: the board first, then GameManager1, then what reads them.
using System;
using Spine.Unity;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		static void RegisterGameScene()
		{
			Engine.RegisterScene("GameScene", BuildGameScene);
		}

		static void BuildGameScene()
		{
			var cam = Make("Main Camera").AddComponent<Camera>();
			cam.orthographicSize = 16f;
			cam.transform.localPosition = new Vector3(0f, 0f, -200f);	// where CameraShake puts it back

			// The board. The core builds its cells and panel and piece kinds itself when it wakes.
			GameObject board = Make("GameManager");
			GameManager gm = board.AddComponent<GameManager>();
			board.AddComponent<WinningConditions>();
			board.AddComponent<BoardLayout>();
			board.AddComponent<AnimScript>();
			board.AddComponent<AudioSource>().playOnAwake = false;
			AudioScript sounds = board.AddComponent<AudioScript>();
			string[] fx = Enum.GetNames(typeof(PlayFx));
			sounds.clips = new AudioClip[fx.Length];
			for (int i = 0; i < fx.Length; i++) sounds.clips[i] = new AudioClip(fx[i].ToLower(), 0.5f);
			board.transform.localPosition = new Vector3(0f, -1f, 0f);

			var gameGo = Make("GameManager1");
			AudioSource music = gameGo.AddComponent<AudioSource>();
			music.playOnAwake = false;
			music.loop = true;
			GameManager1 game = gameGo.AddComponent<GameManager1>();
			GameObject target = gameGo;
			game.gm = gm;
			game.bgm = new AudioClip[4];
			for (int i = 0; i < 4; i++) game.bgm[i] = new AudioClip("bgm_game" + (i + 1), 90f);
			game.effclip = new AudioClip("game_start", 1f);

			// Level 1's first-time start screen (TutoOFF closes it and starts play), each tutorial level's overlay,
			// the great-combo confetti and the sparkles.
			GameObject tutoStart = Make("TUTO_START", board.transform);
			Button("OK", tutoStart.transform, target, "TutoOFF");
			tutoStart.SetActive(false);
			for (int i = 1; i <= 6; i++) Make("LEVEL" + i, board.transform).SetActive(false);
			foreach (string name in new[] { "Confetti_3_1", "Confetti_3_2", "SpineParticle" })
				Make(name, board.transform).AddComponent<SkeletonAnimation>();

			// GameManager1's own pieces: the goal sprite that flies to its slot and its landing sparkle (templates),
			// the "great" banner, the characters of the board items, and the no-match banner.
			game.tRecyclerParents = Make("RECYCLER", gameGo.transform).transform;
			game.pf_Object = Make("GOAL_OBJECT", gameGo.transform);
			GoalSprite(game.pf_Object);
			game.pf_Object.SetActive(false);
			game.MissionParticle = Make("MISSION_PARTICLE", gameGo.transform);
			game.MissionParticle.AddComponent<ParticleSystem>();
			game.MissionParticle.SetActive(false);
			game.pfGreatObject = Make("GREAT", gameGo.transform);
			game.pfGreatObject.AddComponent<tk2dSprite>().Collection.spriteNames.Add("great");
			game.pfGreatObject.SetActive(false);
			game.mouse = GameCharacter("MOUSE", gameGo.transform, "mouse");
			game.Spider = GameCharacter("SPIDER", gameGo.transform, "spider");
			game.Spider2 = GameCharacter("SPIDER2", gameGo.transform, "spider");
			foreach (GameObject spider in new[] { game.Spider, game.Spider2 })
			{
				spider.AddComponent<tk2dSpriteAnimator>().defaultClipName = "down";
				Make("spiderweb", spider.transform);
			}
			game.Ghost = new GameObject[5];
			game.hammer = new GameObject[5];
			for (int i = 0; i < 5; i++)
			{
				game.Ghost[i] = GameCharacter("GHOST" + i, gameGo.transform, "ghost");
				game.Ghost[i].AddComponent<SkeletonAnimation>();
				game.Ghost[i].AddComponent<SpineDisable>();	// plays once, then hides
				game.hammer[i] = GameCharacter("HAMMER" + i, gameGo.transform, "hammer");
			}
			game.NoMatchItem = Make("NO_MATCH", gameGo.transform);
			NoMatchItem banner = game.NoMatchItem.AddComponent<NoMatchItem>();
			AudioSource noMatchSound = game.NoMatchItem.AddComponent<AudioSource>();
			noMatchSound.playOnAwake = false;
			noMatchSound.clip = new AudioClip("no_match", 1f);
			banner.TextBoard = Make("TEXT_BOARD", game.NoMatchItem.transform);
			banner.Text = Make("TEXT", game.NoMatchItem.transform);
			banner.Text.AddComponent<tk2dSprite>().Collection.spriteNames.Add("text_nomatch");
			banner.Text.transform.localPosition = new Vector3(-20f, 0f, 0f);
			game.NoMatchItem.SetActive(false);

			// The top bar: the goals, the moves, the score, shuffle and +5 moves, hearts, gems and options.
			// PLAY holds the top bar and the board items: the result boards move its TOP and BOTTOM out.
			GameObject play = Make("PLAY");
			game.TOP_PANEL = play;
			GameObject top = Make("TOP", play.transform);
			top.transform.localPosition = new Vector3(0f, 13f, 0f);
			BuildMissionBar(game, top.transform);

			Moves moves = Make("MOVES", top.transform).AddComponent<Moves>();
			moves.transform.localPosition = new Vector3(-8f, -3f, 0f);
			moves.CountSprite = Make("COUNT", moves.transform).AddComponent<tk2dTextMesh>();
			moves.MOVEBUYObject = Make("MOVEBUY", moves.transform);
			moves.MOVEBUYObject.SetActive(false);
			game.m_moveCheck = moves;

			game.CurrentScore = Make("SCORE", top.transform).AddComponent<tk2dTextMesh>();
			game.CurrentScore.transform.localPosition = new Vector3(8f, -3f, 0f);

			ADItemSystem topItems = Make("TOP_ITEMS", top.transform).AddComponent<ADItemSystem>();
			topItems.transform.localPosition = new Vector3(0f, -3f, 0f);
			topItems.SHUFFLE = TopItemButton("SHUFFLE", topItems.transform, target, "ShuffleEvent", -2f);
			topItems.MOVEUP = TopItemButton("MOVEUP", topItems.transform, target, "AdMoveUP", 2f);

			BuildHeartHud(top.transform);
			game.CurrentGem = top.transform.Find("GEM/GemCount").GetComponent<tk2dTextMesh>();
			BuildOptionBar(top.transform);

			// The six board items below the board, named by index, each with its stock; the helper shown while one is
			// selected tells what it does and cancels it.
			GameObject bottom = Make("BOTTOM", play.transform);
			bottom.transform.localPosition = new Vector3(0f, -15f, 0f);
			ItemManager items = Make("ITEMS", bottom.transform).AddComponent<ItemManager>();
			items.ItemObjectArray = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				GameObject item = Make(i.ToString(), items.transform);
				item.transform.localPosition = new Vector3(-7.5f + 3f * i, 0f, 0f);
				item.AddComponent<tk2dUIItem>();
				item.AddComponent<tk2dSprite>().Collection.spriteNames.Add("item_0" + (i + 1));
				Make("TextMesh", item.transform).AddComponent<tk2dTextMesh>();
				items.ItemObjectArray[i] = item;
			}
			items.ItemSelectMark = Make("SELECT_MARK", items.transform);
			items.ItemSelectMark.SetActive(false);
			items.ITEM_HELPER = Make("ITEM_HELPER", items.transform);
			items.ITEM_HELPER.transform.localPosition = new Vector3(0f, 3f, 0f);
			Button("CANCEL", items.ITEM_HELPER.transform, items.gameObject, "ITEM_CANCEL");
			items.ITEM_INFO = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				items.ITEM_INFO[i] = Make("INFO_" + i, items.ITEM_HELPER.transform);
				items.ITEM_INFO[i].AddComponent<tk2dSprite>().Collection.spriteNames.Add("item_info_0" + (i + 1));
			}
			items.ITEM_HELPER.SetActive(false);
			items.ITEM_EFFECT = Make("ITEM_EFFECT", items.transform);
			items.ITEM_EFFECT.SetActive(false);

			// The item tutorials (levels 7-14): a ring on the item to tap, then the item is selected or used free.
			GameObject tuto = Make("ITEM_TUTO");
			game.ItemTutoPopup = tuto;
			game.ItemTutoTransform = Button("POINT", tuto.transform, target, "ItemSelect").gameObject;
			Make("ItemSelectMark", game.ItemTutoTransform.transform);
			tuto.SetActive(false);
			tuto = Make("TOP_ITEM_TUTO");
			game.TopItemTutoPopup = tuto;
			game.TopItemText = SysText("TEXT", tuto.transform, 1f, new Vector2(14f, 3f));
			game.TopItemTutoTransform = Button("POINT", tuto.transform, target, "TopItemSelect").gameObject;
			Make("ItemSelectMark", game.TopItemTutoTransform.transform);
			tuto.SetActive(false);

			// The card of the first obstacle of the level the player has not seen; it hides itself when there is none.
			GameObject info = Make("OBJECT_INFO");
			ObjectInfoManager card = info.AddComponent<ObjectInfoManager>();
			card.BlackObject = Make("BLACK", info.transform);
			card.MainObject = Make("MainObject", info.transform);
			for (int i = 0; i < card.GimmickList.Length; i++)
			{
				card.GimmickList[i] = Make("gimmick_" + (i + 1), card.MainObject.transform);
				card.GimmickList[i].AddComponent<tk2dSprite>().Collection.spriteNames.Add("gimmick_" + (i + 1));
			}
			card.ObjectInfoText = SysText("TEXT", card.MainObject.transform, 1f, new Vector2(14f, 4f));
			card.ObjectHP_Img = Make("HP", card.MainObject.transform);
			card.ObjectHP_Text = SysText("TEXT", card.ObjectHP_Img.transform, 1f, new Vector2(3f, 1.5f));

			BuildGameEndBoards(game, Make("RESULT").transform);
		}

		// The goal slots: each shows its goal's sprite, its count board S with the count left, and the check mark
		// once done. MissionTest fills them when the bar is shown; GameManager1 counts them down.
		static void BuildMissionBar(GameManager1 game, Transform top)
		{
			MissionTest bar = Make("MISSION", top).AddComponent<MissionTest>();
			game.MissionObject = bar.MissionObject = new GameObject[4];
			bar.MissionBoard = new GameObject[4];
			game.MissionCheck = bar.MissionSuccess = new GameObject[4];
			game.MissionNumScaleObject = new GameObject[4];
			bar.ChangeMissionCount = new tk2dTextMesh[4];
			var icons = new tk2dSprite[4];
			var counts = new tk2dTextMesh[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject slot = bar.MissionObject[i] = Make("MISSION_" + i, bar.transform);
				icons[i] = GoalSprite(Make("ICON", slot.transform));
				bar.MissionBoard[i] = Make("S", slot.transform);
				counts[i] = bar.ChangeMissionCount[i] = Make("COUNT", bar.MissionBoard[i].transform).AddComponent<tk2dTextMesh>();
				game.MissionNumScaleObject[i] = counts[i].gameObject;
				game.MissionCheck[i] = Make("CHECK", slot.transform);
				game.MissionCheck[i].SetActive(false);
			}
			game.DesMission01 = bar.mission1 = icons[0];
			game.DesMission02 = bar.mission2 = icons[1];
			game.DesMission03 = bar.mission3 = icons[2];
			game.DesMission04 = bar.mission4 = icons[3];
			game.DesMissionCount01 = counts[0];
			game.DesMissionCount02 = counts[1];
			game.DesMissionCount03 = counts[2];
			game.DesMissionCount04 = counts[3];
		}

		// A goal icon: the goals' sprite collection, whose ids the code sets (MissionTest.SpriteNum, the panels).
		static tk2dSprite GoalSprite(GameObject go)
		{
			tk2dSprite sprite = go.AddComponent<tk2dSprite>();
			for (int id = 0; id <= 100; id++) sprite.Collection.spriteNames.Add("goal_" + id);
			return sprite;
		}

		// Shuffle or +5 moves: the button, its stock on COUNT/Count_Text, and Move (the ad offer, hidden).
		static GameObject TopItemButton(string name, Transform parent, GameObject target, string method, float x)
		{
			GameObject go = Button(name, parent, target, method).gameObject;
			go.transform.localPosition = new Vector3(x, 0f, 0f);
			Make("Move", go.transform);
			Make("Count_Text", Make("COUNT", go.transform).transform).AddComponent<tk2dTextMesh>();
			return go;
		}

		// A character a board item sends over the board, hidden until then, with its sound.
		static GameObject GameCharacter(string name, Transform parent, string sprite)
		{
			GameObject go = Make(name, parent);
			go.AddComponent<tk2dSprite>().Collection.spriteNames.Add(sprite);
			AudioSource sound = go.AddComponent<AudioSource>();
			sound.playOnAwake = false;
			sound.clip = new AudioClip(sprite, 1f);
			go.SetActive(false);
			return go;
		}
	}
}
