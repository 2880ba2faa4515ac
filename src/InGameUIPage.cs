/*
 * Shows or hides the pause panel; only showing it changes the race state, to Paused.
 */
using UnityEngine;

public class InGameUIPage : MonoBehaviour
{
    public GameObject pausePanel;

    public void ActivatePausePanel(bool activate)
    {
        pausePanel.SetActive(activate);

        if (activate)
        {
            Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Paused);
        }
    }
}
