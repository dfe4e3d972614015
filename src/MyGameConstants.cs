/*
 * Static store of PlayerPrefs key names plus helpers for weapon prices and saved cash.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Invector.CharacterController;
using UnityEngine.UI;

    
  public class MyGameConstants : MonoBehaviour {

	//prefs names for saving
	public static string weaponsPref="Weapons";
	public static string currentLevelPref="SelectedLevelPrefs";
    public static string unlockedLevelPref = "UnlockedLevelsPrefs";
    public static string fxVolume="savedVolume";
	public static string musicVolume="savedMusicVolume";
	public static string healthFactor="HealthmultiplyFactor";
	public static string gernadesQuantity="GernadesGiven";
	public static string cashPref="cashEarned";
	public static int cash = 0;
	public static string defaultCash = "DefaultCash";
    public static string totalWeapons = "TotalWeapons";
    public static string selectedcharacter = "Selectedcharacter";
    public static string selectedWeapon = "SelectedWeapon";
	/// <summary>
	/// Sized once when the class is first used, from the saved weapon count, or 1 if none is saved.
	/// </summary>
	public static int[] weaponcost = new int[PlayerPrefs.GetInt(totalWeapons,1)];
	
    public static string vehicle2unlocked = "vehicle2unlocked";
    public static string vehicle3unlocked = "vehicle3unlocked";
    public static string PlayingFirstTime = "PlayingFirstTime"; 
    
    /// <summary>
    /// Copies only the first weaponcost.Length prices, so cost must hold at least that many.
    /// </summary>
    public static void SetWeaponCost(int[] cost)
    {
        for (int i = 0; i < weaponcost.Length; i++)
        {
            weaponcost[i] = cost[i];
        }
    }

    public static int getWeaponcost(int id)
    {
        if(id<weaponcost.Length)
           return weaponcost[id];

        // Ids past the table, for example id 3 with 3 prices, fall back to 5000.
        return 5000;
    }

    public static int getCash()
	{
		// The first call seeds 100 cash and sets the flag; later calls read the saved amount.
		if(PlayerPrefs.GetInt(defaultCash,0)==1)
		{
			cash=PlayerPrefs.GetInt(cashPref);
			return cash;
		}
		else
		{
            PlayerPrefs.SetInt(defaultCash, 1);
			cash=100;
			PlayerPrefs.SetInt(cashPref, cash);
			return cash;
		}
	}
	
	public static void SetCash(int cashParam)
	{
		PlayerPrefs.SetInt(cashPref, cashParam);
	}

	public static void AddCash(int cashParam)
	{
		// Going through getCash means a first-time add starts from the seeded 100.
		PlayerPrefs.SetInt(cashPref, getCash() + cashParam);
	}
	
	
}
