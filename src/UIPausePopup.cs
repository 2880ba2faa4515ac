/*
 * Pause menu buttons: Resume hides the pause panel and puts GamePlay back into Racing, and Quit
 * leaves the race through UIManager.QuitFromGame.
 */
using UnityEngine;

public class UIPausePopup : MonoBehaviour {

    public void OnClickResume()
    {
        Singleton<UIManager>.Instance.inGamePage.ActivatePausePanel(false);
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);
        Singleton<GamePlay>.Instance.ChangeState(GamePlay.GameplayStates.Racing);
    }

    public void OnClickQuit()
    {
        Singleton<SoundsMan>.Instance.PlaySFX(SoundsMan.SFXType.Click);

        Singleton<UIManager>.Instance.QuitFromGame();
    }
}
