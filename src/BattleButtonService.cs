/// <summary>
/// The battle's buttons: the speed button plays the phases faster.
/// </summary>
public class BattleButtonService
{
    public bool isSpeed;

    public bool IsSpeed()
    {
        return isSpeed;
    }
}
