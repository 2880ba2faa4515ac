/*
 * Holds a race's state and countdown clock. FixedUpdate counts gameplayTime down only while
 * Racing; at zero it ends the race and sends OnTimeOutEnded to UIManager. Loading a level shows
 * only the current world's environment. Swapping cars destroys the player and instantiates the new
 * one before UIManager is told.
 */
using UnityEngine;

public class GamePlay : Singleton<GamePlay>
{
    public enum GameplayStates
    {
        Offgame, Start, ReadyToRace, Racing, Paused
    }

    public GameplayStates state;
    public Camera MainCamera;
    // By world ID.
    public GameObject[] environments;
    public GameObject player;
    public float startTime;
    public float checkpointTime;
    public float gameplayTime;
    public int spawnLevel;

    public void ChangeState(GameplayStates newState)
    {
        state = newState;
    }

    public void ResetRunParameter()
    {
        gameplayTime = startTime;
        spawnLevel = 0;
    }

    public void LoadNewLevel(bool reload)
    {
        for (int i = 0; i < environments.Length; i++)
        {
            environments[i].SetActive(i == UIWorldItem.Instance.worldId);
        }
    }

    public void CreatePlayerCarByRef(GameObject car)
    {
        Destroy(player);
        player = Instantiate(car);
        Singleton<UIManager>.Instance.OnChangePlayerCar();
    }

    public void StartReadyGoSequence()
    {
        StartCoroutine(Singleton<UIManager>.Instance.OnReadyEnded());
    }

    public void ResetEnvironment()
    {
        foreach (GameObject environment in environments)
        {
            environment.SetActive(false);
        }

        player.SetActive(false);
    }

    void ReactivatePlayer()
    {
        player.SetActive(true);
    }

    void OnChangeVehicleSpawnData()
    {
        spawnLevel++;
    }

    void OnUpdateGameplayTime(bool reset)
    {
        // Reset gives startTime (60 s in the example scene); otherwise a checkpoint adds
        // checkpointTime, e.g. 12 s left becomes 32 s.
        gameplayTime = reset ? startTime : gameplayTime + checkpointTime;
    }

    void FixedUpdate()
    {
        if (state != GameplayStates.Racing)
        {
            return;
        }

        gameplayTime -= Time.fixedDeltaTime;

        if (gameplayTime <= 0)
        {
            // Clamped so the clock never shows a negative time; the state changes before the
            // message, so the countdown stops from the next step.
            gameplayTime = 0;
            ChangeState(GameplayStates.Offgame);
            Singleton<UIManager>.Instance.SendMessage("OnTimeOutEnded");
        }
    }
}
