using UnityEngine;

// This script must be attached to a game object to initialize the plugin
// located at Asserts/SA/Resources/IOS/UM_InAppPurchaseManager.prefab and Asserts/SA/Resources/IOS/UM_InAppPurchaseManagerListener.prefab

public class BillingScript : MonoBehaviour {
	public const string NON_CONSUMABLE_PRODUCT_ID = "pro_version";
	public SpriteRenderer noAdsLabel;
	public Sprite proLabel;
	
	void Awake () {
		// Registered in Awake so the listeners exist before any purchase or connection result can
		// arrive.
		SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_purchase_flow_finished", OnPurchaseFinished);
		SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_billing_connect_finished", OnConnectFinished);
	}
	
	void Start() {
		// Same "IsPro" key that AdScript reads, so both scripts agree on pro status.
		if(CryptoPlayerPrefs.GetInt("IsPro", 0) == 1){
			SetPro();
		}
	}
	
	void SetPro() {
		noAdsLabel.sprite = proLabel;
		// SendMessage reaches only components on this same game object, so AdScript must sit
		// beside BillingScript to receive it.
		SendMessage("DisableAdsAfterPurchase");
	}
	
	void Restore() {
		// This method will cause iOS to ask for your password
		// To make the process clean and nice you should remove those receipts that purchase app was able to verify
		// You need to set up shared secret before using this call.
		IOSInAppPurchaseManager.instance.restorePurchases();
	}
	
	void OnPurchaseFinished(UnionAssets.FLE.CEvent e) {
        // e.data must be a UM_PurchaseResult; otherwise result is null and the next line throws.
        UM_PurchaseResult result = e.data as UM_PurchaseResult;
        if(result.isSuccess) {
            // Only the pro product unlocks; other successful purchases are ignored.
            if (result.product.id == NON_CONSUMABLE_PRODUCT_ID) {
            	// Saved before SetPro so the unlock persists on later launches.
            	CryptoPlayerPrefs.SetInt("IsPro",1);
            	SetPro();
            }
       }else {
        }
    }
	
	void OnConnectFinished(UnionAssets.FLE.CEvent e) {
        UM_BillingConnectionResult result = e.data as UM_BillingConnectionResult;
        if(result.isSuccess) {

        } else {

        }
    }
	
	void OnPurchaseFlowFinishedAction(UM_PurchaseResult result) {
		UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction -= OnPurchaseFlowFinishedAction;
		
		if(result.isSuccess) {
			
		} else {

		}
	}
	
	void OnBillingConnectFinishedAction(UM_BillingConnectionResult result) {
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		
		if(result.isSuccess) {
			
		} else {

		}
	}
}
