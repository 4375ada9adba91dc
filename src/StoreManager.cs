/*
 * Starts in-app purchases for cars, level skips and ad removal through StoreUtil, and rebuilds
 * owned items from restored transactions. Each Buy method sends an analytics hit, then hands
 * StoreUtil a success callback and a failure callback. On success it updates DataManager, logs a
 * transaction and calls the caller's completion callback. On failure it shows the optional failed
 * panel and calls the optional failure callback. Requests made before the biller reports ready are
 * dropped without calling either callback.
 */
using UnityEngine;

/// <summary>
/// Manages the game purchases.
/// </summary>
public class StoreManager : CustomUnitySingletonPersistent<StoreManager> {
    
    public GameObject failedPanel;
    public string[] nameItems;

    private StoreUtil storeUtil = new StoreUtil();
    
    void Start () {
        storeUtil.initialize();
    }
    
    /// <summary>
    /// Check the previous purchases. This action can be taken at the initialization of the app.
    /// </summary>
    public void onTransactionsRestored(bool result) {
        // A failed restore leaves stored progress untouched.
        if(!result) {
            return;
        }

        // Store items car2 to car5 map to car indices 1 to 4, so a restored car3 calls
        // buyNewCar(2); car index 0 is never restored here.
        for(int i=2; i<=5; i++) {
            if(Unibiller.GetPurchaseCount(Unibiller.GetPurchasableItemById("com.calnenia.Skill3DParkingMallMadness.car" + i)) > 0) {
                CustomSingleton<DataManager>.Instance.buyNewCar(i - 1);
            }
        }
        // Ads stay allowed only while the removal item has no recorded purchase.
        CustomSingleton<DataManager>.Instance.persistentObject.allowAds = Unibiller.GetPurchaseCount(Unibiller.GetPurchasableItemById("com.calnenia.Skill3DParkingMallMadness.removeAds")) <= 0;
        // Progress is saved once, after both checks.
        CustomSingleton<DataManager>.Instance.saveProgress();
    }
    
    /// <summary>
    /// Initialize the purchase process for a car.
    /// </summary>
    /// <param name="index">Index of the car.</param>
    public void BuyCar(int index, System.Action callBackComplete, System.Action callBackFailed = null) {
        AnalyticsManager.gua.sendEventHit("PurchaseHitCar", "Car" + (index + 1), "Car" + (index + 1), 1);
        // The store id uses index+1, so index 2 buys car3, which matches the restore mapping
        // above. No cancel callback is passed, so a cancelled purchase calls neither callback.
        storeUtil.initiatePurchaseAction("com.calnenia.Skill3DParkingMallMadness.car" + (index + 1),
        () => {
            CustomSingleton<DataManager>.Instance.buyNewCar(index);
            CustomUnitySingletonPersistent<AnalyticsManager>.Instance.sendTransaction("PurchaseCar", "BuyNewCar" + (index + 1), "Pack" + (index + 1), 1, 1, 0.99, 0.29);
            callBackComplete();
        },
        () => {
            if(failedPanel != null) {
                // The panel is instantiated as a new object on each failure.
                Instantiate(failedPanel);
            }
            if(callBackFailed != null) {
                callBackFailed();
            }
        });
    }

    /// <summary>
    /// Initialize the purchase process for a skip level.
    /// </summary>
    /// <param name="packIndex">The index of the pack.</param>
    /// <param name="levelIndex">The index of the level.</param>
    public void BuySkipLevel(int packIndex, int levelIndex, System.Action callBackComplete, System.Action callBackFailed = null) {
        AnalyticsManager.sendEventHit("PurchaseHitSkipLevel", "Pack" + packIndex, "Level" + levelIndex, 1);
        // Every skip shares one store id, so StoreUtil ignores a second skip request while one is
        // pending, and that request's callbacks never run.
        storeUtil.initiatePurchaseAction("com.calnenia.Skill3DParkingMallMadness.skipLevel",
        () => {
            CustomSingleton<DataManager>.Instance.onPurchase();
            
            //Send Analytics
            CustomUnitySingletonPersistent<AnalyticsManager>.Instance.sendTransaction("PurchaseSkipLevel",
                "BuySkipLevelSKU_Pack" + packIndex + "_Level" + levelIndex,
                "Pack" + packIndex + "_Level" + levelIndex,
                1, 1, 0.99, 0.29);
            
            callBackComplete();
        },
        () => {
            if(failedPanel != null) {
                Instantiate(failedPanel);
            }
            if(callBackFailed != null) {
                callBackFailed();
            }
        });
    }
    
    /// <summary>
    /// The ads flag changes only after the store confirms the purchase, not when the request is
    /// made.
    /// </summary>
    public void BuyRemoveAds(System.Action callBackComplete, System.Action callBackFailed = null) {
        AnalyticsManager.sendEventHit("PurchaseHitRemoveAds", "PurchaseHitRemoveAds", null, 1);
        storeUtil.initiatePurchaseAction("com.calnenia.Skill3DParkingMallMadness.removeAds",
        () => {
            // The flag is cleared before onPurchase runs, so onPurchase saves ads disabled.
            CustomSingleton<DataManager>.Instance.persistentObject.allowAds = false;
            CustomSingleton<DataManager>.Instance.onPurchase();

            //Send Analytics
            CustomUnitySingletonPersistent<AnalyticsManager>.Instance.sendTransaction("PurchaseRemoveAds",
                "PurchaseRemoveAdsSKU",
                "PurchaseRemoveAds",
                1, 1, 0.99, 0.29);
            
            callBackComplete();
        },
        () => {
            if(failedPanel != null) {
                Instantiate(failedPanel);
            }
            if(callBackFailed != null) {
                callBackFailed();
            }
        });
    }

}
