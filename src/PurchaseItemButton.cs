/*
 * Click handler that buys the Purchaser item at productToPurchaseIndex by its general ID. It calls
 * the consumable or the non-consumable buy method according to the product type, and other types
 * do nothing.
 */
using UnityEngine;

public class PurchaseItemButton : MonoBehaviour {

				public int productToPurchaseIndex;

				public void OnClick(){

								Purchasable purchasableToBuy=Purchaser.instance.purchaseItems[productToPurchaseIndex];
								
								if(purchasableToBuy.productType==UnityEngine.Purchasing.ProductType.NonConsumable){
												Purchaser.instance.BuyNonConsumable(purchasableToBuy.generalProductID);
								}

								if(purchasableToBuy.productType==UnityEngine.Purchasing.ProductType.Consumable){
												Purchaser.instance.BuyConsumable(purchasableToBuy.generalProductID);

								}
				}
}
