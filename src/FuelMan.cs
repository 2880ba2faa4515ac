using UnityEngine;

public class FuelMan : Singleton<FuelMan>
{
    // The scene's value is the fuel of a new player.
    public int Fuel;

    void Awake()
    {
        Fuel = PlayerPrefs.GetInt("fuel", Fuel);
    }
}
