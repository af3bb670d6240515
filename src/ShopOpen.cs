/*
 * Opens the shop on its heart tab whenever this object's tk2d UI item is clicked.
 */
using UnityEngine;

public class ShopOpen : MonoBehaviour {

	tk2dUIItem thisItem;

	// Use this for initialization
	void Start () {
		thisItem = GetComponent<tk2dUIItem>();
		thisItem.OnClick += ShopPopupON;
	}

	public static void ShopPopupON()
	{
		MonoSingleton<MainSystem>.inst.ShopOpen(MainSystem.ShopTapType.eHeart);
	}

}
