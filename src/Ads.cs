/*
 * Keeps interstitial and more-apps ads cached through the Chartboost binding while ads are
 * enabled, and lets the rest of the game query and show them through static methods. Update polls
 * every frame. For each ad kind, when no request is pending and nothing is cached, a timer counts
 * up to MAX_TIMER seconds and then sends a cache request. The listener callbacks clear the pending
 * flag and set or clear the loaded flag, so a failure restarts the wait. Show and dismiss
 * callbacks track a displayed interstitial, and isFinishedWithIntersitial consumes that state. All
 * state is static, and OnEnable and OnDisable pair SDK init and event subscriptions with their
 * removal.
 */
using UnityEngine;

public class Ads : MonoBehaviour {
	/// <summary>
	/// Cleared only by removeAds. From then on every query answers as if no ad exists, and Update,
	/// OnEnable and OnApplicationPause stop calling the SDK.
	/// </summary>
	static bool adsEnabled=true;

	static bool isIntersitalLoaded;
	static bool areAppsLoaded;
	
	/// <summary>
	/// Set when a cache request is sent and cleared by either the cache or the fail callback, so
	/// Update never sends a second request of the same kind while one is pending.
	/// </summary>
	static bool isAskingForIntersitial;
	static bool isAskingForMoreApps;
	
	/// <summary>
	/// Wait in seconds before a cache request is sent. At 0.02 s per frame, a request follows about
	/// 250 frames after the last one resolved without a cached ad.
	/// </summary>
	private const float MAX_TIMER = 5f;
	static bool showedIntersitial;
	static bool dismissedIntersitial;
	
	/// <summary>
	/// Accumulated seconds for the interstitial wait (timer) and the more-apps wait (timer2). Each
	/// is reset to zero when its request is sent.
	/// </summary>
	static float timer;
	static float timer2;

	// Whether OnEnable opened the ad session, so OnDisable closes it even after ads are removed.
	bool sessionOpen;

    /// <summary>
    /// Log of load results. Each callback appends a comma-prefixed note, so the text grows by one
    /// note per event.
    /// </summary>
    public static string message = "";

	public static bool haveAds()
	{
		return adsEnabled;
	}

	public static void removeAds()
	{
		adsEnabled =false;
	}
	
	// Update is called once per frame
	void Update () {
		// No request is sent until UnibilScript.started() reports true, even with ads enabled.
		if(adsEnabled && UnibilScript.started())
		{
				
				if(!isAskingForIntersitial && !isIntersitalLoaded)
				{
					timer+= Time.deltaTime;
						
					if(timer >= MAX_TIMER)
					{
						timer=0f;
						Chartboost.CBBinding.cacheInterstitial(Chartboost.CBLocation.Default);
						isAskingForIntersitial=true;
					}
				}
				
				
				if(!isAskingForMoreApps && !areAppsLoaded)
				{
					timer2+= Time.deltaTime;
						
					if(timer2 >= MAX_TIMER)
					{
						timer2=0f;
						Chartboost.CBBinding.cacheMoreApps();
						isAskingForMoreApps=true;
					}
				}
			
			
		}
		
		// The SDK gets the back key first. Update returns if onBackPressed reports true, and the
		// app quits only when it reports false.
		if(adsEnabled && Input.GetKeyUp(KeyCode.Escape))
		{
			if(Chartboost.CBBinding.onBackPressed())
				return;  //Imagina tu.. que atrapamos el button.. pero el Chartboost está dentro xD
			else
				Application.Quit();
		}
	}
	
	void OnEnable()
	{
		if(adsEnabled)
		{
			Chartboost.CBBinding.init("YOUR_CHARTBOOST_APP_ID", "YOUR_CHARTBOOST_APP_SIGNATURE");

			//Inter
			Chartboost.CBManager.didFailToLoadInterstitialEvent += didFailToLoadInterstitialEvent;
			Chartboost.CBManager.didDismissInterstitialEvent += didDismissInterstitialEvent;
			Chartboost.CBManager.didCacheInterstitialEvent += didCacheInterstitialEvent;
			Chartboost.CBManager.didShowInterstitialEvent += didShowInterstitialEvent;
			
			//MoreApps
			Chartboost.CBManager.didFailToLoadMoreAppsEvent += didFailToLoadMoreAppsEvent;
			Chartboost.CBManager.didCacheMoreAppsEvent += didCacheMoreAppsEvent;
			sessionOpen=true;
		}
	}
	
    void OnDisable()
    {
	if(sessionOpen)
	{
		sessionOpen=false;
	//Inter
			Chartboost.CBManager.didFailToLoadInterstitialEvent -= didFailToLoadInterstitialEvent;
			Chartboost.CBManager.didDismissInterstitialEvent -= didDismissInterstitialEvent;
			Chartboost.CBManager.didCacheInterstitialEvent -= didCacheInterstitialEvent;
			Chartboost.CBManager.didShowInterstitialEvent -= didShowInterstitialEvent;
			
			//MoreApps
			Chartboost.CBManager.didFailToLoadMoreAppsEvent -= didFailToLoadMoreAppsEvent;
			Chartboost.CBManager.didCacheMoreAppsEvent -= didCacheMoreAppsEvent;
			Chartboost.CBBinding.destroy();
	}
    }

	void OnApplicationPause( bool paused)
	{
		if(adsEnabled)
			Chartboost.CBBinding.pause(paused);
	}

	/// <summary>
	/// Random.value lies in [0, 1], so with ads enabled about half of the calls return true. A
	/// value of exactly 0.5 counts as true.
	/// </summary>
	public static bool willGameHaveAds()
	{
		if(adsEnabled)
		{
			float rnd=Random.value;

            if (rnd <= 0.5f)
            {
                return true;
            }else
			return false;
			
		}

		return false;
	}

	//MoreApps
	public static bool canShowMoreApps()
	{
		if(adsEnabled)
			return areAppsLoaded;

		return false;
	}
	
	public static void moreApps()
	{
		
		if(adsEnabled)
			Chartboost.CBBinding.showMoreApps();
	}
	//Inter
	public static bool canShowIntersitial()
	{

		if(adsEnabled)
			return isIntersitalLoaded;

		return false;
	}

	public static void showIntersitial()
	{
		if(adsEnabled)
			Chartboost.CBBinding.showInterstitial(Chartboost.CBLocation.Default);

	}

	/// <summary>
	/// Blocks game input while an ad impression is on screen. With ads removed, input is always
	/// allowed.
	/// </summary>
	public static bool canClick()
	{
		if(adsEnabled)
			return !Chartboost.CBBinding.isImpressionVisible();

		return true; //caso sin ads
	}
	
	/// <summary>
	/// Returns true only once both the show and dismiss callbacks have fired and no impression is
	/// visible. That same call clears the three flags and asks the SDK to cache the next
	/// interstitial, so a poller sees true once per shown ad. Before any show it returns false.
	/// </summary>
	public static bool isFinishedWithIntersitial()
	{
		if(adsEnabled)
		{
			if(showedIntersitial)
			{
				if(!Chartboost.CBBinding.isImpressionVisible() && dismissedIntersitial)
				{
					//Next Cache
					Chartboost.CBBinding.cacheInterstitial(Chartboost.CBLocation.Default);
					
					dismissedIntersitial=false;
					isIntersitalLoaded=false;
					showedIntersitial=false;
					return true;
				}
			}
			
			return false;
		}

		return true; //caso ya q no hay ads
	}

    #region CB Listeners

	/// <summary>
	/// Clearing the pending flag lets Update start the retry timer again.
	/// </summary>
	static void didFailToLoadInterstitialEvent(string location, Chartboost.CBManager.CBImpressionError error)
	{
        message += ", failed to load intersitial";
		isIntersitalLoaded=false;
		isAskingForIntersitial=false;
	}
	
	static void didCacheInterstitialEvent(string location)
	{
        message += ", OK load intersitial";
		isIntersitalLoaded=true;
		isAskingForIntersitial=false;
	}
	
	static void didShowInterstitialEvent(string location)
	{
		showedIntersitial=true;
	}
	
	void didDismissInterstitialEvent(string location)
	{
		dismissedIntersitial=true;
	}
	
	static void didFailToLoadMoreAppsEvent( Chartboost.CBManager.CBImpressionError error)
	{
        message += ", failed to load more apps";
		areAppsLoaded=false;
		isAskingForMoreApps=false;
	}
	
	static void didCacheMoreAppsEvent()
	{
        message += ", OK load more apps";
		areAppsLoaded=true;
		isAskingForMoreApps=false;
	}

    #endregion
}
