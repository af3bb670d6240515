/*
 * Handles gem purchases in the shop. Heart buttons are wired to InappBuyHeart, and other handlers
 * buy item bundles or packages. Each purchase reads its quantity and gem price from the clicked
 * object's name. If gems are short it opens the gem popup and stops. Otherwise it deducts the
 * gems, grants the hearts or items, saves, and refreshes in-game counts in GameScene. A heart
 * count of 255 stands for unlimited hearts.
 */
using UnityEngine;
using Spine.Unity;

public class ShopSystem : MonoSingleton<ShopSystem> {

	public tk2dUIItem[] Heart_Inapp;		//하트 구매

	public Transform HeartItem_Value;		//구매한 하트수
	public Transform HeartItem_Value2;		//구매한 하트수(아래+)

	public GameObject NOAD_BUTTON;

	/// <summary>
	/// Press position and time recorded by InappBuyItemDown, compared on release to tell a tap from
	/// a drag.
	/// </summary>
	Vector3 downPos = Vector3.zero;
	float downTime = 0;


	void Start () {

		for(int i = 0 ; i < Heart_Inapp.Length ; i ++)
		{
			Heart_Inapp[i].OnClickUIItem += InappBuyHeart;	//하트 구매
		}

	}

	void ClickSound()
	{
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
	}

	void OnEnable()
	{
		LeanTween.moveLocalY(Heart_Inapp[0].transform.parent.gameObject, Heart_Inapp[0].transform.parent.localPosition.y + 0.01f, 0.01f).setLoopPingPong().setRepeat(2);

		// The no-ads button stays hidden once that package is owned.
		if(MonoSingleton<MainSystem>.inst.NoADMOB == true)
		{
			NOAD_BUTTON.SetActive(false);
		}


	}

	void InappBuyItemDown()
	{
		downTime = Time.realtimeSinceStartup;
		downPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).sZ();
		Debug.Log("downTime? : " + downTime + "  downPos : " + downPos);
	}

	public void InappBuyHeart(tk2dUIItem _item)	//하트 구매
	{
		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		int HeartCount = 0;			//구매하는 갯수
		int GemCost = 0;
		// The button's GameObject name ("0"–"3") selects the bundle. Any other name leaves the
		// count and cost at 0, so GetHeart(0) runs for free.
		switch(_item.name)
		{
		case "0":					//일반 하트구매 5장
			HeartCount = 5;
			GemCost = 50;
			break;
			
		case "1":					//일반 하트구매 20장
			HeartCount = 20;
			GemCost = 150;
			break;
			
		case "2":					//일반 하트구매 100장
			HeartCount = 100;
			GemCost = 500;
			break;

		case "3":					//무제한 하트구매
			// GetHeart reads 255 as unlimited, not as 255 hearts.
			HeartCount = 255;
			GemCost = 250;
			break;
		
		default:
			Debug.Log ("Not Item");
			break;
		}

		// If gems are short, the gem popup opens and nothing is charged or granted.
		if(MonoSingleton<MainSystem>.inst.GetGem() < GemCost)
		{
			MonoSingleton<MainSystem>.inst.GemPopupOpen();
			return;
		}

		MonoSingleton<MainSystem>.inst.CostGem(GemCost);
		GetHeart(HeartCount);
	}

	/// <summary>
	/// Grants _num hearts, shuffles and move-ups with no gem check. With 255, hearts become
	/// unlimited but each item still gains 255.
	/// </summary>
	public void HeartPackage(int _num)
	{
		//HEART
		GetHeart(_num);
		//SHUFFLE
		MonoSingleton<MainSystem>.inst.GetShuffleItem(_num);
		//MOVEUP
		MonoSingleton<MainSystem>.inst.GetMoveUpItem(_num);

		if(Application.loadedLevelName == "GameScene")
		{
			MonoSingleton<ADItemSystem>.inst.InitCount();
		}
	}

	public void GetHeart(int HeartCount)
	{
		if(HeartCount == 255)	//무제한 구매
		{
			HeartSystem.SetUnlimitedHeart();
		}else	//일반구매
		{
			HeartSystem.GetHeartUP(HeartCount);
		}
	}

	public void InappBuyItem(tk2dUIItem _item) //아이템
	{
		Vector3 upPos = Camera.main.ScreenToWorldPoint(Input.mousePosition).sZ();

		// A release more than 2 world units or 0.2 seconds from the recorded press counts as a
		// drag and buys nothing.
		if(Vector3.Distance(downPos, upPos) > 2.0f)
		{
			Debug.Log("Distance > 2");
			return;
		}else if(Time.realtimeSinceStartup - downTime > 0.2f)
		{
			Debug.Log("Time > 0.2f");
			return;
		}

		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);


		// The button name is the itemPrice column 0–2, for 3, 7 or 12 units. A non-numeric name
		// makes int.Parse throw, and a value above 2 is outside the table.
		int itemCount = int.Parse(_item.name);
		int itemtype = 0;
		Debug.Log ("itemCount : " + itemCount + "  itemtype ; " + itemtype);

		int[,] itemPrice = {
		   //  셔플 3  셔플 7  셔플 12
		   //  무브 3  무브 7  무브 12
            { 25    , 50	, 75   }
           ,{ 50	, 100	, 150  }

           ,{ 25	, 50	, 75   }
           ,{ 50	, 100	, 150  }

           ,{ 50	, 100	, 150  }
           ,{ 75	, 150	, 225  }

           ,{ 75	, 150	, 225  }
           ,{ 100   , 200	, 300  } //아이템 종류별 구매수량 및 가격
        };

        int itemIdx = 0;
		// The parent's name picks the price row, which differs from the item type. Example: ITEM1
		// with button "2" reads row 5, column 2, costs 225 gems and gains 12 of item type 1.
		switch(_item.transform.parent.name)
		{
            case "ITEM0":
                itemtype = 0;
                itemIdx = 2;
                break;
			case "ITEM1":
				itemtype = 1;		
                itemIdx = 5;
                break;	
			case "ITEM2":
				itemtype = 2;		
                itemIdx = 3;
                break;
			case "ITEM3":
				itemtype = 3;		
                itemIdx = 4;
                break;
			case "ITEM4":
				itemtype = 4;		
                itemIdx = 6;
                break;
			case "ITEM5":
				itemtype = 5;		
                itemIdx = 7;
                break;
			case "ITEM6":
				itemtype = 6;		
                itemIdx = 0;
                break;
			case "ITEM7":
				itemtype = 7;		
                itemIdx = 1;
                break;
        }

        int price = itemPrice[itemIdx, itemCount];

        if (MonoSingleton<MainSystem>.inst.GetGem() < price)
        {
			MonoSingleton<MainSystem>.inst.GemPopupOpen();
			return;
        }
        MonoSingleton<MainSystem>.inst.CostGem(price);

        // Types 6 and 7 are the shuffle and move-up counters on MainSystem; types 0 to 5 go
        // through ItemInfo.
        if (itemtype == 6)
        {
            switch (itemCount)
            {
                case 0:
                    MonoSingleton<MainSystem>.inst.GetShuffleItem(3);
                    break;
                case 1:
                    MonoSingleton<MainSystem>.inst.GetShuffleItem(7);
                    break;
                case 2:
                    MonoSingleton<MainSystem>.inst.GetShuffleItem(12);
                    break;
            }
        }
        else if (itemtype == 7)
        {
            switch (itemCount)
            {
                case 0:
                    MonoSingleton<MainSystem>.inst.GetMoveUpItem(3);
                    break;
                case 1:
                    MonoSingleton<MainSystem>.inst.GetMoveUpItem(7);
                    break;
                case 2:
                    MonoSingleton<MainSystem>.inst.GetMoveUpItem(12);
                    break;    
            }
            if(Application.loadedLevelName == "GameScene")
            {
                MonoSingleton<ADItemSystem>.inst.InitCount();
            }
        }
        else 
        {
            switch (itemCount)
            {
                case 0:
                    MonoSingleton<MainSystem>.inst.ItemInfo.Gain(itemtype, 3);
                    break;
                case 1:
                    MonoSingleton<MainSystem>.inst.ItemInfo.Gain(itemtype, 7);
                    break;
                case 2:
                    MonoSingleton<MainSystem>.inst.ItemInfo.Gain(itemtype, 12);
                    break;
            }
            if(Application.loadedLevelName == "GameScene")
            {
                MonoSingleton<ADItemSystem>.inst.InitCount();
            }
        }

        MonoSingleton<MainSystem>.inst.ItemSave();
        if(Application.loadedLevelName == "GameScene")
        {
            MonoSingleton<ItemManager>.inst.ItemCountCheck();
        }
    }

	public void InappBuyPackage(tk2dUIItem _item) //패키지 구매
	{
		// The button name is the package number 0–4; int.Parse throws on other text.
		int _packageIdx = int.Parse("" + _item.name);

		MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);
		int HeartCount = 0;			//구매하는 갯수
		int ItemCount = 0;			//구매하는 갯수
		int GemMoney = 0;
		switch(_packageIdx)
		{
		case 0:					//스타터 패키지
			HeartCount = 5;
			ItemCount = 1;
			GemMoney = 100;
			break;
			
		case 1:					//브론즈 패키지
			HeartCount = 10;
			ItemCount = 3;
			GemMoney = 250;
			break;
			
		case 2:					//실버 패키지
			HeartCount = 15;
			ItemCount = 7;
			GemMoney = 500;
			break;
			
		case 3:					//골드 패키지
			HeartCount = 20;
			ItemCount = 12;
			GemMoney = 750;
			break;
		// This package sets no counts or cost, so it takes no gems and the loop below gains 0 of
		// each item.
		case 4:					//노광고 패키지
			MonoSingleton<MainSystem>.inst.NoADMOB = true;
			NOAD_BUTTON.SetActive(false);
			break;
		}

		if(MonoSingleton<MainSystem>.inst.GetGem() < GemMoney)
		{
			MonoSingleton<MainSystem>.inst.GemPopupOpen();
			return;
		}
		MonoSingleton<MainSystem>.inst.CostGem(GemMoney);

		HeartSystem.GetHeartUP(HeartCount);
		// Every package grants the same count of each item type from 0 to 5.
		for(int i = 0 ; i < 6 ; i ++)
		{
			MonoSingleton<MainSystem>.inst.ItemInfo.Gain(i, ItemCount);
		}
		MonoSingleton<MainSystem>.inst.ItemSave();
		HeartSystem.HeartDataSave();

		if(Application.loadedLevelName == "GameScene")
		{
			MonoSingleton<ItemManager>.inst.ItemCountCheck();
		}
	}
}
