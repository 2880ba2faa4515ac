/*
 * Rebuilds the game's scene in code. Each GameObject is created under its parent and given the
 * game's components, and the fields that point between them are filled in. Each sprite is
 * registered by name. Pages other than the map, the world environments and the car templates start
 * inactive. Load then instantiates the first car as the player and steps one frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects of the game's scene and wires their fields, as the Unity editor does, then
/// runs the first frame. Blank named sprites and clips stand for the art and sound.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Every sprite made by Art, which Program.Convert searches by name to pass sprite arguments;
    /// sound clips are not listed.
    /// </summary>
    public static readonly List<Sprite> sprites = new List<Sprite>();

    public static void Load()
    {
        // Called before any object is created; sprites is cleared too, so a second Load does not
        // find the first Load's sprites by name.
        PlayerLoop.Reset();
        sprites.Clear();

        GameObject ui = new GameObject("UI");
        UIManager manager = ui.AddComponent<UIManager>();
        // Each IncMileStoneDistance then adds 100.
        ui.AddComponent<DataForUI>().mileStoneStep = 100;

        TopBar topBar = manager.topBar = Add<TopBar>("TopBar", manager);
        manager.backBtn = Add<Button>("BackBtn", topBar);
        topBar.coinsText = Add<Text>("CoinsText", topBar);
        topBar.fuelText = Add<Text>("FuelText", topBar);

        manager.mapPage = Add<MapPage>("MapPage", manager);
        // Index equals worldId, 0 to 2.
        manager.mapPage.worlds = new UIWorldItem[3];
        for (int i = 0; i < 3; i++)
        {
            UIWorldItem world = manager.mapPage.worlds[i] = Add<UIWorldItem>("World" + i, manager.mapPage);
            world.worldId = i;
            // An active Lock object makes OnClickWorld ignore its world.
            world.lockImg = Add("Lock", world);
        }

        // Created inactive, so Program's Find and show skip it until the page is opened.
        UIGaragePage garage = manager.garagePage = Add<UIGaragePage>("GaragePage", manager, false);
        garage.BG = Add<Image>("BG", garage);
        garage.ForestBG = Art("ForestBG");
        garage.SnowBG = Art("SnowBG");
        garage.DesertBG = Art("DesertBG");
        garage.Forest = Add("Forest", garage);
        garage.Snow = Add("Snow", garage);
        garage.desert = Add("Desert", garage);
        garage.askUserPanel = Add("AskUserPanel", garage);
        garage.parentCarPreview = Add("CarPreview", garage).transform;
        garage.parentBarData = Add("Bars", garage);
        // Four stat bars under Bars, each with its fill Image on its own object.
        foreach (string bar in new[] { "Acceleration", "TopSpeed", "Resistance", "Nitro" })
        {
            GarageCarPowerData data = Add<GarageCarPowerData>(bar, garage.parentBarData.transform);
            data.fillImg = data.gameObject.AddComponent<Image>();
        }
        garage.priceTxt = Add<Text>("PriceText", garage);
        garage.carTitleTxt = Add<Text>("CarTitleText", garage);
        garage.playBtn = Add<Button>("PlayBtn", garage);
        // Click commands reach these methods through onClick.
        garage.playBtn.onClick.AddListener(garage.OnClickPlay);
        garage.purchaseBtn = Add<Button>("PurchaseBtn", garage);
        garage.purchaseBtn.onClick.AddListener(garage.Buy_Animal);
        garage.Lock_Lion = Add("Lock_Lion", garage);
        garage.Lock_Tiger = Add("Lock_Tiger", garage);
        garage.Lock_Cheetah = Add("Lock_Cheetah", garage);
        garage.Lock_Panther = Add("Lock_Panther", garage);

        manager.inGamePage = Add<InGameUIPage>("InGamePage", manager, false);
        // The pause panel is nested under the inactive in-game page and is itself inactive.
        manager.inGamePage.pausePanel = Add<UIPausePopup>("PausePanel", manager.inGamePage, false).gameObject;
        manager.getBoosterPage = Add<BoosterManager>("BoosterPage", manager, false);
        manager.dailyBonusPage = Add<UIDailyBonusPage>("DailyBonusPage", manager, false);
        manager.popupsMan = Add<PopupsMan>("Popups", manager, false);
        // A panel's index is the ID that SetPanelActive takes.
        manager.popupsMan.panels = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            manager.popupsMan.panels[i] = Add("Panel" + i, manager.popupsMan);
        }

        StartGameCounter counter = Add<StartGameCounter>("StartGameCounter", manager, false);
        counter.counterTxt = counter.gameObject.AddComponent<Text>();
        // The garage holds the counter's object, not the component.
        garage.StartGameCounter = counter.gameObject;

        UIRankItem rank = Add<UIRankItem>("RankItem", manager);
        rank.rankNo = Add<Text>("RankNo", rank);
        rank.rankPrizeDesc = Add<Text>("PrizeDesc", rank);
        rank.prizeIcon = Add<Image>("PrizeIcon", rank);
        // Only registered as a sprite, so it can be passed by name.
        Art("CoinIcon");

        // Tagged so FindGameObjectWithTag("MainCamera") finds it; its state machine records camera
        // events.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<FiniteStateMachine>();

        GamePlay gamePlay = Add<GamePlay>("GamePlay", null);
        gamePlay.MainCamera = camera.AddComponent<Camera>();
        // A run starts with 60 s, and each checkpoint adds 20.
        gamePlay.startTime = 60;
        gamePlay.checkpointTime = 20;
        // By world ID; all stay hidden until LoadNewLevel shows one.
        gamePlay.environments = new[] { Add("ForestWorld", gamePlay, false), Add("SnowWorld", gamePlay, false), Add("DesertWorld", gamePlay, false) };

        // Index is world ID: world 0 asks the user, and worlds 1 and 2 fix right and left.
        Add<GameCore>("GameCore", null).worlds = new[]
        {
            new WorldInfo { trafficDirection = TrafficDirection.AskUser },
            new WorldInfo { trafficDirection = TrafficDirection.CarSelRight },
            new WorldInfo { trafficDirection = TrafficDirection.CarSelLeft }
        };

        SoundsMan sounds = Add<SoundsMan>("SoundsMan", null);
        sounds.sfxSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.musicSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.musicSource.clip = Sound("InGameMusic");
        sounds.endingTimeSource = sounds.gameObject.AddComponent<AudioSource>();
        sounds.endingTimeSource.clip = Sound("EndingTime");
        // Order follows SFXType: Click, Go.
        sounds.sfxClips = new[] { Sound("Click"), Sound("Go") };
        sounds.metersOkClip = Sound("MetersOk");
        sounds.checkpointClip = Sound("Checkpoint");

        SoundScripts animalSounds = Add<SoundScripts>("SoundScripts", null);
        animalSounds.audioSource = animalSounds.gameObject.AddComponent<AudioSource>();
        animalSounds.Tiger = Sound("Tiger");
        animalSounds.Wolf = Sound("Wolf");
        animalSounds.Lion = Sound("Lion");
        animalSounds.Panther = Sound("Panther");
        animalSounds.Cheetah = Sound("Cheetah");

        Add<MissionMan>("MissionMan", null);
        Add<FuelMan>("FuelMan", null).Fuel = 5;
        Add<PlayerDataPersistant>("PlayerDataPersistant", null);

        // Car IDs 0 to 4, in the order of the garage's animal buttons.
        string[] cars = { "Wolf", "Lion", "Tiger", "Cheetah", "Jaguar" };
        GameSetup setup = Add<GameSetup>("GameSetup", null);
        setup.GameCars = new GameSetup.CarData[cars.Length];
        // The inactive parent keeps the car templates out of play; only copies race.
        GameObject prefabs = Add("Prefabs", null, false);
        for (int i = 0; i < cars.Length; i++)
        {
            PlayerDynamics car = Add<PlayerDynamics>(cars[i], prefabs.transform);
            car.gameObject.tag = "Player";
            // carId runs 1 to 5, one above the car's index in GameCars.
            car.carId = i + 1;
            car.topSpeed = 100;
            setup.GameCars[i] = new GameSetup.CarData { car = car.gameObject, garagePreview = Add(cars[i] + "Preview", prefabs.transform) };
        }
        // The copy has no parent, so it is active even though its template sits under the inactive
        // Prefabs.
        gamePlay.player = Object.Instantiate(setup.GameCars[0].car);

        // One frame runs here, so the scene has had a frame before the first command is read.
        PlayerLoop.Step(0.02f);
    }

    static GameObject Add(string name, Component parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // A null parent makes a root object.
        go.transform.parent = parent?.transform;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Component parent, bool active = true) where T : Component, new()
    {
        // The component goes on a new object of the given name.
        return Add(name, parent, active).AddComponent<T>();
    }

    static Sprite Art(string name)
    {
        Sprite sprite = new Sprite { name = name };
        sprites.Add(sprite);
        return sprite;
    }

    static AudioClip Sound(string name)
    {
        return new AudioClip { name = name };
    }
}
