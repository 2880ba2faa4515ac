/*
 * Holds a milestone distance that each IncMileStoneDistance call raises by mileStoneStep.
 */
using UnityEngine;

public class DataForUI : MonoBehaviour
{
    public float mileStoneDistance;
    public float mileStoneStep;

    public void IncMileStoneDistance()
    {
        mileStoneDistance += mileStoneStep;
    }
}
