using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartGameCounter : MonoBehaviour
{
    public Text counterTxt;

    /// <summary>
    /// Counts 3, 2, 1 a second each, the 3 s that UIManager.OnReadyEnded waits before "Go".
    /// </summary>
    public void CounterFuncIn()
    {
        gameObject.SetActive(true);
        StartCoroutine(CountDown());
    }

    IEnumerator CountDown()
    {
        for (int i = 3; i > 0; i--)
        {
            counterTxt.text = i.ToString();
            yield return new WaitForSeconds(1);
        }

        gameObject.SetActive(false);
    }
}
