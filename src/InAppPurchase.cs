/*
 * Runs in-app purchases through the Prime31 IAP wrapper and applies their effects. Start sets the
 * singleton, initialises the service with the store key and requests the six product definitions
 * one second later. BuyProducts starts a non-consumable purchase, and only a successful callback
 * reaches ProductPurchased. ProductPurchased grants coins or stores unlock flags in PlayerPrefs,
 * reports achievements and logs a business event with GameAnalytics.
 */
using UnityEngine;

using Prime31;

public class InAppPurchase : MonoBehaviour
{
    public static InAppPurchase instance;
	void Start ()
    {
        if (instance == null) instance = this;

        // first, start up the IAP service so we can make all other calls
        var key = "your public key from the Android developer portal here";
		
			key = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";
        // Must run before any other IAP call, which is why the product request is deferred with
        // Invoke.
        IAP.init(key);

        Invoke("RequestProducts", 1);
    }
    public void RequestProducts()
    {
        // Both arrays hold the same six identifiers; every id ProductPurchased handles must be
        // listed here to be fetched.
        var skus = new string[] { "150_coins","350_coins","1000_coins","2000_coins","unlock_arcade_mode","remove_advertise" };

        var productIds = new string[] { "150_coins","350_coins","1000_coins","2000_coins","unlock_arcade_mode","remove_advertise"};
        
        // The callback only logs the returned list; nothing is cached from it.
        IAP.requestProductData( productIds, skus, productList =>
        {
            Debug.Log( "Product list received" );
            Prime31.Utils.logObject( productList );
        } );
    }
    public void BuyProducts(string _productID)
    {
        var productId = _productID;
        // The id is captured by the lambda, so the callback applies the product that was
        // requested.
        IAP.purchaseNonconsumableProduct( productId, ( didSucceed, error ) =>
        {
            Debug.Log( "purchasing product " + productId + " result: " + didSucceed );
            if( !didSucceed )
                Debug.Log( "purchase error: " + error );
            else
            {
                ProductPurchased(productId);
            }
        } );
    }
    public void RestoreProduct()
    {
    }

    /// <summary>
    /// An id that matches no case falls through silently with no reward. Each coin pack adds its
    /// size in coins, for example 350 for "350_coins", and logs a fixed amount such as 199 under
    /// "CoinPack".
    /// </summary>
    public void ProductPurchased(string productID)
    {
        switch (productID)
        {
            case "150_coins":
                CoinsEarned.instance.ActivateObject(150);
				Leaderboard.ReportAchievement("purchase_coins");
				GameAnalyticsEntry(99, "CoinPack", productID);
                break;
            case "350_coins":
                CoinsEarned.instance.ActivateObject(350);
				Leaderboard.ReportAchievement("purchase_coins");
				GameAnalyticsEntry(199, "CoinPack", productID);
                break;
            case "1000_coins":
                CoinsEarned.instance.ActivateObject(1000);
				Leaderboard.ReportAchievement("purchase_coins");
				GameAnalyticsEntry(299, "CoinPack", productID);
                break;
            case "2000_coins":
                CoinsEarned.instance.ActivateObject(2000);
				Leaderboard.ReportAchievement("purchase_coins");
				GameAnalyticsEntry(399, "CoinPack", productID);
                break;
            case "unlock_arcade_mode":
                // Later reads of ArcadeModeOpen see 1; in the menu scene, MainMenu.Start is called
                // again so the open screen reflects the unlock at once.
                PlayerPrefs.SetInt("ArcadeModeOpen", 1);

                if (Application.loadedLevelName == "Menu")
                {
                    GameObject _mainMenu = GameObject.Find("MainMenu");
                    if (_mainMenu)
                    {
                        _mainMenu.GetComponent<MainMenu>().Start();
                        
                    }
                }
                GameAnalyticsEntry(199, "ArcadeMode", productID);
                break;
            case "remove_advertise":
                // This is the flag ShowInterstitial in AdManager checks before showing ads.
                PlayerPrefs.SetInt("RemoveAds", 1);
                GameAnalyticsEntry(99, "RemoveAds", productID);
                break;
        }
    }
    public void GameAnalyticsEntry(int amount,string itemType,string itemId)
    {
        GameAnalyticsSDK.GameAnalytics.NewBusinessEvent("USD", amount, itemType, itemId, "Shop"); 
    }
}
