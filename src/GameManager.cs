using UnityEngine;

/// <summary>
/// The battle scene's root.
/// </summary>
public class GameManager : MonoBehaviour
{
    public enum GameMode
    {
        QUEST = 0,
        MULTI = 1,
        PVP = 2,
        TUTORIAL_PVP = 3,
    }

    // In PvP every effect is scaled by its rate.
    public const float PVP_ATTACK_RATE = 0.5f;
    public const float PVP_REC_RATE = 0.5f;
    public const float PVP_PROTECT_RATE = 0.5f;
    public const float PVP_ATK_BUF_RATE = 0.75f;
    public const float PVP_DEF_BUF_RATE = 0.75f;
    public const float PVP_ATK_DEBUF_RATE = 0.75f;
    public const float PVP_DEF_DEBUF_RATE = 0.75f;
    public const float PVP_REC_BUF_RATE = 0.75f;

    public bool isTutorial;

    AttackDataManager attackDataManager = new AttackDataManager();

    public AttackDataManager AttackDataManager
    {
        get
        {
            return attackDataManager;
        }
    }

    public static bool IsGameMode(GameMode mode)
    {
        return SystemManager.Instance.appData.gameMode == mode;
    }

    public static bool IsGameModePvp()
    {
        return IsGameMode(GameMode.PVP) || IsGameMode(GameMode.TUTORIAL_PVP);
    }
}
