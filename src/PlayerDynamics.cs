using UnityEngine;

public class PlayerDynamics : MonoBehaviour
{
    // Car ID + 1, as UIGaragePage.GetCarData takes it.
    public int carId;
    public bool NitroActive;
    public float nitro;
    public float topSpeed;
    // 0 holds the car at the line until the race starts.
    public float maxSpeed;

    void OnCheckpointEnter()
    {
        nitro = 1;
    }

    void RestoreMaxSpeed()
    {
        maxSpeed = topSpeed;
    }
}
