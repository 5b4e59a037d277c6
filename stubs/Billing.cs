// Stand-in for the in-app billing plug-in (SA_Singleton, UM_InAppPurchaseManager, IOSInAppPurchaseManager):
// it answers unpaid; only a test's own call marks a product owned or lets the next purchase succeed.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnionAssets.FLE;

namespace UnionAssets.FLE {
	public class CEvent {
		public object data;
		public CEvent(object data) { this.data = data; }
	}
}

public class SA_Singleton<T> where T : class, new() {
	static T single;

	public static T instance {
		get {
			if(single == null) {
				single = new T();
				Host.OnReset(() => single = null);
			}
			return single;
		}
	}
}

public class UM_InAppProduct {
	public string id;
}

public class UM_PurchaseResult {
	public bool isSuccess;
	public UM_InAppProduct product;
}

public class UM_BillingConnectionResult {
	public bool isSuccess;
}

public class UM_InAppPurchaseManager {
	public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
	public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
	/// <summary>Set by tests only.</summary>
	public readonly HashSet<string> owned = new HashSet<string>();
	public bool nextPurchasePaid;
	Dictionary<string, Action<CEvent>> listeners = new Dictionary<string, Action<CEvent>>();

	public void addEventListener(string eventName, Action<CEvent> handler) {
		listeners[eventName] = listeners.GetValueOrDefault(eventName) + handler;
	}

	public void Init() {
		UM_BillingConnectionResult result = new UM_BillingConnectionResult { isSuccess = true };
		Host.Log("billing: connected");
		listeners.GetValueOrDefault("on_billing_connect_finished")?.Invoke(new CEvent(result));
	}

	public bool IsProductPurchased(string id) => owned.Contains(id);

	/// <summary>
	/// Payment here depends only on nextPurchasePaid, which is cleared after each call, and no
	/// store is involved. The result reaches only a listener added by name; the static events are
	/// never raised.
	/// </summary>
	public void Purchase(string id) {
		UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = nextPurchasePaid, product = new UM_InAppProduct { id = id } };
		if(nextPurchasePaid) owned.Add(id);
		nextPurchasePaid = false;
		Host.Log("billing: purchase of " + id + (result.isSuccess ? " paid" : " not paid"));
		listeners.GetValueOrDefault("on_purchase_flow_finished")?.Invoke(new CEvent(result));
	}
}

public class IOSInAppPurchaseManager {
	public static IOSInAppPurchaseManager instance = new IOSInAppPurchaseManager();
	public void restorePurchases() => Host.Log("billing: nothing to restore");
}
