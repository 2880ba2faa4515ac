/// <summary>
/// The pages the UI can show, as passed to UIManager.ShowPage.
/// </summary>
public enum UIPages
{
    Map, Garage, BuyBooster, InGame, DailyBonus
}
