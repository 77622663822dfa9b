/// <summary>
/// The player's parameters after a search quest.
/// </summary>
public class UserParameterDto
{
    public int id;
    public int userId;
    public int exp;
    public int gameMoney;
    public int gachaPoint;
    public int questActionPoint;
    public int searchActionPoint;
    public int questActionPointRecoveryStartDatetime;
    public int searchActionPointRecoveryStartDatetime;
    public int lastLoginDatetime;
}
