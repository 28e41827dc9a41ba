// Stand-in for Stan's Assets billing (UM_InAppPurchaseManager, UM_InAppProduct, UM_PurchaseResult, GooglePurchaseTemplate, UM_BillingConnectionResult, IOSInAppPurchaseManager, IOSProductTemplate): billing is UNPAID here. Init connects with the products the code asks for (created on demand, price 0), every purchase is answered at once as cancelled and nothing is ever owned. Only a test can make purchases pay, by setting UM_InAppPurchaseManager.Instance.PurchasesSucceed from code.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppProduct
{
	public string id;

	public float ActualPrice;

	public UM_InAppProduct(string productId)
	{
		id = productId;
	}
}

public class GooglePurchaseTemplate
{
	public string orderId = string.Empty;

	public string SKU = string.Empty;

	public string originalJson = string.Empty;

	public string signature = string.Empty;

	public string developerPayload = string.Empty;

	public string token = string.Empty;
}

public class UM_PurchaseResult
{
	public bool isSuccess;

	public UM_InAppProduct product;

	public GooglePurchaseTemplate Google_PurchaseInfo = new GooglePurchaseTemplate();
}

public class UM_BillingConnectionResult
{
	public bool isSuccess;

	public string message = string.Empty;
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;

	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;

	// Test hook only: the game never sets it, so every purchase is cancelled.
	public bool PurchasesSucceed;

	private bool _isInited;

	private int _orderCounter;

	private readonly Dictionary<string, UM_InAppProduct> _products = new Dictionary<string, UM_InAppProduct>();

	public bool IsInited
	{
		get
		{
			return _isInited;
		}
	}

	/// <summary>
	/// Answers synchronously, inside this call, rather than later as a store connection would. A
	/// handler added to OnBillingConnectFinishedAction after Init returns never sees the result.
	/// </summary>
	public void Init()
	{
		_isInited = true;
		Console.WriteLine("[billing] connect: connected");
		UM_BillingConnectionResult result = new UM_BillingConnectionResult();
		result.isSuccess = true;
		result.message = "Connected";
		Action<UM_BillingConnectionResult> handler = OnBillingConnectFinishedAction;
		if (handler != null)
		{
			handler(result);
		}
	}

	public UM_InAppProduct GetProductById(string productId)
	{
		UM_InAppProduct product;
		if (!_products.TryGetValue(productId ?? string.Empty, out product))
		{
			product = new UM_InAppProduct(productId);
			_products[productId ?? string.Empty] = product;
		}
		return product;
	}

	public void Purchase(string productId)
	{
		UM_PurchaseResult result = new UM_PurchaseResult();
		result.product = GetProductById(productId);
		if (PurchasesSucceed)
		{
			_orderCounter++;
			GooglePurchaseTemplate info = result.Google_PurchaseInfo;
			info.orderId = "GPA.0000-" + _orderCounter.ToString("D4");
			info.SKU = productId;
			info.token = "stand-in-token-" + _orderCounter;
			info.signature = "stand-in-signature";
			info.originalJson = "{\"orderId\":\"" + info.orderId + "\",\"packageName\":\"" + Application.identifier + "\",\"productId\":\"" + productId
				+ "\",\"purchaseTime\":" + DateTimeOffsetMillis() + ",\"purchaseState\":0,\"developerPayload\":\"\",\"purchaseToken\":\"" + info.token + "\"}";
			result.isSuccess = true;
			Console.WriteLine("[billing] purchase " + productId + ": paid (test)");
		}
		else
		{
			result.isSuccess = false;
			Console.WriteLine("[billing] purchase " + productId + ": cancelled (no billing here)");
		}
		Action<UM_PurchaseResult> handler = OnPurchaseFlowFinishedAction;
		if (handler != null)
		{
			handler(result);
		}
	}

	private static long DateTimeOffsetMillis()
	{
		return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
	}
}

public class IOSProductTemplate
{
	public string Id;

	public float Price;

	public IOSProductTemplate(string productId)
	{
		Id = productId;
	}
}

public class IOSInAppPurchaseManager : ISN_Singleton<IOSInAppPurchaseManager>
{
	public List<IOSProductTemplate> products = new List<IOSProductTemplate>();

	public void addProductId(string productId)
	{
		for (int i = 0; i < products.Count; i++)
		{
			if (products[i].Id == productId)
			{
				return;
			}
		}
		products.Add(new IOSProductTemplate(productId));
	}

	/// <summary>
	/// Only prints. Unlike UM_InAppPurchaseManager.Purchase, no result of any kind is raised, so
	/// code waiting for an iOS purchase answer gets none.
	/// </summary>
	public void buyProduct(string productId)
	{
		Console.WriteLine("[billing] purchase " + productId + ": cancelled (no billing here)");
	}

	public void restorePurchases()
	{
		Console.WriteLine("[billing] restore purchases: nothing owned");
	}
}
