using System;

/// <summary>
/// Callbacks for one pending purchase, kept by StoreUtil per product id.
/// </summary>
public class CustomPurchaseEvent {
	public Action<PurchasableItem> onPurchaseComplete;
	public Action<PurchasableItem> onPurchaseCancelled;
	public Action<PurchasableItem> onPurchaseFailed;
	public Action<PurchasableItem> onPurchaseRefunded;
}
