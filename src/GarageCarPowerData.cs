/*
 * Fills a stat bar's image: value 7 gives fillAmount 0.7.
 */
using UnityEngine;
using UnityEngine.UI;

public class GarageCarPowerData : MonoBehaviour
{
    public Image fillImg;

    // Stats run from 0 to 10.
    public void SetProgress(int value)
    {
        fillImg.fillAmount = value / 10f;
    }
}
