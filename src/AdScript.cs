using UnityEngine;
using System.Collections;


// This script is attached to the AdScript game object. It is attached
// so that we can ensure it has a Start method to run our first initialization
// step.
public class AdScript : MonoBehaviour
{
    // If true, the player has bought the ad-free version
    private bool isPro;
    private bool doLoadNewBanners;
    private bool canShowBanner;
    private GameController gameC;
    private bool canHideAndShowBanner;
    
    public int gameCounter = 2; // game counter
    private bool firstGameOver = true;
    public float iosVersion = 6f;
    
    void Awake()
    {
        // Read in Awake so isPro is set before Start decides whether Heyzap is started at all.
        if(CryptoPlayerPrefs.GetInt("IsPro", 0) == 1){
            isPro = true;
        }
    }
    
    void Start()
    {
        gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		if(!isPro){
			StartCoroutine("StartHeyzap");
		}
    }
    
    IEnumerator StartHeyzap(){
		yield return new WaitForSeconds(0.2f);
		HeyzapAds.start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
	}
    
    // show interstitial and load in banners
    public void CheckAndShowAds()
    {
        if(!isPro){
            // Banners are loaded only on the first call; later calls reload them only after an
            // interstitial.
            if(firstGameOver){
                firstGameOver = false;
                LoadBanners();
            }
            // Starting at 2 means the first interstitial needs fewer increments than later ones,
            // which count up from 0 after each reset.
            if (gameCounter >= 5)
            {
                gameCounter = 0;
                ShowInterstitials();
                
                /////////// after interstitial
                DestroyBanners();
                LoadBanners();
            }
        }
    }
    
    // this is used when the game makes the player wait (like for otiontap.cs), and player goes to main menu
    // and after going to game scene, load in the banner ad
    public void LoadNewBanners(){
        if(doLoadNewBanners){
            doLoadNewBanners = false;
            LoadBanners();
        }
    }

    // INTERSTITIAL ADS BELOW
    public void ShowInterstitials()
    {
        HZInterstitialAd.show("default");
    }
    

    // BANNER ADS BELOW
    public void DestroyBanners()
    {
        HZBannerAd.destroy();
        canHideAndShowBanner = false;
    }
    
    public void HideBanners()
    {
        HZBannerAd.hide();
    }
    
    // load basic banners for each scene
    void LoadBanners()
    {
        HZBannerAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if ( adState.Equals("error") ) {
                // One retry only: the listener set by LoadBannersAgain ignores errors, so a
                // failing banner never loops.
                LoadBannersAgain();
            }
            if ( adState.Equals("show") ) {
                // The ad has been successfully set up.
            }
        };
        HZBannerAd.setDisplayListener( listener );
        HZBannerAd.show(HZBannerAd.POSITION_BOTTOM);
    }
    
    
    void LoadBannersAgain()
    {
        HZBannerAd.AdDisplayListener listener = delegate(string adState, string adTag) {
            if ( adState.Equals("error") ) {
            }
            if ( adState.Equals("show") ) {
                // The ad has been successfully set up.
            }
        };
        HZBannerAd.setDisplayListener( listener );
        HZBannerAd.show(HZBannerAd.POSITION_BOTTOM);
    }
    
    
    // show banners when swithing scenes
    public void ShowBanner(bool doShow){
		// This does nothing for pro players and on every platform other than Android.
		if((!isPro)&&(Application.platform == RuntimePlatform.Android)){
			canShowBanner = doShow;
			if(doShow){
				HZBannerAd.show(HZBannerAd.POSITION_BOTTOM);
			}else{
				HZBannerAd.hide();
			}
		}
	}

    // if purchased, disable through AdScript
    public void DisableAdsAfterPurchase(){
        // Set first so that later CheckAndShowAds and ShowBanner calls skip ads.
        isPro = true;
        DestroyBanners();
    }

    // reads the major version number from the operating system string
    private float GetiOSVersion(){
        float version = -1f;
        string versionText = SystemInfo.operatingSystem.Replace("iPhone OS ", string.Empty);
        // Only the first character is parsed, e.g. "iPhone OS 9.3" gives "9" and returns 9; if it
        // is not a digit, TryParse leaves 0 rather than -1.
        float.TryParse(versionText.Substring(0, 1), out version);
        return version;
    }
}
