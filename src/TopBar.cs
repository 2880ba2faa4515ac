/*
 * Shows the current coins and fuel as plain numbers whenever UpdateData is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBar : Singleton<TopBar>
{
    public Text coinsText;
    public Text fuelText;

    public void UpdateData()
    {
        coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
        fuelText.text = FuelMan.Instance.Fuel.ToString();
    }
}
