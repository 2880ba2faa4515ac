/*
 * Runs the garage screen where the player picks a car. Start shows the scenery for UIWorldItem's
 * worldId, creates one hidden preview per GameSetup car, collects the stat bars, sets the lock
 * icons and buttons from the PlayerPrefs flags "Car02" to "Car05", then calls ChangeSelectedCar.
 * The animal buttons and MoveLeftRightGarage set CurrCarID and call ChangeSelectedCar, which shows
 * that car's preview and fills the bars and price from per-car arrays indexed by CurrCarID.
 * FixedUpdate reapplies the scenery and sets the buttons for car IDs 0 to 4 on every physics step.
 * OnClickPlay spends one fuel and moves GamePlay through its states to start a race, or opens
 * purchase panel 1 when fuel is 0 or less.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class UIGaragePage : MonoBehaviour {
    /// <summary>
    /// One preview instance per entry of GameSetup.Instance.GameCars, added in the same order, so
    /// list index i is the preview for CurrCarID i.
    /// </summary>
    private List<GameObject> carPreview = new List<GameObject>();
    public Button playBtn;
    public Button purchaseBtn;

    /// <summary>
    /// GarageCarPowerData components under parentBarData, in hierarchy order; ChangeSelectedCar
    /// writes slots 0 to 3 as acceleration, max speed, resistance and nitro, so at least four must
    /// exist.
    /// </summary>
    private GarageCarPowerData[] barData;
    public Text priceTxt;
    public Text carTitleTxt;

    public static string[] carNames = new string[] { " ", " ", " ", " ", " ", " ", "   ", "   ","   " };

    public GameObject parentBarData;
    public GameObject askUserPanel;
    public Transform parentCarPreview;
    public GameObject StartGameCounter;
    public GameObject Snow;
    public GameObject desert;
    public GameObject Forest;
    public Image BG;
    public Sprite ForestBG;
    public Sprite SnowBG;
    public Sprite DesertBG;

    /// <summary>
    /// The stat and cost tables are parallel, have nine entries each, and are indexed by CurrCarID,
    /// so every car in GameCars needs an entry at the same index.
    /// </summary>
    int[] accValues = new int[] { 5, 6, 6, 9, 9, 8, 5, 6, 7 };
    int[] maxSpeed = new int[] { 4, 7, 7, 8, 9, 5, 8, 9, 10 };
    int[] resistance = new int[] { 4, 5, 5, 6, 3, 5, 5, 6, 7 };
    int[] nitroSpeed = new int[] { 5, 7, 7, 8, 4, 7, 7, 8, 10 };
    /// <summary>
    /// Price shown in priceTxt and taken from the coins by Buy_Animal; car 0 costs 0, so it is
    /// playable from the start, and car 1 costs 3000.
    /// </summary>
    int[] carCost = new int[] { 0, 3000, 5000, 7000, 10000, 20000, 250000, 310000, 500000 };

    /// <summary>
    /// Camera FiniteStateMachine cached by InitializePage; it is disabled while this page is
    /// enabled and enabled again in OnDisable.
    /// </summary>
    protected FiniteStateMachine fsmManager;

    /// <summary>
    /// Property for only supporting selected car from 0...maxCars
    /// </summary>
    int _currentCarIndex = 0;
    public int CurrCarID
    {
        get
        {
            return _currentCarIndex;
        }
        set
        {
            // Clamps and does not wrap: with nine cars, setting 12 stores 8 and setting -1 stores
            // 0. This needs GameSetup.Instance to exist when the value is set.
            _currentCarIndex = Mathf.Clamp(value, 0, GameSetup.Instance.GameCars.Length - 1);
        }
    }

    public GameObject Lock_Lion;
    public GameObject Lock_Tiger;
    public GameObject Lock_Cheetah;
    public GameObject Lock_Panther;

    private void Awake()
    {
        // Keeps the page alive across scene loads, so the previews and cached state survive a
        // level change.
        DontDestroyOnLoad(this);
    }

	// Use this for initialization
	public void Start () {
        // worldId 0 shows the forest, 1 the snow and 2 the desert, each with its matching
        // background sprite; any other id leaves the scene objects and sprite as they were.
        if (UIWorldItem.Instance.worldId == 0)
        {
            Forest.SetActive(true);
            desert.SetActive(false);
            Snow.SetActive(false); 
            BG.sprite = ForestBG;
        }
        else if (UIWorldItem.Instance.worldId == 1)
        {
            Forest.SetActive(false);
            desert.SetActive(false);
            Snow.SetActive(true); 
            BG.sprite = SnowBG;
        }
        if (UIWorldItem.Instance.worldId == 2)
        {
            Forest.SetActive(false);
            desert.SetActive(true);
            Snow.SetActive(false); 
            BG.sprite = DesertBG;
        }
        // Cache references
        carPreview.Clear();

        // The list is cleared first so that indices restart at 0. Each preview is parented to
        // parentCarPreview and moved to its local origin so that all cars appear in the same spot.
        for (int i = 0; i < GameSetup.Instance.GameCars.Length; i++)
        {
            GameObject tempCarPreview = Instantiate(GameSetup.Instance.GameCars[i].garagePreview, parentCarPreview);
            tempCarPreview.transform.localPosition = Vector2.zero;
            carPreview.Add(tempCarPreview);
        }

        // Everything starts hidden; the ChangeSelectedCar call at the end of Start turns on only
        // the selected car.
        foreach (GameObject obj in carPreview)
        {
            obj.SetActive(false);
        }
        barData = parentBarData.GetComponentsInChildren<GarageCarPowerData>();

        // The blocks below run in sequence and each one sets both buttons. The buttons therefore
        // end up as the last block leaves them, while each lock icon follows its own flag.
        // FixedUpdate then sets the buttons for the selected car on the next physics step.
        if (CurrCarID == 0)
        {
            playBtn.gameObject.SetActive(true);
            purchaseBtn.gameObject.SetActive(false);
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so a car that was never bought counts as
        // locked. A stored value other than 0 or 1 leaves that car's lock and the buttons
        // unchanged.
        if (PlayerPrefs.GetInt("Car02") == 1)
        {
            purchaseBtn.gameObject.SetActive(false);
            playBtn.gameObject.SetActive(true);
            Lock_Lion.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Car02") == 0)
        {
            purchaseBtn.gameObject.SetActive(true);
            playBtn.gameObject.SetActive(false);
            Lock_Lion.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Car03") == 1)
        {
            purchaseBtn.gameObject.SetActive(false);
            playBtn.gameObject.SetActive(true);
            Lock_Tiger.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Car03") == 0)
        {
            purchaseBtn.gameObject.SetActive(true);
            playBtn.gameObject.SetActive(false);
            Lock_Tiger.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Car04") == 1)
        {
            purchaseBtn.gameObject.SetActive(false);
            playBtn.gameObject.SetActive(true);
            Lock_Cheetah.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Car04") == 0)
        {
            purchaseBtn.gameObject.SetActive(true);
            playBtn.gameObject.SetActive(false);
            Lock_Cheetah.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Car05") == 1)
        {
            purchaseBtn.gameObject.SetActive(false);
            playBtn.gameObject.SetActive(true);
            Lock_Panther.SetActive(false);
        }
        else if (PlayerPrefs.GetInt("Car05") == 0)
        {
            purchaseBtn.gameObject.SetActive(true);
            playBtn.gameObject.SetActive(false);
            Lock_Panther.SetActive(true);
        }

        // Runs last because it needs carPreview and barData filled.
        ChangeSelectedCar();
    }

    /// <summary>
    /// Runs every physics step, so the top bar, scenery and buttons keep up with changes made
    /// elsewhere, such as a purchase or a change of world.
    /// </summary>
    void FixedUpdate()
    {
        Singleton<UIManager>.Instance.topBar.UpdateData();
        if (UIWorldItem.Instance.worldId == 0)
        {
            Forest.SetActive(true);
            desert.SetActive(false);
            Snow.SetActive(false);
            BG.sprite = ForestBG;
        }
        else if (UIWorldItem.Instance.worldId == 1)
        {
            Forest.SetActive(false);
            desert.SetActive(false);
            Snow.SetActive(true);
            BG.sprite = SnowBG;
        }
        if (UIWorldItem.Instance.worldId == 2)
        {
            Forest.SetActive(false);
            desert.SetActive(true);
            Snow.SetActive(false);
            BG.sprite = DesertBG;
        }

        // Car 0 is always playable. Cars 1 to 4 read the flags "Car02" to "Car05" (ID plus one),
        // and IDs 5 to 8 have no branch here, so their buttons keep whatever state they already
        // had.
        if (CurrCarID == 0)
        {
            playBtn.gameObject.SetActive(true);
            purchaseBtn.gameObject.SetActive(false);
        }
        if (CurrCarID == 1)
        {
            if (PlayerPrefs.GetInt("Car02") == 1)
            {
                purchaseBtn.gameObject.SetActive(false);
                playBtn.gameObject.SetActive(true);
                Lock_Lion.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Car02") == 0)
            {
                purchaseBtn.gameObject.SetActive(true);
                playBtn.gameObject.SetActive(false);
                Lock_Lion.SetActive(true);
            }
        }
        if (CurrCarID == 2)
        {
            if (PlayerPrefs.GetInt("Car03") == 1)
            {
                purchaseBtn.gameObject.SetActive(false);
                playBtn.gameObject.SetActive(true);
                Lock_Tiger.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Car03") == 0)
            {
                purchaseBtn.gameObject.SetActive(true);
                playBtn.gameObject.SetActive(false);
                Lock_Tiger.SetActive(true);
            }
        }
        if (CurrCarID == 3)
        {
            if (PlayerPrefs.GetInt("Car04") == 1)
            {
                purchaseBtn.gameObject.SetActive(false);
                playBtn.gameObject.SetActive(true);
                Lock_Cheetah.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Car04") == 0)
            {
                purchaseBtn.gameObject.SetActive(true);
                playBtn.gameObject.SetActive(false);
                Lock_Cheetah.SetActive(true);
            }
        }
        if (CurrCarID == 4)
        {
            if (PlayerPrefs.GetInt("Car05") == 1)
            {
                purchaseBtn.gameObject.SetActive(false);
                playBtn.gameObject.SetActive(true);
                Lock_Panther.SetActive(false);
            }
            else if (PlayerPrefs.GetInt("Car05") == 0)
            {
                purchaseBtn.gameObject.SetActive(true);
                playBtn.gameObject.SetActive(false);
                Lock_Panther.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each animal button plays its sound and jumps to a fixed car: Wolf 0, Lion 1, Tiger 2,
    /// Cheetah 3, and Jguar 4 with the Panther sound. The setter clamps an ID that is too large for
    /// a shorter car list.
    /// </summary>
    public void Tiger()
    {
        SoundScripts.Instance.PlaySounds(SoundScripts.Instance.Tiger);
        CurrCarID = 2;
        ChangeSelectedCar();
    }

    public void Wolf()
    {
        SoundScripts.Instance.PlaySounds(SoundScripts.Instance.Wolf);
        CurrCarID = 0;
        ChangeSelectedCar();
    }

    public void Lion()
    {
        SoundScripts.Instance.PlaySounds(SoundScripts.Instance.Lion);
        CurrCarID = 1;
        ChangeSelectedCar();
    }

    public void Jguar()
    {
        SoundScripts.Instance.PlaySounds(SoundScripts.Instance.Panther);
        CurrCarID = 4;
        ChangeSelectedCar();
    }

    public void Cheetah()
    {
        SoundScripts.Instance.PlaySounds(SoundScripts.Instance.Cheetah);
        CurrCarID = 3;
        ChangeSelectedCar();
    }

    /// <summary>
    /// Wraps around the list, unlike the clamping setter: with nine cars, next from 8 goes to 0 and
    /// previous from 0 goes to 8.
    /// </summary>
    public void MoveLeftRightGarage(bool isNext)
    {
        if (isNext)
        {
            if ((CurrCarID + 1) >= GameSetup.Instance.GameCars.Length)
            {
                CurrCarID = 0;
            }
            else
            {
                CurrCarID = CurrCarID + 1;
            }
        }
        else
        {
            if ((CurrCarID - 1) < 0)
            {
                CurrCarID = GameSetup.Instance.GameCars.Length - 1;
            }
            else
            {
                CurrCarID = CurrCarID - 1;
            }
        }

        ChangeSelectedCar();
    }

    /// <summary>
    /// Turns on and off game cars so that the required one is in view
    /// </summary>
    public void ChangeSelectedCar()
    {
        // Exactly the preview whose index equals CurrCarID is active; all the others are turned
        // off.
        for (int i = 0; i < carPreview.Count; i++)
        {
            carPreview[i].SetActive(i == CurrCarID);
        }

        //Show all data
        barData[0].SetProgress(accValues[CurrCarID]);
        // Example for car 2: the bars get acceleration 6, max speed 7, resistance 5 and nitro 7,
        // and priceTxt shows "5000".
        barData[1].SetProgress(maxSpeed[CurrCarID]);
        barData[2].SetProgress(resistance[CurrCarID]);
        barData[3].SetProgress(nitroSpeed[CurrCarID]);
        priceTxt.text = carCost[CurrCarID].ToString();
        // The click sound plays on every selection, including the one made from Start.
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);

        // Reads carId from the PlayerDynamics component on the selected car's prefab, so every car
        // prefab must carry a PlayerDynamics.
        PlayerDataPersistant.Instance.GetPlayerData(GameSetup.Instance.GameCars[CurrCarID].car.GetComponent<PlayerDynamics>().carId);
    }

    void InitializePage()
    {
        // Camera.main looks up the camera tagged MainCamera, so such a camera must exist when the
        // page is enabled.
        fsmManager = Camera.main.GetComponent<FiniteStateMachine>();
    }

    void OnEnable()
    {
        // The traffic-direction choice panel appears only in worlds set to AskUser;
        // SetTrafficDirection stores the player's pick.
        askUserPanel.SetActive(Singleton<GameCore>.Instance.CurrentWorldInfo.trafficDirection == TrafficDirection.AskUser);

        InitializePage();

        if (fsmManager != null) {
            fsmManager.enabled = false;
        }
    }

    void OnDisable()
    {
        if (fsmManager != null) {
            fsmManager.enabled = true;
        }
    }

    public void OnClickPlay()
    {
        // Car data is saved before the race. The car is taken from UIManager.garagePage's
        // CurrCarID rather than directly from this instance.
        PlayerDataPersistant.Instance.SaveCars();
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);

        Singleton<GameCore>.Instance.selectedCar = GameSetup.Instance.GameCars[Singleton<UIManager>.Instance.garagePage.CurrCarID].car;

        // Each start costs one fuel and saves at once. With 1 fuel the race starts and fuel drops
        // to 0, so the next Play opens purchase panel 1 instead.
        if (FuelMan.Instance.Fuel > 0) {
			// BuyBooster is shown first, but the InGame call below hides getBoosterPage again, so
			// InGame is the page showing when this method ends.
			Singleton<UIManager>.Instance.ShowPage(UIPages.BuyBooster);

            Singleton<GamePlay>.Instance.SendMessage("ReactivatePlayer");
            Singleton<GamePlay>.Instance.ResetRunParameter();

            FuelMan.Instance.Fuel -- ;
            PlayerDataPersistant.Instance.Save();
            Singleton<UIManager>.Instance.topBar.UpdateData();

            Singleton<GamePlay>.Instance.LoadNewLevel(false);
            StartGameCounter.GetComponent<StartGameCounter>().CounterFuncIn();

            Singleton<UIManager>.Instance.ShowPage(UIPages.InGame);


            // The GamePlay calls run in a fixed sequence: Racing then Start, then the camera
            // events, then creation of the player car from the same GameCars entry as selectedCar,
            // then ReadyToRace then Racing, and StartReadyGoSequence last.
            Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Racing);
            Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Start);

            Singleton<GamePlay>.Instance.MainCamera.SendMessage("OnSlideshowEvent");
            Singleton<GamePlay>.Instance.MainCamera.SendMessage("OnResetCameraEvent");

            Singleton<GamePlay>.Instance.CreatePlayerCarByRef(GameSetup.Instance.GameCars[Singleton<UIManager>.Instance.garagePage.CurrCarID].car);

            Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.ReadyToRace);
            Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Racing);
            Singleton<GamePlay>.Instance.StartReadyGoSequence();
        }
        else {
            Singleton<UIManager>.Instance.ShowPurchaseScreen(1);
        }
    }

    /// <summary>
    /// Unlocks car IDs 1 to 4 when the coins stored in PlayerPrefs cover carCost. The balance is
    /// kept both in PlayerPrefs and in PlayerDataPersistant.
    /// </summary>
    public void Buy_Animal()
    {
        // Affordability is checked against the PlayerPrefs "coins" value. For example, with 4000
        // coins car 1 (3000) is bought and leaves 1000, while car 2 (5000) opens purchase panel 2.
        // Car 0 and IDs above 4 fall through with no effect.
        if (CurrCarID == 1)
        {
            if (PlayerPrefs.GetInt("coins") >= carCost[1])
            {
                print("Purchased");
                PlayerPrefs.SetInt("Car02", 1);
                purchaseBtn.gameObject.SetActive(false);
                playBtn.gameObject.SetActive(true);
                PlayerDataPersistant.Instance.Coins = PlayerDataPersistant.Instance.Coins - carCost[1];
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - carCost[1]);
                // Of these three writes only the last one stays, and topBar.UpdateData then
                // refreshes the bar again.
                TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
                TopBar.Instance.coinsText.text = PlayerPrefs.GetInt("coins").ToString();
                TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.coins.ToString();
                Singleton<UIManager>.Instance.topBar.UpdateData();
            }
            else
            {
                print("Not Purchased");
                Singleton<UIManager>.Instance.ShowPurchaseScreen(2);
            }
        }
        if (CurrCarID == 2)
        {
            if (PlayerPrefs.GetInt("coins") >= carCost[2])
            {
                print("Purchased");
                PlayerPrefs.SetInt("Car03", 1);
                purchaseBtn.gameObject.SetActive(false);
                playBtn.gameObject.SetActive(true);
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - carCost[2]);
                TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
                TopBar.Instance.coinsText.text = PlayerPrefs.GetInt("coins").ToString();
                TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.coins.ToString();
                Singleton<UIManager>.Instance.topBar.UpdateData();

                PlayerDataPersistant.Instance.Coins = PlayerDataPersistant.Instance.Coins - carCost[2];
            }
            else
            {
                print("Not Purchased");
                Singleton<UIManager>.Instance.ShowPurchaseScreen(2);
            }
        }
        if (CurrCarID == 3)
        {
            if (PlayerPrefs.GetInt("coins") >= carCost[3])
            {
                print("Purchased");
                PlayerPrefs.SetInt("Car04", 1);
                purchaseBtn.gameObject.SetActive(false);
                playBtn.gameObject.SetActive(true);

                PlayerDataPersistant.Instance.Coins = PlayerDataPersistant.Instance.Coins - carCost[3];
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - carCost[3]);
                TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
                TopBar.Instance.coinsText.text = PlayerPrefs.GetInt("coins").ToString();
                TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.coins.ToString();
                Singleton<UIManager>.Instance.topBar.UpdateData();
            }
            else
            {
                print("Not Purchased");
                Singleton<UIManager>.Instance.ShowPurchaseScreen(2);
            }
        }
        if (CurrCarID == 4)
        {
            if (PlayerPrefs.GetInt("coins") >= carCost[4])
            {
                print("Purchased");
                PlayerPrefs.SetInt("Car05", 1);
                purchaseBtn.gameObject.SetActive(false);
                playBtn.gameObject.SetActive(true);

                PlayerDataPersistant.Instance.Coins = PlayerDataPersistant.Instance.Coins - carCost[4];
                PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - carCost[4]);
                TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.Coins.ToString();
                TopBar.Instance.coinsText.text = PlayerPrefs.GetInt("coins").ToString();
                TopBar.Instance.coinsText.text = PlayerDataPersistant.Instance.coins.ToString();
                Singleton<UIManager>.Instance.topBar.UpdateData();
            }
            else
            {
                print("Not Purchased");
                Singleton<UIManager>.Instance.ShowPurchaseScreen(2);
            }
        }
    }

    public void OnClickBuy()
    {
    }

    //Get car purchased!
    public PlayerDataPersistant.PlayerData GetCarData(int j)
    {
        int i = j - 1;
        return new PlayerDataPersistant.PlayerData(accValues[i], maxSpeed[i], resistance[i],nitroSpeed[i], carCost[i], false);
    }


    public void SetTrafficDirection(int i)
    {
        // 0 selects CarSelRight and any other value selects CarSelLeft.
        Singleton<GameCore>.Instance.AskUserDir = (i == 0) ? TrafficDirection.CarSelRight : TrafficDirection.CarSelLeft;
    }
}
