using UnityEngine;

/// <summary>
/// The camera's state machine: keeps the state that the last camera event set.
/// </summary>
public class FiniteStateMachine : MonoBehaviour
{
    public string state = "";

    void OnSlideshowEvent()
    {
        state = "Slideshow";
    }

    void OnResetCameraEvent()
    {
        state = "ResetCamera";
    }

    void OnFinalCameraEvent()
    {
        state = "FinalCamera";
    }
}
