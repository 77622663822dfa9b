public class GameConfig
{
    /// <summary>
    /// The side a fighter is on: the players' jobs, or the enemies (the opponent in PvP).
    /// </summary>
    public enum ACTOR_KIND
    {
        JOB = 0,
        ENEMY = 1,
    }
}
