/*
 * Serializable data for one store product: store IDs, price text, amount to add, product type and
 * a success event.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System;


[Serializable]
public class Purchasable {
	public string generalProductID;
	public string appleProductID;
	public string googleProductID;
	public string localizedPrice;
	public string localizedPriceString;
	public string currency;
	public float valueToAdd;
	public ProductType productType;
	public PurchaseEvent onSuccesfulPurchase;
}
