/*
 * Provides a test screen for iOS in-app purchases and the game-service player. Start registers
 * every coin and booster product id with the IOSInAppPurchaseManager singleton. Each public buy
 * method, usable as a UI button callback, asks that same singleton to buy one fixed id. iosTest2
 * writes the current GameCenterManager player's alias, display name and id into the iosOUT label.
 * The only state shared between methods is the manager singleton.
 */
using UnityEngine;
using System.Collections.Generic;

public class iosNativeTest : MonoBehaviour {
	/// <summary>
	/// After Start, this refers to whatever list the manager exposes as products.
	/// </summary>
	private List<IOSProductTemplate> productsALL;
	public void iosTest1() {

	}

	public void iosTest2() {
		// GameObject.Find returns null when no active iosOUT object exists, and the GetComponent
		// call then throws.
		GameObject go = GameObject.Find ("iosOUT");
		go.GetComponent<UILabel> ().text = "alias: " + GameCenterManager.Player.Alias + " DisplayName:" + GameCenterManager.Player.DisplayName 
			+ " ID: " + GameCenterManager.Player.Id;
	}


	void Start () {
		// Each buy method below passes one of these exact strings, so renaming an id means
		// changing both its registration and its buy call.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("gold100_consumable");

		// There are six coin packs. Each has its own buy method, and buy1mil is paired with the
		// coins1500000 id.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.coins10000");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.coins150000");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.coins1500000");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.coins30000");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.coins300000");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.coins75000");

		// This is the bundle id that buyAllBoosters requests.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersALL");

		// Booster ids follow boostersX<n>_<m>, with n from 2 to 5 and m in 10, 25, 50 and 100.
		// That gives 16 ids, each matched by a buyX<n>_<m> method.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX2_10");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX2_25");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX2_50");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX2_100");

		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX3_10");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX3_25");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX3_50");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX3_100");

		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX4_10");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX4_25");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX4_50");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX4_100");

		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX5_10");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX5_25");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX5_50");
		ISN_Singleton<IOSInAppPurchaseManager>.instance.addProductId("SLVdemo.boostersX5_100");

		// The empty list is replaced on the next line by the manager's own products list.
		productsALL = new List<IOSProductTemplate> ();
		productsALL = ISN_Singleton<IOSInAppPurchaseManager>.instance.products;
		for (int i = 0; i < productsALL.Count; i++) {
		}
	}

	public void buyItem() {
		// This buys the gold100_consumable id, the first one registered in Start.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("gold100_consumable");
	}

	public void buy10k() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.coins10000");
	}

	public void buy30k() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.coins30000");
	}

	public void buy75k() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.coins75000");
	}

	public void buy150k() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.coins150000");
	}
	
	public void buy300k() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.coins300000");
	}

	public void buy1mil() {
		// The method name says a million, but the id passed is coins1500000.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.coins1500000");
	}

	//////////////////////////////BOOSTERS
	public void buyX2_10() {
		// Each booster method differs only in its id string; adding a pack means one addProductId
		// line in Start plus one method here.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX2_10");
	}

	public void buyX2_25() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX2_25");
	}

	public void buyX2_50() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX2_50");
	}

	public void buyX2_100() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX2_100");
	}

	public void buyX3_10() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX3_10");
	}
	
	public void buyX3_25() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX3_25");
	}

	public void buyX3_50() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX3_50");
	}

	public void buyX3_100() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX3_100");
	}
	/// <summary>
	/// The X4 methods request the X4 ids registered in Start, at the same four amounts as X2 and
	/// X3.
	/// </summary>
	public void buyX4_10() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX4_10");
	}
	
	public void buyX4_25() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX4_25");
	}
	
	public void buyX4_50() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX4_50");
	}
	
	public void buyX4_100() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX4_100");
	}
	
	/// <summary>
	/// The X5 methods complete the set and map to the last four registrations in Start.
	/// </summary>
	public void buyX5_10() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX5_10");
	}
	
	public void buyX5_25() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX5_25");
	}
	
	public void buyX5_50() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX5_50");
	}
	
	public void buyX5_100() {
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersX5_100");
	}
	
	public void buyAllBoosters() {
		// This requests the single boostersALL product registered in Start, not the 16 individual
		// booster ids.
		ISN_Singleton<IOSInAppPurchaseManager>.instance.buyProduct("SLVdemo.boostersALL");
	}
	// Update is called once per frame
	void Update () {
	
	}
}
