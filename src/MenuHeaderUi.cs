using System;

/// <summary>
/// The header over the menu screens.
/// </summary>
public class MenuHeaderUi : SingletonMonoBehaviour<MenuHeaderUi>
{
    public readonly MenuHeaderRatingUi Rating = new MenuHeaderRatingUi();

    public int UserId { get; set; }
    public int GameMoney { get; set; }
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

    public DateTime GetCurrentTime()
    {
        return DateTime.Now;
    }
}
