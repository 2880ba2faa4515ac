/*
 * Counts mission events per type; the enum's value indexes eventCounts, so both must grow
 * together.
 */
using UnityEngine;

public enum MissionType
{
    ReachCheckpoint, CheckPointWithNitro
}

public class MissionMan : Singleton<MissionMan>
{
    // By MissionType.
    public int[] eventCounts = new int[2];

    public void RegisterMissionEvent(MissionType type)
    {
        eventCounts[(int)type]++;
    }
}
