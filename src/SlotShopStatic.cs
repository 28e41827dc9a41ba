/*
 * Runs the coin purchase flow as a chain of static steps that share static fields. Init subscribes
 * to the purchase manager's events once, and BuyItem stores the product ID and shop object before
 * starting the store purchase. When the flow succeeds, the product is looked up and the Google
 * Play JSON and signature are posted to the server's payment endpoint. A successful validation
 * reports the payment and analytics, then asks for fresh offers and restarts the shop; a failure
 * shows the cancelled popup. ProductId, LastBoughtProduct and LastAndroidReceipt are shared, so a
 * purchase started before validation returns overwrites them.
 */
using System;
using UnityEngine;

public class SlotShopStatic
{
	/// <summary>
	/// Product found for the last successful purchase; the validation handler reads its ID and
	/// price from it.
	/// </summary>
	public static UM_InAppProduct LastBoughtProduct;
	public static bool IsInited;
	/// <summary>
	/// Shop whose Start is run again after offers refresh; it keeps its old value when BuyItem gets
	/// a null shopObject.
	/// </summary>
	public static GameObject ShopObjectReference;
	/// <summary>
	/// ID from the latest BuyItem call, handed to ShowcaseManager once the server confirms payment.
	/// </summary>
	public static string ProductId;
	/// <summary>
	/// Receipt given to validation; the purchase handler passes string.Empty here.
	/// </summary>
	public static string LastReceipt;
	/// <summary>
	/// Google Play purchase JSON, used for the order ID and as the receipt sent to analytics.
	/// </summary>
	public static string LastAndroidReceipt;

	public static void Init()
	{
		Debug.Log("Shop init called");
		// The guard attaches the handlers only once, so repeated Init calls do not make each
		// purchase event run twice.
		if (IsInited)
		{
			return;
		}

        // Handlers are attached before the manager initialises, so they are in place for any
        // result it raises.
        UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnConnectFinished;

		UM_InAppPurchaseManager.Instance.Init();

		IsInited = true;
	}

	/// <summary>
	/// Buys the item.
	/// </summary>
	/// <param name="productId">Product identifier.</param>
	/// <param name="shopObject">Shop object.</param>
	/// <param name="coins">Coins.</param>
	/// <param name="gems">Gems.</param>
	/// <param name="boosters">Boosters.</param>
    public static void BuyItem(string productId, GameObject shopObject = null, int coins = 0, int gems = 0, int[] boosters = null)
	{
        // This only starts the manager; purchase results reach validation only if
        // SlotShopStatic.Init has already attached its handlers.
        if (!UM_InAppPurchaseManager.Instance.IsInited)
		{
            UM_InAppPurchaseManager.Instance.Init();
		}

		// A null shopObject keeps the previous reference, so SalesUpdateResult may restart a shop
		// set by an earlier purchase.
		if (shopObject != null)
		{
			ShopObjectReference = shopObject;
		}

		// Records whether the newcomer sale was active at purchase time, and resets the flag on
		// every other purchase.
		if (OffersManager.ActiveSaleName == OffersLoader.salePrefix + "newcomer")
		{
			ShowcaseManager.IsBuyWhenNewkommerActive = true;
		}
		else
		{
			ShowcaseManager.IsBuyWhenNewkommerActive = false;
		}

		ProductId = productId;

		DebugConsole.LogWarning("Bought slot = " + UnlockSlotPopup.LastBoughtSlot);
		DebugConsole.Log("Buying item: " + productId);
        // Starts the store flow; the outcome arrives later through OnPurchaseFlowFinishedAction.
        UM_InAppPurchaseManager.Instance.Purchase(productId);
	}

	static void SalesUpdateResult(SimpleJSON.JSONNode N)
	{
        // Runs after the offers request and stamps the check time, which ShopValidationHandler had
        // set to DateTime.MinValue.
        UserData.SalesCheckLastTime = DateTime.Now;

		if (ShopObjectReference != null)
		{
			// OffersHandler was subscribed first and has already run, so Start rebuilds the shop
			// with the new offers.
			ShopObjectReference.GetComponent<Shop>().Start();
		}
	}

    /// <summary>
    /// Looks up the bought product and sends its data for validation; iOSreceipt is stored, but
    /// only the Android JSON and signature go to the server.
    /// </summary>
    static void UnlockProducts(string productIdentifier, string iOSreceipt, string androidJSON = "", string androidSig = "")
    {
        Debug.Log("STORE KIT GOT BUY: " + productIdentifier);
		IOSMessage.Create("Success", "product " + productIdentifier + " is purchased");

        LastBoughtProduct = UM_InAppPurchaseManager.Instance.GetProductById(productIdentifier);

        ShopValidateReceit(iOSreceipt, androidJSON, androidSig);
    }

    #region UltimateIAP event handlers

    /// <summary>
    /// Every finished purchase arrives here: success goes to validation with Google Play data, and
    /// any other result shows the cancelled popup.
    /// </summary>
    private static void OnPurchaseFlowFinishedAction(UM_PurchaseResult result)
    {
        // The log reads result.product and Google_PurchaseInfo before the success check, so both
        // must be set for failed purchases too.
        Debug.Log("ID: " + result.product.id + "json: " + result.Google_PurchaseInfo.originalJson + "sig: " + result.Google_PurchaseInfo.signature + "payload: " + result.Google_PurchaseInfo.developerPayload);

        if (result.isSuccess)
        {
            // An empty iOS receipt is passed because the validation request is built for Android
            // only.
            UnlockProducts(result.product.id, string.Empty, result.Google_PurchaseInfo.originalJson, result.Google_PurchaseInfo.signature);
        }
        else {
            PopupsManager.ShowPurchaseCancelledPopup();
        }
    }

    private static void OnBillingConnectFinishedAction(UM_BillingConnectionResult result)
    {
        // Removes itself on the first call, so only one connection result is logged.
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;

        Debug.Log("OnBillingConnectFinishedAction");

        if (result.isSuccess)
        {
            Debug.Log("Connected");
        }
        else {
            Debug.Log("Failed to connect" + result.message);
        }
    }

    #endregion

    /// <summary>
    /// Attached in Init and detached on its first call, so only the first billing connection result
    /// reaches it.
    /// </summary>
    static void OnConnectFinished(UM_BillingConnectionResult result)
    {
        //Remove listener
        UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnConnectFinished;
    }

    /// <summary>
    /// Handles the payment endpoint's reply: success gives the reward, reports the payment and
    /// refreshes offers; anything else shows the cancelled popup.
    /// </summary>
    static void ShopValidationHandler(SimpleJSON.JSONNode N)
    {
		Debug.Log("Validation complete");
		if (N["success"].AsBool) {
			// Trigger functionallity after buying an item
			string placement = ShowcaseManager.BuyItem(ProductId);
			Debug.LogError("ID: " + GetReceiptTransactionId());
			Debug.LogError("Price: " + LastBoughtProduct.ActualPrice);
			// GetReceiptTransactionId parses LastAndroidReceipt again and yields "error" if that
			// throws; the placement comes from ShowcaseManager.BuyItem.
			AWS.AWSSlot.PaymentEvent(GetReceiptTransactionId(), LastBoughtProduct.ActualPrice.ToString(), placement);
			MATSDK.MATBinding.SetPayingUser(true);
			MATSDK.MATBinding.MeasureSession();
			UserData.LastUserStatus = null;
			// A LastBoughtSlot of -1 adds nothing; any other value is added to PreviousSlots.
			if (UnlockSlotPopup.LastBoughtSlot != -1)
			{
				UserData.PreviousSlots.Add(UnlockSlotPopup.LastBoughtSlot);
			}


			// The price is converted to decimal and reported in USD, with the Google Play JSON as
			// the receipt.
			UnityAnalytics.Transaction(LastBoughtProduct.id, Convert.ToDecimal(LastBoughtProduct.ActualPrice), "USD", LastAndroidReceipt, null);

            // MinValue marks the sales check as stale until SalesUpdateResult stamps the current
            // time.
            UserData.SalesCheckLastTime = DateTime.MinValue;

            // Event handlers run in the order they were added: OffersHandler first, then
            // SalesUpdateResult restarts the shop.
            NetworkRequestEvent request = new NetworkRequestEvent(true, "user/offers");
            request.ResponceReseived += OffersManager.OffersHandler;
            request.ResponceReseived += SalesUpdateResult;

            NetworkRequests.GlobalNetQueue.AddEvent(request);
		} else {
			UserData.LastUserStatus = null;
			PopupsManager.ShowPurchaseCancelledPopup();
			Debug.LogError("Purchase was not complete!");
		}
	}

    /// <summary>
    /// Stores both receipts, then posts the URL-escaped Android JSON and signature to shop/payment;
    /// the reply goes to ShopValidationHandler.
    /// </summary>
    static void ShopValidateReceit(string receipt, string androidJSON = "", string androidSig = "")
    {
		Debug.Log("Validating purchase");
        LastReceipt = receipt;
        LastAndroidReceipt = androidJSON;

        NetworkRequestEvent request = new NetworkRequestEvent(false, "shop/payment",
            new string[] { "system=android", "responseData=" + WWW.EscapeURL(androidJSON), "signature=" + WWW.EscapeURL(androidSig) });
        request.ResponceReseived += ShopValidationHandler;

        NetworkRequests.GlobalNetQueue.AddEvent(request);
    }

	/// <summary>
	/// Reads orderId from the stored Google Play JSON and returns "error" if parsing or lookup
	/// throws, for example on malformed JSON.
	/// </summary>
	public static string GetReceiptTransactionId()
	{
		string transactionId = "error";
        try
        {
            SimpleJSON.JSONNode jsonObject = SimpleJSON.JSON.Parse(LastAndroidReceipt);
            transactionId = (string)jsonObject["orderId"];
        }
        catch
        {
            Debug.LogError("Error parsing transaction id");
            transactionId = "error";
        }

        Debug.LogError("TRASNSACTION ID: " + transactionId);

        return transactionId;
	}
}
