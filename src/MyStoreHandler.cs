/*
 * Keeps the player's coin balance in PlayerPrefs under "totalCoins_Earned" and adds to it or
 * spends it for level rewards, car unlocks, rewarded videos and in-app purchases. One persistent
 * instance is reached through myStoreInstance, so other scripts can call it from any scene. Every
 * coin change goes through setTotalCoins, which writes the prefs key, and getTotalCoins reads that
 * key back rather than the cached field. Purchases start at buyInApp or handlerIAPItem and pass to
 * PELDERIXInAppPurchases with this handler as receiver. Results come back through
 * PurchaseSuccessful or PurchaseFailed, which match the id against fixed slots 0 to 6 of
 * pelderixInApp.SKUS.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyStoreHandler : MonoBehaviour, IGSSInAppPurchases
{
	/// <summary>
	/// Holds the last value written by setTotalCoins; reads never use it, so PlayerPrefs stays the
	/// source of the balance.
	/// </summary>
	private int totalCoins;
	[Header("######### Rewards per Level #########")]
	public int[] totalRewardsPerLevel;
	[Header("######### Cost of Product #########")]
	public int[] costOfProduct;
    [Header("######### Video Ads Rewards and Coins Packs #########")]
    [SerializeField]
    private bool inMyStoreRewardedAds= false;

    public int videoReward;
    /// <summary>
    /// Coin amounts granted by SKU slots 2, 3 and 4 in PurchaseSuccessful, in that order.
    /// </summary>
    public int firstPack;
    public int secondPack;
    public int thirdPack;

    [Header("######### Store Related Buttons #########")]
    public GameObject RemoveAdsButton;
    public GameObject unlockAllButton;

    /// <summary>
    /// Closed by PurchaseFailed after any failed or canceled purchase.
    /// </summary>
    public GameObject inAppSheet;

	[Header("######### PELDERIX-INAPPS Script Reference #########")]
	public PELDERIXInAppPurchases pelderixInApp;

    /// <summary>
    /// Set by the first instance to run Awake, so every static caller reaches that one object.
    /// </summary>
    public static MyStoreHandler myStoreInstance;
	/// <summary>
	/// Starting balance, written once by SetDefaultCash.
	/// </summary>
	public int GivenCoins;

	#region MonoBehaviour Methods
	void Awake()
	{
		if (myStoreInstance == null)
		{
			myStoreInstance = this;
		}
		else if (myStoreInstance != this)
		{
			// A second copy removes its whole GameObject, so only the first instance handles coins
			// and purchase callbacks.
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}

    private void OnEnable()
    {
        // Subscribed on enable and removed on disable, so a disabled or destroyed store gets no
        // reward events and the static event holds no reference to it.
        ConsoliAds.onRewardedVideoAdShownEvent += rewardedAdCompleted;
    }
    private void OnDisable()
    {
        ConsoliAds.onRewardedVideoAdShownEvent -= rewardedAdCompleted;
    }
    void Start()
	{
        // An unset RemoveAds key reads as 0, so the button shows until something stores 1.
        if (PlayerPrefs.GetInt("RemoveAds") == 1)
        {
            RemoveAdsButton.SetActive(false);
        }
        else
        {
            RemoveAdsButton.SetActive(true);
        }
    }

	#endregion

	#region "Public Methods"

	/// <summary>
	/// Sets first time cash, so user gets a default cash.
	/// </summary>
	public void SetDefaultCash()
	{
		//Check weather to add first time cash or not
		if (PlayerPrefs.GetInt(MyGameConstants.PlayingFirstTime, 0) == 0)
		{
			// The flag is written before the coins, which makes the grant one-time: a second call
			// sees 1 and leaves the balance alone. setTotalCoins replaces rather than adds, so any
			// earlier balance becomes GivenCoins.
			PlayerPrefs.SetInt(MyGameConstants.PlayingFirstTime, 1);
			setTotalCoins(GivenCoins);
		}
	}

	public int getTotalCoins()
	{
		// A missing key reads as 0, so a player who never earned coins has a balance of 0.
		return PlayerPrefs.GetInt("totalCoins_Earned");
	}

	public void setTotalCoins(int coins)
    {
         totalCoins = coins;
         // Overwrites the stored balance. Callers that add or subtract read getTotalCoins first
         // and pass the result.
         PlayerPrefs.SetInt("totalCoins_Earned", totalCoins);
	}

    public int assignCoinsPerLevel(int levelNumber)
    {
        // Example: levelNumber 3 returns totalRewardsPerLevel[3]; an index past the array's end
        // throws IndexOutOfRangeException.
        return totalRewardsPerLevel[levelNumber];
    }

    private bool returnCheckTotalCoinsForProduct(int productNumber)
	{
		// An equal balance is enough: 100 coins against a cost of 100 returns true.
		if (getTotalCoins() >= costOfProduct[productNumber])
		{
			return true;
		}
		return false;
	}

	// Checks whether the total coins cover the cost of the product
	public bool CanBuy(int productNumber)
	{
		return returnCheckTotalCoinsForProduct(productNumber);
	}

	// It must needs a cost of product and need to subtract from total coins
	public void BuyItem(int id)
	{
		// Only ids 1 and 2 do anything; any other id changes neither prefs nor coins. The balance
		// is not checked here, so CanBuy is where affordability is tested. Example: with 500 coins
		// and costOfProduct[1] at 300, BuyItem(1) leaves 200.
		if (id == 1)
		{
			PlayerPrefs.SetInt(MyGameConstants.vehicle2unlocked, 1);
			setTotalCoins(getTotalCoins() - returnCostOfProduct(id));
		}
		else if (id == 2)
		{
			PlayerPrefs.SetInt(MyGameConstants.vehicle3unlocked, 1);
			setTotalCoins(getTotalCoins() - returnCostOfProduct(id));
		}
	}

	public int returnCostOfProduct(int productNumber)
	{
		return costOfProduct[productNumber];
	}

    public void showRewardedAd()
    {
        // Coins are not added here; they come through rewardedAdCompleted when ConsoliAds raises
        // its shown event.
        ConsoliPELDERIXUtills.showRewardedVideo();
    }

	private void rewardedAdCompleted()
    { 
        if(inMyStoreRewardedAds)
        {
            ConsoliPELDERIXUtills.logScreen("Rewarded video ad completed now giving reward of: " + videoReward + " Coins");
            // Updates through myStoreInstance, the instance kept by Awake.
            myStoreInstance.setTotalCoins(myStoreInstance.getTotalCoins() + videoReward);
        }

    }

	#region IAP
	//BUY FROM THE MY STORE GUI
	/// <summary>
	/// this methods is getting called from unity's Onclick method, this methods calls a onclick method in PELDERIXInAppPurchases script that needs a position
	/// </summary>
	/// <param name="index"></param>
	public void buyInApp(int index)
	{
        // index is a slot in pelderixInApp.SKUS, and the same slots decide the reward in
        // PurchaseSuccessful; for example, buyInApp(2) buys the firstPack coins.
        handlerIAPItem(pelderixInApp.SKUS[index].ID);
	}


	/// <summary>
	/// Handlers the IAP item. Call from various parts of game to buy perticular inapp product.
	/// </summary>
	/// <param name="id"></param>
	public void handlerIAPItem(string id)
	{
		//IAP CALLS
		//NOW TRY TO PURCHASE THE ITEM
		PELDERIXInAppPurchases.PurchaseItem(id, this);
	}

	//CALLBACK FOR THE SUCCESSFULL PURCHASE
	/// <summary>
	/// This methogd is being called from the PELDERIXInAppPurchases script when an inapp purchse completes
	/// </summary>
	/// <param name="Id"></param>
	public void PurchaseSuccessful(string Id)
	{
		// Each check is a separate if, so every slot whose ID equals Id is granted, and an id
		// matching no slot does nothing. Slot 0 removes ads.
		if (Id.Equals(pelderixInApp.SKUS[0].ID))
		{
			ConsoliPELDERIXUtills.logScreen("In Apps Purchased Successfully: Remove Ads");
            ConsoliPELDERIXUtills.removeAds();
            RemoveAdsButton.SetActive(false);
        }



		if (Id.Equals(pelderixInApp.SKUS[1].ID))
		{
			ConsoliPELDERIXUtills.logScreen("In Apps Purchased Successfully: Unlock All Levels");
            // Stores 10 under unlockLevel and then asks Menus_Script_Handler.msh to refresh, so
            // that handler must exist when this callback runs.
            PlayerPrefs.SetInt("unlockLevel", 10);
            Menus_Script_Handler.msh.levelCheck();
        }
        
        if (Id.Equals(pelderixInApp.SKUS[2].ID))
        {
            ConsoliPELDERIXUtills.logScreen("In Apps Purchased Successfully Pack of " + firstPack + " Coins");
            // Example: with a balance of 50 and firstPack set to 500, the new balance is 550.
            myStoreInstance.setTotalCoins(myStoreInstance.getTotalCoins() + firstPack);
        }

        if (Id.Equals(pelderixInApp.SKUS[3].ID))
        {
            ConsoliPELDERIXUtills.logScreen("In Apps Purchased Successfully Pack of  " + secondPack + " Coins");
            myStoreInstance.setTotalCoins(myStoreInstance.getTotalCoins() + secondPack);
        }

        if (Id.Equals(pelderixInApp.SKUS[4].ID))
        {
            ConsoliPELDERIXUtills.logScreen("In Apps Purchased Successfully Pack of  " + thirdPack + " Coins");
            myStoreInstance.setTotalCoins(myStoreInstance.getTotalCoins() + thirdPack);
        }

        if (Id.Equals(pelderixInApp.SKUS[5].ID))
        {
            ConsoliPELDERIXUtills.logScreen("In Apps Purchased Successfully: Unlock All Cars");
            // Sets Car0 through Car4 to 1, the same keys VehicleSelection_Handler reads to decide
            // whether a car is locked.
            for (int i = 0; i < 5; i++)
            {
                PlayerPrefs.SetInt("Car" + i, 1);
            }
        }

        if (Id.Equals(pelderixInApp.SKUS[6].ID))
        {
            ConsoliPELDERIXUtills.logScreen("In Apps Purchased Successfully: Unlock Everything");
            // Combines the effects of slots 0 and 1 and also hides unlockAllButton; it does not
            // set the Car keys.
            PlayerPrefs.SetInt("unlockLevel", 10);
            Menus_Script_Handler.msh.levelCheck();
            ConsoliPELDERIXUtills.removeAds();
            RemoveAdsButton.SetActive(false);
            unlockAllButton.SetActive(false);
        }
    }



	/// <summary>
	/// Call from various parts of game to Restore Purchases.
	/// </summary>
	public void RestoreButtonClick()
	{
		// Passes this handler as receiver, the same way PurchaseItem does.
		PELDERIXInAppPurchases.restorePurchases(this);
	}
	public void PurchaseFailed(string Id)
	{
		if (pelderixInApp.SKUS[0].ID.Equals(Id))
		{
			Debug.Log("######################## Remove Ads InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[1].ID.Equals(Id))
        {
             Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[2].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[3].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[4].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[5].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }
        if (pelderixInApp.SKUS[6].ID.Equals(Id))
        {
            Debug.Log("######################## Unlock All(Levels) InApp Canceled ###########################");
        }

        // Runs for every failure, whatever the id, so the sheet closes even for an id that matches
        // no slot.
        inAppSheet.SetActive(false);
    }

	#endregion




	#endregion
}
