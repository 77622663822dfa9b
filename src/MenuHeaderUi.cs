using System;
using Salt;

/// <summary>
/// The header over the menu screens.
/// </summary>
public class MenuHeaderUi : SingletonMonoBehaviour<MenuHeaderUi>
{
    public readonly MenuHeaderRatingUi Rating = new MenuHeaderRatingUi();

    public int UserId { get; set; }
    // The player's game money, as the item storage holds it.
    public int GameMoney
    {
        get { return GetCostCount((int) ItemType.GAME_MONEY, 0); }
    }
    // How many cards the player's box holds.
    public int MaxCardAmount { get; set; }

    /// <summary>
    /// The avatar the player chose for a job type, kept with the job type's parameters; null before
    /// they arrive.
    /// </summary>
    public UserJobTypeParameterUi GetJobAvatarUi(int jobTypeId)
    {
        return MenuUserJobUi.Instance.GetJobTypeParameterByJobTypeId(jobTypeId);
    }

    // Server clock minus this device's clock, from the server time the last quest menu reply carried.
    public TimeSpan ServerTimeSpan { get; set; }

    /// <summary>
    /// The server's time now, as local time.
    /// </summary>
    public DateTime GetCurrentTime()
    {
        return DateTime.Now + ServerTimeSpan;
    }

    /// <summary>
    /// How much the player holds of a gacha currency (GachaCostTypeIdDefine); subId picks the
    /// ticket of one gacha and counts for no other currency.
    /// </summary>
    public int GetCostCount(int costTypeId, int subId)
    {
        return (int) ModelStorage.Instance.GetModel<TonicItemStorageModel>().GetItem(costTypeId, subId).Count;
    }
}
