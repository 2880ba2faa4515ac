using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine stand-in is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the scene with the given PlayerPrefs, acts as the player or the engine would,
/// and checks what the game shows or keeps.
/// </summary>
public class GameTests
{
    static UIManager UI
    {
        get { return Singleton<UIManager>.Instance; }
    }

    static UIGaragePage Garage
    {
        get { return UI.garagePage; }
    }

    static GamePlay Play
    {
        get { return Singleton<GamePlay>.Instance; }
    }

    /// <summary>
    /// Reads the state name of the FiniteStateMachine on the camera tagged MainCamera.
    /// </summary>
    static string CameraState
    {
        get { return Camera.main.GetComponent<FiniteStateMachine>().state; }
    }

    static void Load(params (string key, int value)[] prefs)
    {
        // Clearing first keeps keys set by an earlier test from leaking in, so any key not given
        // falls back to the game's own default.
        PlayerPrefs.DeleteAll();
        foreach ((string key, int value) in prefs)
        {
            PlayerPrefs.SetInt(key, value);
        }
        Scene.Load();
    }

    static void Wait(float seconds)
    {
        // The frame count is rounded, not truncated, so a quotient just under a whole number does
        // not lose a frame. For example, Wait(2.5f) runs 125 frames and Wait(0.02f) runs one.
        for (int i = 0; i < System.Math.Round(seconds / 0.02f); i++)
        {
            PlayerLoop.Step(0.02f);
        }
    }

    static void OpenWorld(int worldId)
    {
        UI.mapPage.worlds[worldId].OnClickWorld();
        // PlayerLoop only calls Awake, OnEnable and Start during a Step, so one frame runs before
        // anything newly shown is checked.
        Wait(0.02f);
    }

    static void Click(Button button)
    {
        // A player can only press a visible button, so the click fails the test when the button is
        // inactive.
        Assert.True(button.gameObject.activeInHierarchy);
        button.onClick.Invoke();
        Wait(0.02f);
    }

    static void StartRace()
    {
        OpenWorld(0);
        Click(Garage.playBtn);
    }

    static bool Shown(string name)
    {
        // True if any object with this name is active in the hierarchy, so one active object among
        // duplicates is enough.
        return PlayerLoop.objects.Any(g => g.name == name && g.activeInHierarchy);
    }

    static float Fill(string bar)
    {
        // First throws InvalidOperationException when no object has this name.
        return PlayerLoop.objects.First(g => g.name == bar).GetComponent<Image>().fillAmount;
    }

    [Fact]
    public void GameStartsOnTheMapWithLaterWorldsLocked()
    {
        Load();
        Assert.True(Shown("MapPage") && Shown("TopBar"));
        Assert.False(Shown("BackBtn"));
        // Lock flags are in world order, so only the first world is open by default.
        Assert.Equal(new[] { false, true, true }, UI.mapPage.worlds.Select(w => w.lockImg.activeSelf));

        Load(("World03", 1));
        // World03 opens the third world while the second stays locked, so each world follows its
        // own flag rather than a sequence.
        Assert.Equal(new[] { false, true, false }, UI.mapPage.worlds.Select(w => w.lockImg.activeSelf));
    }

    [Fact]
    public void WorldOpensGarageWithItsBackground()
    {
        Load(("World02", 1));
        OpenWorld(1);
        Assert.True(Shown("GaragePage") && Shown("Snow") && Shown("BackBtn"));
        Assert.False(Shown("MapPage") || Shown("Forest") || Shown("AskUserPanel"));
        Assert.Equal("SnowBG", Garage.BG.sprite.name);
        // The camera's state machine is off while the garage is open and is turned back on by the
        // back button.
        Assert.False(Camera.main.GetComponent<FiniteStateMachine>().enabled);

        UI.OnClickBackBtn();
        Assert.True(Camera.main.GetComponent<FiniteStateMachine>().enabled);
        OpenWorld(0);
        Assert.True(Shown("AskUserPanel") && Shown("Forest"));
        Assert.Equal("ForestBG", Garage.BG.sprite.name);

        // Without World03 the third world is locked, so clicking it leaves the map in place.
        Load();
        OpenWorld(2);
        Assert.True(Shown("MapPage"));
        Assert.False(Shown("GaragePage"));
    }

    [Fact]
    public void BackLeavesGarageAndBoosterOnly()
    {
        Load();
        OpenWorld(0);
        Click(UI.backBtn);
        Assert.True(Shown("MapPage"));

        OpenWorld(0);
        UI.ShowPage(UIPages.BuyBooster);
        // Back from the booster page returns to the garage instead of the map.
        Click(UI.backBtn);
        Assert.True(Shown("GaragePage"));
        Assert.False(Shown("BoosterPage"));

        Click(Garage.playBtn);
        // During a race the back handler changes nothing.
        UI.OnClickBackBtn();
        Assert.True(Shown("InGamePage"));
        Assert.False(Shown("MapPage") || Shown("GaragePage"));
    }

    [Fact]
    public void TopBarButtonsOpenTheirPopupPanel()
    {
        Load();
        // Index 3 opens no popup, while indices 1 and 2 each show only the panel with the same
        // index.
        UI.OnClickTopBarButton(3);
        Assert.False(Shown("Popups"));
        UI.OnClickTopBarButton(1);
        Assert.Equal(new[] { false, true, false, false }, UI.popupsMan.panels.Select(p => p.activeInHierarchy));
        UI.OnClickTopBarButton(2);
        Assert.Equal(new[] { false, false, true, false }, UI.popupsMan.panels.Select(p => p.activeInHierarchy));
    }

    [Fact]
    public void GarageBrowsesTheCarsWithWrapAround()
    {
        Load();
        OpenWorld(0);
        Garage.Lion();
        Assert.Equal(1, Garage.CurrCarID);
        Assert.Equal("3000", Garage.priceTxt.text);
        // The expected fills equal the stats 6, 7, 5 and 7 that CarDataCarriesStatsAndPrice
        // asserts for GetPlayerData(2), divided by ten.
        Assert.Equal(new[] { 0.6f, 0.7f, 0.5f, 0.7f }, new[] { "Acceleration", "TopSpeed", "Resistance", "Nitro" }.Select(Fill));
        Assert.Equal("LionPreview", Garage.parentCarPreview.children.Single(c => c.gameObject.activeSelf).gameObject.name);

        Garage.Wolf();
        // Browsing wraps at both ends: left from here reaches 4, and right from 4 returns to 0.
        Garage.MoveLeftRightGarage(false);
        Assert.Equal(4, Garage.CurrCarID);
        Garage.MoveLeftRightGarage(true);
        Assert.Equal(0, Garage.CurrCarID);
        // Setting 12 gives 4, not 12 mod 5 = 2, so out-of-range ids are clamped rather than
        // wrapped.
        Garage.CurrCarID = 12;
        Assert.Equal(4, Garage.CurrCarID);
    }

    [Fact]
    public void LocksAndButtonsFollowTheUnlockFlags()
    {
        Load(("Car03", 1));
        OpenWorld(0);
        Garage.Tiger();
        // One frame runs before the play and purchase buttons and the lock images are checked.
        Wait(0.02f);
        Assert.True(Shown("PlayBtn") && Shown("Lock_Lion"));
        Assert.False(Shown("PurchaseBtn") || Shown("Lock_Tiger"));

        Garage.Lion();
        Wait(0.02f);
        Assert.True(Shown("PurchaseBtn"));
        Assert.False(Shown("PlayBtn"));
    }

    [Fact]
    public void BuyingTakesThePriceOrOpensTheCoinShop()
    {
        Load(("coins", 24999));
        OpenWorld(0);
        for (int car = 1; car <= 4; car++)
        {
            // Starting from the first car, moving right four times visits cars 1 to 4 in turn and
            // clicks purchase on each.
            Garage.MoveLeftRightGarage(true);
            Wait(0.02f);
            Click(Garage.purchaseBtn);
        }
        // 24999 - 9999 = 15000 coins go on the three cars that were bought. The fourth purchase
        // fails and opens coin-shop panel 2, so its purchase button stays shown.
        Assert.Equal(new[] { 1, 1, 1, 0 }, new[] { "Car02", "Car03", "Car04", "Car05" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal(9999, PlayerPrefs.GetInt("coins"));
        Assert.Equal(9999, PlayerDataPersistant.Instance.Coins);
        Assert.Equal("9999", TopBar.Instance.coinsText.text);
        Assert.True(UI.popupsMan.panels[2].activeInHierarchy);
        Assert.True(Shown("PurchaseBtn"));
    }

    [Fact]
    public void PlaySpendsFuelAndStartsTheRace()
    {
        Load(("Car03", 1));
        OpenWorld(0);
        Garage.Tiger();
        Click(Garage.playBtn);
        // Playing spends one unit of fuel and saves the new amount to PlayerPrefs at once.
        Assert.Equal(4, FuelMan.Instance.Fuel);
        Assert.Equal(4, PlayerPrefs.GetInt("fuel"));
        Assert.True(Shown("InGamePage") && Shown("ForestWorld"));
        Assert.False(Shown("GaragePage") || Shown("TopBar"));
        Assert.Equal(3, Play.player.GetComponent<PlayerDynamics>().carId);
        Assert.Same(Play.player, GameObject.FindGameObjectWithTag("Player"));
        Assert.Equal("ResetCamera", CameraState);
        Assert.Equal("3", Garage.StartGameCounter.GetComponent<Text>().text);

        // After 2.5 s the countdown reads "1". After another 0.9 s (3.4 s in all) it is hidden,
        // but music and speed stay off until the 3.6 s mark.
        Wait(2.5f);
        Assert.Equal("1", Garage.StartGameCounter.GetComponent<Text>().text);
        Wait(0.9f);
        Assert.False(Singleton<SoundsMan>.Instance.IsInGameMusicPlaying());
        Assert.Equal(0, Play.player.GetComponent<PlayerDynamics>().maxSpeed);
        Assert.False(Shown("StartGameCounter"));
        Wait(0.2f);
        Assert.True(Singleton<SoundsMan>.Instance.IsInGameMusicPlaying());
        Assert.Equal(100, Play.player.GetComponent<PlayerDynamics>().maxSpeed);
        Assert.Equal(GamePlay.GameplayStates.Racing, Play.state);

        // Fuel survives a reload because it was already saved to prefs.
        Scene.Load();
        Assert.Equal(4, FuelMan.Instance.Fuel);
    }

    [Fact]
    public void PlayWithoutFuelOpensTheFuelShop()
    {
        Load(("fuel", 0));
        OpenWorld(0);
        Click(Garage.playBtn);
        // With no fuel, play opens fuel panel 1 and keeps the garage without starting a race.
        Assert.True(UI.popupsMan.panels[1].activeInHierarchy && Shown("GaragePage"));
        Assert.Equal(GamePlay.GameplayStates.Offgame, Play.state);
    }

    [Fact]
    public void CheckpointFeedsMilestoneTimeNitroAndMissions()
    {
        Load();
        StartRace();
        PlayerDynamics car = Play.player.GetComponent<PlayerDynamics>();
        float time = Play.gameplayTime;
        UI.OnCheckpointEnter();
        Assert.Equal(100, UI.GetComponent<DataForUI>().mileStoneDistance);
        Assert.Equal(1, Play.spawnLevel);
        // Each checkpoint adds 20 seconds, one nitro and one spawn level, and sets the milestone
        // to 100.
        Assert.Equal(time + 20, Play.gameplayTime);
        Assert.Equal(1, car.nitro);
        Assert.Equal(new[] { 1, 0 }, Singleton<MissionMan>.Instance.eventCounts);

        car.NitroActive = true;
        UI.OnCheckpointEnter();
        // The second mission counter only counts checkpoints passed while nitro is active.
        Assert.Equal(new[] { 2, 1 }, Singleton<MissionMan>.Instance.eventCounts);
    }

    [Fact]
    public void TimeOutSendsTheRewardSequenceUnlessRestarted()
    {
        Load();
        StartRace();
        // Setting 0.03 s left makes the time run out within the first few frames.
        Play.gameplayTime = 0.03f;
        Wait(1.1f);
        Assert.Equal(GamePlay.GameplayStates.Offgame, Play.state);
        // After 1.1 s the race is over but the camera is still resetting; by 1.3 s it has moved on
        // to the final camera.
        Assert.Equal("ResetCamera", CameraState);
        Wait(0.2f);
        Assert.Equal("FinalCamera", CameraState);

        Load();
        StartRace();
        Play.gameplayTime = 0.03f;
        Wait(0.1f);
        // A restart issued before the reward sequence stops it from reaching the final camera,
        // even 2 s later.
        UI.OnClickRestart();
        Wait(2);
        Assert.Equal("ResetCamera", CameraState);
    }

    [Fact]
    public void RestartWithoutFuelQuitsToTheMap()
    {
        // The race spends the only unit of fuel, so the restart finds none and returns to the map
        // with the car hidden.
        Load(("fuel", 1));
        StartRace();
        UI.OnClickRestart();
        Assert.True(Shown("MapPage"));
        Assert.False(Shown("InGamePage") || Shown("ForestWorld") || Play.player.activeSelf);
        Assert.Equal(GamePlay.GameplayStates.Offgame, Play.state);
    }

    [Fact]
    public void PausePopupResumesOrQuits()
    {
        Load();
        StartRace();
        UI.inGamePage.ActivatePausePanel(true);
        float time = Play.gameplayTime;
        Wait(1);
        // While paused, gameplayTime stays frozen across 50 frames.
        Assert.Equal(time, Play.gameplayTime);
        UIPausePopup popup = UI.inGamePage.pausePanel.GetComponent<UIPausePopup>();
        popup.OnClickResume();
        Assert.False(Shown("PausePanel"));
        Wait(1);
        Assert.True(Play.gameplayTime < time);

        UI.inGamePage.ActivatePausePanel(true);
        popup.OnClickQuit();
        Assert.True(Shown("MapPage"));
        Assert.Equal(GamePlay.GameplayStates.Offgame, Play.state);
    }

    [Fact]
    public void TrafficDirectionFollowsTheChoice()
    {
        Load();
        Garage.SetTrafficDirection(1);
        // Choice 1 selects left-hand traffic and choice 0 right-hand traffic.
        Assert.Equal(TrafficDirection.CarSelLeft, Singleton<GameCore>.Instance.AskUserDir);
        Garage.SetTrafficDirection(0);
        Assert.Equal(TrafficDirection.CarSelRight, Singleton<GameCore>.Instance.AskUserDir);
    }

    [Fact]
    public void RankItemShowsItsValues()
    {
        Load();
        UIRankItem rank = Object.FindObjectOfType<UIRankItem>();
        // The last sprite loaded by Scene is expected to be the one named CoinIcon.
        rank.SetValues(2, "500 coins", UIRankItem.PrizeType.Coin, Scene.sprites.Last());
        Assert.Equal("2", rank.rankNo.text);
        Assert.Equal("500 coins", rank.rankPrizeDesc.text);
        Assert.Equal("CoinIcon", rank.prizeIcon.sprite.name);
    }

    [Fact]
    public void BoosterAndDailyBonusShowOverTheOpenPage()
    {
        Load();
        UI.ShowPage(UIPages.DailyBonus);
        // The daily bonus page opens on top of the map instead of replacing it.
        Assert.True(Shown("DailyBonusPage") && Shown("MapPage"));

        OpenWorld(0);
        UI.ShowPage(UIPages.BuyBooster);
        Assert.True(Shown("BoosterPage") && Shown("TopBar") && Shown("BackBtn"));
    }

    [Fact]
    public void CarDataCarriesStatsAndPrice()
    {
        Load();
        PlayerDataPersistant.PlayerData data = PlayerDataPersistant.Instance.GetPlayerData(2);
        // Stats and price are read for the car with index 2.
        Assert.Equal(new[] { 6, 7, 5, 7, 3000 }, new[] { data.acceleration, data.maxSpeed, data.resistance, data.nitroSpeed, data.cost });
    }
}
