/*
 * Hooks the billing callbacks for the single remove-ads product and initialises billing. The
 * static started and ready flags tell the menu whether to show its buy button. A completed
 * purchase, or a restore that finds the product, turns ads off. Callbacks release the menu's buy
 * lock and close the dialog.
 */
using UnityEngine;

public class UnibilScript : MonoBehaviour {
	private static bool isUnibillReady = false;
	private static bool hasStarted = false;
	
	// Use this for initialization
	public void Start () {
		Unibiller.onBillerReady += onInitialised;
        Unibiller.onPurchaseComplete += purchaseComplete;
        Unibiller.onPurchaseCancelled += purchaseCancelled;
        Unibiller.onPurchaseFailed += purchaseFailed;
		Unibiller.onTransactionsRestored += transactionsRestored;
        Unibiller.Initialise();
	}
	/// <summary>
	/// hasStarted is set whatever the result. On a launch with no ALREADY_OPENED key, transactions
	/// are restored instead of the count being read. transactionsRestored then sets the key, so
	/// later launches read the purchase count directly. If billing fails to start, ads are removed.
	/// </summary>
	void onInitialised(UnibillState result) {
        hasStarted = true;
        if(result == UnibillState.SUCCESS || result == UnibillState.SUCCESS_WITH_ERRORS) {
			if(PlayerPrefs.HasKey("ALREADY_OPENED")){
            	isUnibillReady = true;
				if(Unibiller.GetPurchaseCount("com.Dalvofen.MiguelinhoNoAds") == 1) {
					Ads.removeAds();
				}
			}else{
				isUnibillReady = true;
				Unibiller.restoreTransactions();
			}
        }else{
          isUnibillReady = false;
          Ads.removeAds();
        }

    }
	public static bool started() {
		return hasStarted;
	}
	public static bool ready() {
		return isUnibillReady;
	}
	
	
	public static void buy() {
        Unibiller.initiatePurchase("com.Dalvofen.MiguelinhoNoAds");
    }
	
	public static void restore() {
		Unibiller.restoreTransactions ();
	}
	
	public static void purchaseComplete(PurchasableItem i) {
		Ads.removeAds();
		MainMenu.finishedBuying();
		BuyAlert.finishAlert();
	}
	
	public static void purchaseCancelled(PurchasableItem i) {
		// A cancel leaves the dialog open and only unblocks the main menu.
		MainMenu.finishedBuying();
	}
	
	public static void purchaseFailed(PurchasableItem i) {
		BuyAlert.finishAlert();
		MainMenu.finishedBuying();
	}
	
	public static void transactionsRestored(bool obj) {
		// Ads are removed only when the restore reports success and the product count is exactly
		// 1.
		if(obj && Unibiller.GetPurchaseCount("com.Dalvofen.MiguelinhoNoAds") == 1) {
			Ads.removeAds();
		}
		MainMenu.finishedBuying();
		BuyAlert.finishAlert();
		// The key is written even after a failed restore, so the first-launch restore is attempted
		// only once.
		PlayerPrefs.SetInt("ALREADY_OPENED", 1);
	}
}
