using UnityEngine;

public class PopupsMan : MonoBehaviour
{
    public GameObject[] panels;

    /// <summary>
    /// Shows the popups with only the given panel open (1: fuel shop, 2: coin shop).
    /// </summary>
    public void SetPanelActive(int panelID)
    {
        gameObject.SetActive(true);

        for (int i = 0; i < panels.Length; i++)
        {
            panels[i].SetActive(i == panelID);
        }
    }
}
