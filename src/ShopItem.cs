/*
 * Holds the product identifier that Shop.BuyItem reads from a clicked button.
 */
using UnityEngine;

public class ShopItem : MonoBehaviour {
	public string ProductId;
}
