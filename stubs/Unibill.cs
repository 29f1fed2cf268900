/*
 * Stand-in for the Unibill billing service, which can't be had here. It is not the service and it
 * answers unpaid: billing starts, nothing is ever bought (a purchase fails), and a restore
 * succeeds with nothing found. No setting, key or start makes it paid.
 */
using System;

public enum UnibillState { SUCCESS, SUCCESS_WITH_ERRORS, CRITICAL_ERROR }

public class PurchasableItem {
	public readonly string Id;

	public PurchasableItem(string id) { Id = id; }
}

public static class Unibiller {
	public static event Action<UnibillState> onBillerReady;
	public static event Action<PurchasableItem> onPurchaseComplete;
	public static event Action<PurchasableItem> onPurchaseCancelled;
	public static event Action<PurchasableItem> onPurchaseFailed;
	public static event Action<bool> onTransactionsRestored;

	public static void Initialise() { onBillerReady?.Invoke(UnibillState.SUCCESS); }

	public static int GetPurchaseCount(string id) { return 0; }

	public static void initiatePurchase(string id) { onPurchaseFailed?.Invoke(new PurchasableItem(id)); }

	public static void restoreTransactions() { onTransactionsRestored?.Invoke(true); }
}
