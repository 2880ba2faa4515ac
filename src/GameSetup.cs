using UnityEngine;

public class GameSetup : Singleton<GameSetup>
{
    // By car ID: the racing car prefab and its garage preview.
    public CarData[] GameCars;

    [System.Serializable]
    public class CarData
    {
        public GameObject car;
        public GameObject garagePreview;
    }
}
