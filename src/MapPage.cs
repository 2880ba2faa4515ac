using UnityEngine;

public class MapPage : MonoBehaviour
{
    public UIWorldItem[] worlds;

    /// <summary>
    /// World 0 is always open; world 1 opens with "World02", world 2 with "World03", as car 1 does
    /// with "Car02".
    /// </summary>
    public void CheckForWorldUnlocked()
    {
        foreach (UIWorldItem world in worlds)
        {
            world.lockImg.SetActive(world.worldId != 0 && PlayerPrefs.GetInt("World0" + (world.worldId + 1)) != 1);
        }
    }
}
