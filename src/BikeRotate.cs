using UnityEngine;

/// <summary>
/// Switches the tuk-tuk shown on the selection panel between vehicles 0, 1 and 2. Only the current
/// one is shown, and the menu then shows buy or select for it.
/// </summary>
public class BikeRotate : MonoBehaviour
{
    public static BikeRotate instance;
    public int currentBike;
    public GameObject[] bikes;
    public GameObject[] Cost_text;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // A vehicle bought before keeps its cost label hidden when the menu opens again.
        if (PlayerPrefs.GetInt(MyGameConstants.vehicle2unlocked, 0) == 1)
        {
            Cost_text[0].SetActive(false);
        }
        if (PlayerPrefs.GetInt(MyGameConstants.vehicle3unlocked, 0) == 1)
        {
            Cost_text[1].SetActive(false);
        }
    }

    public void next_bike()
    {
        if (currentBike < bikes.Length - 1)
        {
            currentBike++;
            showCurrentBike();
        }
    }

    public void previous_bike()
    {
        if (currentBike > 0)
        {
            currentBike--;
            showCurrentBike();
        }
    }

    void showCurrentBike()
    {
        for (int i = 0; i < bikes.Length; i++)
        {
            bikes[i].SetActive(i == currentBike);
        }
        Menus_Script_Handler.msh.show_buy_btn();
    }
}
