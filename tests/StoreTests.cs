/*
 * Exercises buying through StoreManager and StoreUtil against the Unibiller stub. Each test boots
 * the game, or builds a StoreUtil directly, then starts purchases and advances simulated time with
 * run so the callbacks fire. It then checks saved progress, UI state and queued analytics hits.
 * Products not marked through Unibiller.MarkPaid before boot fail, and restart reloads to show
 * which flags persist.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class StoreTests : GameTest {

	/// <summary>
	/// Counts queued hits whose text contains the fragment, so an expected count of 1 also proves
	/// the hit was sent exactly once.
	/// </summary>
	int hits(string fragment) { return queuedHits().Count(h => h.Contains(fragment)); }

	[Fact]
	public void unpaidPurchasesFailAndUnlockNothing() {
		boot();
		int failed = 0, completed = 0;
		StoreManager.Instance.BuyCar(1, () => completed++, () => failed++);
		StoreManager.Instance.BuySkipLevel(0, 0, () => completed++, () => failed++);
		StoreManager.Instance.BuyRemoveAds(() => completed++, () => failed++);
		// Purchase callbacks arrive only after simulated time advances, so the counters are read
		// after run.
		run(0.1f);
		Assert.Equal(3, failed);
		Assert.Equal(0, completed);
		// Car index 1 is reported as Car2 in the event action.
		Assert.Equal(1, hits("ec=PurchaseHitCar&ea=Car2"));
		Assert.Equal(1, hits("ec=PurchaseHitSkipLevel"));
		Assert.Equal(1, hits("ec=PurchaseHitRemoveAds"));
		int popups = 0;
		// Each clickCancel removes one failure popup, so the loop counts popups until none remain:
		// three unpaid buys leave three.
		for (PurchaseFailed popup; (popup = (PurchaseFailed)UnityEngine.Object.FindObjectOfType(typeof(PurchaseFailed))) != null; popups++) popup.clickCancel();
		Assert.Equal(3, popups);
		// Only the starting car stays owned, and ads stay allowed.
		Assert.Equal(new[] { true }, progress.boughtCars);
		Assert.True(progress.allowAds);
		Assert.Equal(PersistentObjectData.USER_FREE, progress.analyticsUserType);
		Assert.Equal(0, hits("t=transaction"));
	}

	[Fact]
	public void paidCarIsBoughtAndEquippedWithItsTransaction() {
		// Only product ids ending in .car2 count as paid here.
		Unibiller.MarkPaid(id => id.EndsWith(".car2"));
		bootInto("Garage");
		Garage garage = Scenes.get<Garage>("Garage");
		// Moves to the next car, then waits for the slide to finish before buying.
		garage.clickRight();
		run(0.6f);
		garage.clickBuy();
		run(0.1f);
		// A completed buy both unlocks car index 1 and equips it, hiding Buy and enabling Select.
		Assert.Equal(new[] { true, true }, progress.boughtCars);
		Assert.Equal(1, DataManager.Instance.currentCar);
		Assert.False(Scenes.get("Buy").activeSelf);
		Assert.True(Scenes.get<UIButton>("Select").isEnabled);
		Assert.Equal("Garage_Select_Button_On", Scenes.get<UISprite>("Select").spriteName);
		Assert.Null(UnityEngine.Object.FindObjectOfType(typeof(PurchaseFailed)));
		Assert.Equal(1, hits("t=transaction"));
		// Transaction and item hits each carry the checked price fields and currency, and each
		// appears once.
		Assert.Equal(1, hits("&tr=0.99&ts=0&tt=0.29&cu=EUR"));
		Assert.Equal(1, hits("t=item"));
		Assert.Equal(1, hits("&in=Pack2&ip=0.99&iq=1&ic=BuyNewCar2&iv=PurchaseCar&cu=EUR"));
	}

	[Fact]
	public void paidSkipLevelAndRemoveAdsMakeThePlayerPaidOnce() {
		Unibiller.MarkPaid(id => id.EndsWith(".skipLevel") || id.EndsWith(".removeAds"));
		bootInto("Map_1_1");
		// Skipping marks level 0 of world 0 with 1, then the move to the next map needs about 3.5
		// simulated seconds.
		LevelUIManager.Instance.skipLevelClick();
		run(0.1f);
		Assert.Equal(1, progress.activeLevels[0][0]);
		run(3.5f);
		Assert.Equal("Map_1_2", Application.loadedLevelName);
		Assert.Equal(PersistentObjectData.USER_PAID, progress.analyticsUserType);
		LevelUIManager.Instance.skipAdsClick();
		run(0.1f);
		Assert.False(progress.allowAds);
		// Two paid purchases send the user type event once, but each still sends its own
		// transaction hit.
		Assert.Equal(1, hits("ec=UserType&ea=UserPaid"));
		Assert.Equal(2, hits("t=transaction"));
		// After the reload allowAds is still false, so the flag is persisted.
		restart();
		Assert.False(progress.allowAds);
	}

	[Fact]
	public void storeUtilDropsEarlyAndRepeatedRequestsAndCallsNothingOnCancel() {
		StoreUtil store = new StoreUtil();
		int failed = 0, completed = 0;
		// A request made before initialize is dropped, so no failure callback fires.
		store.initiatePurchaseAction("early", () => completed++, () => failed++);
		store.initialize();
		run(0.1f);
		Assert.Equal(0, failed);

		store.initiatePurchaseAction("item", () => completed++, () => failed++);
		// A second identical request while the first is pending is dropped, so only one failure
		// arrives.
		store.initiatePurchaseAction("item", () => completed++, () => failed++);
		run(0.1f);
		Assert.Equal(1, failed);

		store.initiatePurchaseAction("cancelled", () => completed++, () => failed++);
		// Calls the private static cancel handler by reflection to act as a user cancel, which
		// fires neither callback.
		Action<PurchasableItem> cancel = (Action<PurchasableItem>)typeof(Unibiller).GetField("onPurchaseCancelled", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		cancel(Unibiller.GetPurchasableItemById("cancelled"));
		run(0.1f);
		Assert.Equal(1, failed);
		Assert.Equal(0, completed);
	}

	[Fact]
	public void restoreUnlocksTheOwnedCarsAndTheAdsFlag() {
		Unibiller.MarkPaid(id => id.EndsWith(".car3") || id.EndsWith(".removeAds"));
		boot();
		// With false, restore changes nothing; with true, cars and the ads flag are rebuilt from
		// the paid products.
		StoreManager.Instance.onTransactionsRestored(false);
		Assert.Equal(new[] { true }, progress.boughtCars);
		Assert.True(progress.allowAds);
		StoreManager.Instance.onTransactionsRestored(true);
		// car3 maps to index 2, so the array grows to three entries with index 1 left false.
		Assert.Equal(new[] { true, false, true }, progress.boughtCars);
		Assert.False(progress.allowAds);
		restart();
		Assert.False(progress.allowAds);
	}
}
