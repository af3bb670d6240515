/*
 * Runs the gift-box reward. On enable the closed box is reset and wobbles. BOX_OPEN plays sounds,
 * swaps to the open box, lifts the cap, grants one item, and disables the panel two seconds later.
 * The item is chosen by what the player lacks first (hearts, then shuffle, then move-up) and at
 * random only when they have all three.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class RewardSystem : MonoBehaviour {

	public GameObject REWARD;
	public GameObject ITEMBOX_CLOSE;
	public GameObject ITEMBOX_CLOSE_TOUCH;
	public GameObject ITEMBOX_OPEN;
	public GameObject ITEMBOX_CAP;
	public SkeletonAnimation PaperParticle;

	private bool isOpen = false;
	private Vector3 ItemTopPos = Vector3.zero.sYZ(1f, -0.1f);

	/// <summary>
	/// Heart, shuffle and move-up icons at indexes 0, 1 and 2, matching the Random.Range(0,3)
	/// result in GetInGameRewardItem.
	/// </summary>
	GameObject[] ItemType = new GameObject[3];


	void Init()
	{
		isOpen = false;

		ITEMBOX_CLOSE.SetActive(true);
		ITEMBOX_CLOSE_TOUCH.SetActive(true);
		ITEMBOX_OPEN.SetActive(false);

		// Tweens are cancelled before transforms are reset, or a loop left running from the last
		// showing would overwrite the reset values.
		LeanTween.cancel(ITEMBOX_CLOSE);
		ITEMBOX_CLOSE.transform.localEulerAngles = Vector3.zero.sZ(3f);
		// Looked up by child name on every Init. Each child must exist under ITEMBOX_OPEN, or
		// .gameObject throws.
		ItemType[0] = ITEMBOX_OPEN.transform.Find("HEART").gameObject;
		ItemType[1] = ITEMBOX_OPEN.transform.Find("SHUFFLE").gameObject;
		ItemType[2] = ITEMBOX_OPEN.transform.Find("MOVEPLUS").gameObject;

		for(int i = 0 ; i < 3 ; i ++)
		{
			LeanTween.cancel(ItemType[i]);
			ItemType[i].transform.localScale = Vector3.one;
			ItemType[i].SetActive(false);
		}

		LeanTween.cancel(ITEMBOX_CAP);
		ITEMBOX_CAP.transform.localPosition = ItemTopPos;
		REWARD.SetActive(true);

	}

	void OnEnable()
	{
		Init();
		ITEMBOX_CLOSE_TOUCH.SetActive(true);
		LeanTween.rotateAroundLocal(ITEMBOX_CLOSE, Vector3.back, 6.0f, 0.3f).setLoopPingPong().setUseEstimatedTime(true);
	}

	IEnumerator BOX_OPEN()
	{
		// isOpen lets repeated taps start the sequence only once until the next Init.
		if(isOpen) yield break;

		isOpen = true;
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.PaperFirework2);
		yield return new WaitForSeconds(0.5f);

		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.Gift);
		ITEMBOX_CLOSE_TOUCH.SetActive(false);
		ITEMBOX_CLOSE.SetActive(false);
		ITEMBOX_OPEN.SetActive(true);

		PaperParticle.gameObject.SetActive(true);
		PaperParticle.state.SetAnimation(0, "animation", false);

		LeanTween.moveLocalY(ITEMBOX_CAP, 5f, 1.0f).setEase(LeanTweenType.easeOutExpo).setUseEstimatedTime(true);

		GetInGameRewardItem();
		yield return new WaitForSeconds(2.0f);
		PaperParticle.gameObject.SetActive(false);
		BOX_CLOSE();
	}

	void BOX_CLOSE()
	{
		this.gameObject.SetActive(false);
	}

	public void GetInGameRewardItem()
	{

		// A missing resource is refilled first, so with 0 hearts and 0 shuffles only the heart is
		// given.
		if(HeartSystem.HeartNum() <= 0)
		{
			ItemType[0].SetActive(true);
			LeanTween.scale(ItemType[0], Vector3.one * 1.2f, 0.3f).setLoopPingPong().setUseEstimatedTime(true);
			MonoSingleton<MainSystem>.inst.HeartUP();
		}
		else if(MonoSingleton<MainSystem>.inst.ShuffleItem <= 0)
		{
			ItemType[1].SetActive(true);
			LeanTween.scale(ItemType[1], Vector3.one * 1.2f, 0.3f).setLoopPingPong().setUseEstimatedTime(true);
			MonoSingleton<MainSystem>.inst.GetShuffleItem(1);
		}
		else if(MonoSingleton<MainSystem>.inst.MoveUpItem <= 0)
		{
			ItemType[2].SetActive(true);
			LeanTween.scale(ItemType[2], Vector3.one * 1.2f, 0.3f).setLoopPingPong().setUseEstimatedTime(true);
			MonoSingleton<MainSystem>.inst.GetMoveUpItem(1);
		}
		else
		{
			// The integer Range excludes its upper bound, so Rand is 0, 1 or 2, which is also the
			// ItemType index tweened below.
			int Rand = Random.Range(0,3);
			if(Rand == 0)
			{
				ItemType[0].SetActive(true);
				MonoSingleton<MainSystem>.inst.HeartUP();
			}else if(Rand == 1)
			{
				ItemType[1].SetActive(true);
				MonoSingleton<MainSystem>.inst.GetShuffleItem(1);
			}else if(Rand == 2)
			{
				ItemType[2].SetActive(true);
				MonoSingleton<MainSystem>.inst.GetMoveUpItem(1);
			}
			LeanTween.scale(ItemType[Rand], Vector3.one * 1.2f, 0.3f).setLoopPingPong().setUseEstimatedTime(true);
		}

		if(Application.loadedLevelName == "GameScene")
		{
			MonoSingleton<ADItemSystem>.inst.InitCount();
		}

	}
}
