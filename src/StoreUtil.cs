using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class to handle an In App Purchase.
/// Unibiller library is used to made the In App Purchases.
/// </summary>
public class StoreUtil {

    /// <summary>
    /// This stays false until the biller reports ready with SUCCESS or SUCCESS_WITH_ERRORS. While
    /// false, purchase requests are dropped and no callback ever fires.
    /// </summary>
    private bool isInitialized;
    /// <summary>
    /// Pending purchases are keyed by product id, with at most one per id. An entry is removed when
    /// any outcome event arrives for that id.
    /// </summary>
    private Dictionary<string, CustomPurchaseEvent> purchases = new Dictionary<string, CustomPurchaseEvent>();

    /// <summary>
    /// Each call adds the handlers again, so this must run only once or every event is handled
    /// twice.
    /// </summary>
    public void initialize() {
        Unibiller.onPurchaseCancelled += onPurchaseCancelled;
        Unibiller.onPurchaseComplete += onPurchaseComplete;
        Unibiller.onPurchaseFailed += onPurchaseFailed;
        Unibiller.onPurchaseRefunded += onPurchaseRefunded;
        Unibiller.onTransactionsRestored += onTransactionsRestored;
        // Handlers are attached before Initialise so that an event raised during Initialise still
        // reaches them.
        Unibiller.onBillerReady += onInitialised;
        Unibiller.Initialise();
    }

    /// <summary>
    /// Action taken when the biller is ready, to check if the initialisation succeeded.
    /// </summary>
    private void onInitialised(UnibillState result) {
        isInitialized = (result == UnibillState.SUCCESS) || (result == UnibillState.SUCCESS_WITH_ERRORS);
    }

    /// <summary>
    /// Action taken when the purchase is cancelled.
    /// </summary>
    private void onPurchaseCancelled(PurchasableItem purchasableItem) {
        // Events for ids that were not started through this class are ignored.
        if(purchases.ContainsKey(purchasableItem.Id)) {
            if(purchases[purchasableItem.Id].onPurchaseCancelled != null) {
                purchases[purchasableItem.Id].onPurchaseCancelled(purchasableItem);
            }
            // The entry is removed only after the callback runs. A callback that re-buys the same
            // id is therefore refused, because the id still looks pending.
            purchases.Remove(purchasableItem.Id);
        }
    }

    /// <summary>
    /// Action taken when the purchase is completed.
    /// </summary>
    private void onPurchaseComplete(PurchasableItem purchasableItem) {
        if(purchases.ContainsKey(purchasableItem.Id)) {
            if(purchases[purchasableItem.Id].onPurchaseComplete != null) {
                purchases[purchasableItem.Id].onPurchaseComplete(purchasableItem);
            }
            purchases.Remove(purchasableItem.Id);
        }
    }

    /// <summary>
    /// Action taken when the purchase is failed.
    /// </summary>
    private void onPurchaseFailed(PurchasableItem purchasableItem) {
        if(purchases.ContainsKey(purchasableItem.Id)) {
            if(purchases[purchasableItem.Id].onPurchaseFailed != null) {
                purchases[purchasableItem.Id].onPurchaseFailed(purchasableItem);
            }
            purchases.Remove(purchasableItem.Id);
        }
    }

    /// <summary>
    /// Action taken when the purchase is refunded.
    /// </summary>
    private void onPurchaseRefunded(PurchasableItem purchasableItem) {
        // initiatePurchaseAction never sets onPurchaseRefunded, so for those purchases a refund
        // only clears the pending entry.
        if(purchases.ContainsKey(purchasableItem.Id)) {
            if(purchases[purchasableItem.Id].onPurchaseRefunded != null) {
                purchases[purchasableItem.Id].onPurchaseRefunded(purchasableItem);
            }
            purchases.Remove(purchasableItem.Id);
        }
    }

    /// <summary>
    /// Initiates the In App purchase.
    /// </summary>
    /// <param name="purchasableId">Unique identification for the item for sell.</param>
    /// <param name="purchaseEvent">Custom Purchase Event Class that support multiple instances of purchase no matter the order complete.</param>
    public void initiatePurchase(string purchasableId, CustomPurchaseEvent purchaseEvent) {
        if(!isInitialized) {
            return;
        }
        
        // A second request for an id that is already pending is dropped, and its purchaseEvent
        // never runs.
        if(!purchases.ContainsKey(purchasableId)) {
            purchases.Add(purchasableId, purchaseEvent);
            Unibiller.initiatePurchase(purchasableId);
        }
    }
    
    /// <summary>
    /// Custom handler for the purchase functions with callback actions.
    /// </summary>
    public void initiatePurchaseAction(string purchasableId, System.Action complete, System.Action failed, System.Action canceled = null) {
        // canceled is optional, but complete and failed are invoked without null checks and must
        // be supplied.
        initiatePurchase(purchasableId, new CustomPurchaseEvent() {
            onPurchaseComplete = (PurchasableItem purchasableItem) => complete (),
            onPurchaseCancelled = (PurchasableItem purchasableItem) => { if(canceled != null) { canceled(); } },
            onPurchaseFailed = (PurchasableItem purchasableItem) => failed ()
        });
    }

    /// <summary>
    /// Sends a call back method to check if the transactions were completed or not.
    /// </summary>
    private void onTransactionsRestored(bool result) {
        CustomUnitySingletonPersistent<StoreManager>.Instance.onTransactionsRestored(result);
    }

}
