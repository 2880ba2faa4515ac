/*
 * Singleton that turns the top-level pages on and off through ShowPage and records currPage, so
 * that the back button (wired in Awake) can go from Garage to Map and from BuyBooster to Garage.
 * It also passes race events on: a checkpoint informs DataForUI, GamePlay, the player, MissionMan
 * and the sounds, OnReadyEnded times the start of the race, and DelaySequence delays the final
 * camera event. The player and its PlayerDynamics are looked up by the "Player" tag when needed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{

    public static float changePageDelay = 0.1f;
    public Button backBtn;

    protected GameObject player;
    protected PlayerDynamics playerKinematics;

    //Top-level pages
    public TopBar topBar;
    public MapPage mapPage;
    public UIGaragePage garagePage;
    public InGameUIPage inGamePage;
    public BoosterManager getBoosterPage;
    public PopupsMan popupsMan;
    public UIDailyBonusPage dailyBonusPage;

    /// <summary>
    /// The last page passed to ShowPage; OnClickBackBtn reads it.
    /// </summary>
    private UIPages currPage;

    public static float delayFactor;

    /// <summary>
    /// Each case changes only the pages it names, and the others keep their state; for example,
    /// DailyBonus just turns on dailyBonusPage over whatever is showing.
    /// </summary>
    public void ShowPage(UIPages newPage)
    {
        currPage = newPage;

        switch (currPage)
        {
            case UIPages.Map:
                BackButton = false;
                garagePage.gameObject.SetActive(false);
                inGamePage.gameObject.SetActive(false);
                popupsMan.gameObject.SetActive(false);
                mapPage.gameObject.SetActive(true);
                mapPage.CheckForWorldUnlocked();
                topBar.gameObject.SetActive(true);
                break;
            case UIPages.Garage:
                BackButton = true;
                garagePage.gameObject.SetActive(true);
                inGamePage.gameObject.SetActive(false);
                mapPage.gameObject.SetActive(false);
				getBoosterPage.gameObject.SetActive(false);
                topBar.gameObject.SetActive(true); 
				AllAdsScript.Instance.ShowAllAdsFunc(GoogleMobileAds.Api.AdPosition.Bottom, false, false, true, false, false, false);

				break;
			case UIPages.BuyBooster:
				BackButton = true;
				garagePage.gameObject.SetActive(false);
				getBoosterPage.gameObject.SetActive(true);
				break;
            case UIPages.InGame:
                garagePage.gameObject.SetActive(false);
                topBar.gameObject.SetActive(false);
                mapPage.gameObject.SetActive(false);
				getBoosterPage.gameObject.SetActive(false);
                inGamePage.gameObject.SetActive(true);
				break;
			case UIPages.DailyBonus:
				dailyBonusPage.gameObject.SetActive(true);
				break;
        }
    }

    /// <summary>
    /// Reads activeInHierarchy, so it returns false while a parent is inactive, even right after
    /// being set to true.
    /// </summary>
    public bool BackButton
    {
        get { return backBtn.gameObject.activeInHierarchy; }
        set { backBtn.gameObject.SetActive(value); }
    }

    /// <summary>
    /// Panel 3 is ignored; any other ID opens that popup panel with the top bar shown.
    /// </summary>
    public void OnClickTopBarButton(int panelID)
    {
        if (panelID == 3)
        {
            return;
        }

        ShowPurchaseScreen(panelID);
    }

    public void ShowPurchaseScreen(int panelID = 2, bool showTopBar = true)
    {
        topBar.gameObject.SetActive(showTopBar);
        popupsMan.SetPanelActive(panelID);
    }

    private void OnTimeOutEnded()
    {
        GoToRewardSequence();
    }

    public void GoToRewardSequence()
    {
        // Started by name so that StopCoroutine("DelaySequence") can cancel it, because stopping
        // by string only works for coroutines started by string.
        StartCoroutine("DelaySequence");
    }

    public void StopGoingRewardIfNecessary()
    {
        StopCoroutine("DelaySequence");
    }

    IEnumerator DelaySequence()
    {
        // Calling StopGoingRewardIfNecessary within these 1.2 seconds prevents the final camera
        // event.
        yield return new WaitForSeconds(1.2f);

        Debug.LogWarning("Sequence Delayed");

        Singleton<GamePlay>.Instance.MainCamera.SendMessage("OnFinalCameraEvent");
    }

    private void OnCheckpointEnded()
    {
        GetReferences();

        Singleton<SoundsMan>.Instance.PlayMetersOk();
    }

    public void OnCheckpointEnter()
    {
        GetReferences();

        gameObject.GetComponent<DataForUI>().IncMileStoneDistance();
        Singleton<GamePlay>.Instance.gameObject.SendMessage("OnChangeVehicleSpawnData");

        Singleton<GamePlay>.Instance.SendMessage("OnUpdateGameplayTime", false);

        //Invoking nitro to fill
        playerKinematics.SendMessage("OnCheckpointEnter");

        //Notifying the game mission manager of crossed checkpoint and whether it was crossed with nitro active
        Singleton<MissionMan>.Instance.RegisterMissionEvent(MissionType.ReachCheckpoint);


        // A checkpoint crossed with nitro active counts for CheckPointWithNitro in addition to
        // ReachCheckpoint.
        if (playerKinematics.NitroActive)
        {
            Singleton<MissionMan>.Instance.RegisterMissionEvent(MissionType.CheckPointWithNitro);
        }

        Singleton<SoundsMan>.Instance.PlayCheckpointSound();
        Singleton<SoundsMan>.Instance.StopEndingTimeSound();
    }

    /// <summary>
    /// Unlike GetReferences, which only fills missing references, this always looks up the tagged
    /// Player again, which is needed after the player car is replaced.
    /// </summary>
    public void OnChangePlayerCar()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerKinematics = player.GetComponent<PlayerDynamics>();
    }
    /// <summary>
    /// Setup references, reset position
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;

        GetReferences();

        // Setup button click callbacks
        backBtn.onClick.AddListener(OnClickBackBtn);
    }

    void Start()
    {
        ShowPage(UIPages.Map);
    }

    /// <summary>
    /// The Go sound plays 3 seconds after start and the race begins 0.5 seconds later.
    /// RestoreMaxSpeed is sent without DontRequireReceiver, so the player object needs a receiver
    /// for it.
    /// </summary>
    public IEnumerator OnReadyEnded()
    {
        yield return new WaitForSeconds(3);


        GetReferences();
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Go);

        yield return new WaitForSeconds(0.5f);
        GetReferences();

        if (!Singleton<SoundsMan>.Instance.IsInGameMusicPlaying())
            Singleton<SoundsMan>.Instance.PlayInGameMusic();

        player.SendMessage("RaceStarted", SendMessageOptions.DontRequireReceiver);
        Singleton<GamePlay>.Instance.SendMessage("RaceStarted", SendMessageOptions.DontRequireReceiver);

        player.SendMessage("RestoreMaxSpeed");
    }

    /// <summary>
    /// Looks up only references that are missing, or destroyed, which Unity treats as null. An
    /// object tagged Player must exist whenever playerKinematics has to be found.
    /// </summary>
    void GetReferences()
    {
        if (player == null)
        {
            player = GameObject.FindGameObjectWithTag("Player");
        }

        if (playerKinematics == null)
        {
            playerKinematics = player.GetComponent<PlayerDynamics>();
        }
    }

    public void OnClickRestart()
    {
        RestartFromGame();
    }

    public void QuitFromGame()
    {
        Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Offgame);
        StopGoingRewardIfNecessary();
        ShowPage(UIPages.Map);

        Singleton<GamePlay>.Instance.ResetEnvironment();
    }

    public void RestartFromGame()
    {

        // With no fuel left this quits to the map; otherwise it only cancels a pending reward
        // sequence and plays a click.
        if (FuelMan.Instance.Fuel <= 0)
        {
            StopGoingRewardIfNecessary();
            QuitFromGame();
            return;
        }
		else
		{
			Singleton<UIManager>.Instance.StopGoingRewardIfNecessary();
			Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);
		}
    }

    public void OnClickBackBtn()
    {

		// Only Garage and BuyBooster have a back target; on other pages the button does nothing.
		switch (currPage)
        {
            case UIPages.Garage:
                ShowPage(UIPages.Map);
                break;

            case UIPages.BuyBooster:
                ShowPage(UIPages.Garage);
                break;
        }
    }
}
