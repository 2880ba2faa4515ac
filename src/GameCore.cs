/*
 * Traffic settings per world, and a core singleton whose CurrentWorldInfo indexes worlds by the
 * current UIWorldItem's worldId.
 */
using UnityEngine;

public enum TrafficDirection
{
    CarSelRight, CarSelLeft, AskUser
}

[System.Serializable]
public class WorldInfo
{
    public TrafficDirection trafficDirection;
}

public class GameCore : Singleton<GameCore>
{
    // By world ID.
    public WorldInfo[] worlds;
    public GameObject selectedCar;
    public TrafficDirection AskUserDir;

    public WorldInfo CurrentWorldInfo
    {
        get { return worlds[UIWorldItem.Instance.worldId]; }
    }
}
