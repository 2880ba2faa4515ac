/*
 * Holds the player's coins, loaded from the PlayerPrefs key "coins" on Awake (0 when absent). Save
 * writes the coins together with FuelMan's current fuel. Car selection and per-car stats come from
 * the garage page through UIManager.
 */
using UnityEngine;

public class PlayerDataPersistant : Singleton<PlayerDataPersistant>
{
    public int coins;

    /// <summary>
    /// The same value as coins; it writes no PlayerPrefs, the callers keep "coins" themselves.
    /// </summary>
    public int Coins
    {
        get { return coins; }
        set { coins = value; }
    }

    void Awake()
    {
        coins = PlayerPrefs.GetInt("coins");
    }

    public void Save()
    {
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.SetInt("fuel", FuelMan.Instance.Fuel);
    }

    public void SaveCars()
    {
        // Stores the garage's current car ID under "selectedCar".
        PlayerPrefs.SetInt("selectedCar", Singleton<UIManager>.Instance.garagePage.CurrCarID);
    }

    public PlayerData GetPlayerData(int carId)
    {
        return Singleton<UIManager>.Instance.garagePage.GetCarData(carId);
    }

    /// <summary>
    /// One car's stats and price as GetCarData returns them; purchased tells whether the player
    /// owns it.
    /// </summary>
    public class PlayerData
    {
        public int acceleration;
        public int maxSpeed;
        public int resistance;
        public int nitroSpeed;
        public int cost;
        public bool purchased;

        public PlayerData(int acceleration, int maxSpeed, int resistance, int nitroSpeed, int cost, bool purchased)
        {
            this.acceleration = acceleration;
            this.maxSpeed = maxSpeed;
            this.resistance = resistance;
            this.nitroSpeed = nitroSpeed;
            this.cost = cost;
            this.purchased = purchased;
        }
    }
}
