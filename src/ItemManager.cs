/*
 * Shows the player's six item counts, selects an item on click and consumes it after use. Start
 * caches each button's click component and count label, hooks every button to the click handler
 * and fills the labels. The chosen item index is kept in MainSystem.iSelectedItem, where -1 means
 * nothing is selected. A click selects, toggles off or opens the shop. ItemUsed later takes one
 * from the count and clears the selection. ItemTuto sets a tutorial flag that skips the count
 * check and the use, and ITEM_CANCEL does nothing while it is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ItemManager : MonoSingleton<ItemManager>
{
    public GameObject ItemSelectMark;
    public GameObject[] ItemObjectArray;
    public GameObject ITEM_HELPER;
    public GameObject[] ITEM_INFO;
    public GameObject ITEM_EFFECT;

    bool itemTuto = false;


    tk2dUIItem[] ITEM_tk2dItem = new tk2dUIItem[6];
    tk2dTextMesh[] ITEM_COUNT_TEXT = new tk2dTextMesh[6];

    int[] CurrentItemCount = new int[6];

    /// <summary>
    /// ItemObjectArray needs at least six entries, each with a child named "TextMesh", or the
    /// lookups below fail.
    /// </summary>
    void Start()
    {
        for (int i = 0; i < 6; i++)
        {
            ITEM_tk2dItem[i] = ItemObjectArray[i].GetComponent<tk2dUIItem>();
            ITEM_tk2dItem[i].OnClickUIItem += ItemManager_OnClickUIItem;
            ITEM_COUNT_TEXT[i] = ItemObjectArray[i].transform.Find("TextMesh").GetComponent<tk2dTextMesh>();
        }
        ItemCountCheck();
    }

    void ItemManager_OnClickUIItem(tk2dUIItem clickedItem)
    {

        // Item clicks count only while the game is still being played (INIT).
        if (MonoSingleton<GameManager1>.inst.nEndingState != EndState.INIT)
            return;

        MonoSingleton<AudioSystem>.inst.AudioPlayer(SoundFx.CLICK);

        // The button's GameObject name must be its numeric index ("0" to "5"); int.Parse throws on
        // any other name.
        int itemIndex = int.Parse(clickedItem.name);

        if (itemTuto)
        {
            // In tutorial mode a selection can't be replaced or toggled off here; only ItemUsed
            // clears it.
            if (MonoSingleton<MainSystem>.inst.iSelectedItem != -1)
                return;

            MonoSingleton<MainSystem>.inst.iSelectedItem = itemIndex;

            ItemSelectMark.transform.position = clickedItem.transform.position.pZ(-10f);
            ItemSelectMark.SetActive(true);

            ITEM_INFO_ON(itemIndex);

            ITEM_HELPER.SetActive(true);
            ITEM_EFFECT.SetActive(true);
            // Boards 9 or more rows tall get the effect drawn 10% larger.
            if(MonoSingleton<GameManager1>.inst.gm.boardHeight>=9)
            {
                ITEM_EFFECT.transform.localScale = Vector3.one*1.1f;
            }else
            {
                ITEM_EFFECT.transform.localScale = Vector3.one;
            }
            // A repeat of -1 spins the mark forever, and estimated time keeps it turning on real
            // time even when the game's time scale is changed.
            LeanTween.rotateAroundLocal(ItemSelectMark, Vector3.back, 360f, 1f).setUseEstimatedTime(true).setRepeat(-1);
        }

        else
        {

            // While item 1 is selected, any button click only cancels it (and the spider, if
            // shown) and selects nothing new.
            if (MonoSingleton<MainSystem>.inst.iSelectedItem == 1)     // 거미줄
            {

                if (MonoSingleton<GameManager1>.inst.Spider.activeSelf)
                {
                    MonoSingleton<GameManager1>.inst.gm.SpiderCancel();
                    MonoSingleton<MainSystem>.inst.iSelectedItem = -1;
                    ItemSelectMark.SetActive(false);
                }
                else
                {
                    MonoSingleton<MainSystem>.inst.iSelectedItem = -1;
                    ItemSelectMark.SetActive(false);
                }

                ITEM_HELPER.SetActive(false);
                ITEM_EFFECT.SetActive(false);

                return;
            }
            // Clicking the already selected item toggles it off.
            if (MonoSingleton<MainSystem>.inst.iSelectedItem == itemIndex)
            {
                MonoSingleton<MainSystem>.inst.iSelectedItem = -1;
                ITEM_HELPER.SetActive(false);
                ITEM_EFFECT.SetActive(false);
                ItemSelectMark.SetActive(false);
                return;
            }

            // With none left, the shop's item tab opens instead of selecting; a different selected
            // item stays selected.
            if (MonoSingleton<MainSystem>.inst.ItemInfo.GetCount(itemIndex) == 0)
            {
                MonoSingleton<MainSystem>.inst.ShopOpen(MainSystem.ShopTapType.eItem);
                return;
            }

            MonoSingleton<MainSystem>.inst.iSelectedItem = itemIndex;

            ItemSelectMark.transform.position = clickedItem.transform.position.pZ(-10f);
            ItemSelectMark.SetActive(true);

            ITEM_INFO_ON(itemIndex);

            ITEM_HELPER.SetActive(true);
            ITEM_EFFECT.SetActive(true);
            if (MonoSingleton<GameManager1>.inst.gm.boardHeight >= 9)
            {
                ITEM_EFFECT.transform.localScale = Vector3.one*1.1f;
            }
            else
            {
                ITEM_EFFECT.transform.localScale = Vector3.one;
            }
            LeanTween.rotateAroundLocal(ItemSelectMark, Vector3.back, 360f, 1f).setUseEstimatedTime(true).setRepeat(-1);
        }
    }


    public void ITEM_CANCEL()     // 취소할일은 없겠지만
    {
        if (itemTuto)
            return;

        if (MonoSingleton<MainSystem>.inst.iSelectedItem == 1)
            if (MonoSingleton<GameManager1>.inst.Spider.activeSelf)
                MonoSingleton<GameManager1>.inst.gm.SpiderCancel();

        MonoSingleton<MainSystem>.inst.iSelectedItem = -1;
        ItemSelectMark.SetActive(false);
        ITEM_HELPER.SetActive(false);
        ITEM_EFFECT.SetActive(false);
    }

    /// <summary>
    /// Hides every info panel, then shows the one for _itemNum, which must be below
    /// ITEM_INFO.Length.
    /// </summary>
    void ITEM_INFO_ON(int _itemNum)
    {
        for (int i = 0; i < ITEM_INFO.Length; i++)
        {
            ITEM_INFO[i].SetActive(false);
        }

        ITEM_INFO[_itemNum].SetActive(true);
    }

    public void ItemUsed()    // 아이템 사용=> 갯수 차감 및 원상복구
    {
        // A tutorial use clears the flag without taking from the player's count.
        if (itemTuto)
        {
            itemTuto = false;

        }
        else
        {
            // The count is only decremented when it is above zero.
            if (MonoSingleton<MainSystem>.inst.ItemInfo.GetCount(MonoSingleton<MainSystem>.inst.iSelectedItem) != 0)
                MonoSingleton<MainSystem>.inst.ItemInfo.Use(MonoSingleton<MainSystem>.inst.iSelectedItem);
        }

        MonoSingleton<MainSystem>.inst.iSelectedItem = -1;
        ItemSelectMark.SetActive(false);
        ITEM_HELPER.SetActive(false);
        ITEM_EFFECT.SetActive(false);

        ItemCountCheck();
    }

    /// <summary>
    /// Rereads all six counts from MainSystem and rewrites each label, so call it after any change
    /// to the counts.
    /// </summary>
    public void ItemCountCheck()
    {
        for (int i = 0; i < 6; i++)
        {
            CurrentItemCount[i] = MonoSingleton<MainSystem>.inst.ItemInfo.GetCount(i);
            ITEM_COUNT_TEXT[i].SetText(CurrentItemCount[i].ToString());
        }
    }
    
    public void ItemTuto(int _num)
    {
        itemTuto = true;
        // Runs a normal click with the flag set, so the item is selected even when its count is
        // zero.
        ItemManager_OnClickUIItem(ItemObjectArray[_num].GetComponent<tk2dUIItem>());
    }
}
