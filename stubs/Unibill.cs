// Plain stand-in for Unibill, the billing service: it answers unpaid. Only a test's own call to
// MarkPaid can make a product paid; outcomes arrive on the frame after the request.
using System;
using System.Collections.Generic;

namespace Unibill.Impl
{
	public enum BillingPlatform { GooglePlay, AmazonAppstore, AppleAppStore }
}

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem
{
	public string Id { get; internal set; }
}

public static class Unibiller
{
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<PurchasableItem> onPurchaseRefunded;
	public static event Action<bool> onTransactionsRestored;

	public static Unibill.Impl.BillingPlatform BillingPlatform = Unibill.Impl.BillingPlatform.GooglePlay;

	static List<Predicate<string>> paid = new List<Predicate<string>>();
	static List<string> requests = new List<string>();

	/// <summary>For tests only: the products whose id matches are paid from now on.</summary>
	public static void MarkPaid(Predicate<string> isPaidId) { paid.Add(isPaidId); }

	public static void Initialise()
	{
		if (onBillerReady != null) onBillerReady(UnibillState.SUCCESS);
	}

	public static PurchasableItem GetPurchasableItemById(string id) { return new PurchasableItem { Id = id }; }

	public static int GetPurchaseCount(PurchasableItem item) { return paid.Exists(p => p(item.Id)) ? 1 : 0; }

	public static void initiatePurchase(string id) { requests.Add(id); }

	public static void restoreTransactions()
	{
		if (onTransactionsRestored != null) onTransactionsRestored(true);
	}

	internal static void deliver()
	{
		foreach (string id in requests.ToArray())
		{
			requests.Remove(id);
			PurchasableItem item = GetPurchasableItemById(id);
			// A delivered request completes only when some MarkPaid predicate matches its id and
			// otherwise fails; this stub never raises onPurchaseCancelled or onPurchaseRefunded,
			// which Unibill raises when the store reports a cancel or refund.
			if (GetPurchaseCount(item) > 0) { if (onPurchaseComplete != null) onPurchaseComplete(item); }
			else if (onPurchaseFailed != null) onPurchaseFailed(item);
		}
	}

	internal static void reset()
	{
		onBillerReady = null;
		onPurchaseComplete = onPurchaseCancelled = onPurchaseFailed = onPurchaseRefunded = null;
		onTransactionsRestored = null;
		BillingPlatform = Unibill.Impl.BillingPlatform.GooglePlay;
		paid.Clear();
		requests.Clear();
	}
}
