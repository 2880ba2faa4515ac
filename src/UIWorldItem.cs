using UnityEngine;

public class UIWorldItem : Singleton<UIWorldItem>
{
    public int worldId;
    public GameObject lockImg;

    /// <summary>
    /// The clicked world becomes the current one and opens the garage; a locked world does nothing.
    /// </summary>
    public void OnClickWorld()
    {
        if (lockImg.activeSelf)
        {
            return;
        }

        instance = this;
        Singleton<UIManager>.Instance.ShowPage(UIPages.Garage);
    }
}
