/*
 * Caches its ClampContentText on each enable and holds an order id.
 */
using UnityEngine;
using Uniject;

public class InAppPriceValue : MonoBehaviour 
{
    ClampContentText InappText;

    public string _orderID;
	
    void OnEnable()
    {
        InappText = GetComponent<ClampContentText>();
    }
}
