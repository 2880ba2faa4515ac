/*
 * One row of a rank prize list: SetValues writes the rank number, prize text and icon, and stores
 * the prize type, which is hidden in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankItem : MonoBehaviour {

	public Text rankNo;
	public Text rankPrizeDesc;
	public Image prizeIcon;
	[HideInInspector]
	public PrizeType prizeType;
    public GameObject linkObject;

	public enum PrizeType
	{
		Fuel, Coin, WorldUnlock, CarUnlock
	}

	public void SetValues(int _rankNo, string _prizeDesc, PrizeType pType, Sprite sp)
	{
		rankNo.text = _rankNo.ToString();
		rankPrizeDesc.text = _prizeDesc;
		prizeType = pType;

		prizeIcon.sprite = sp;
	}
}
