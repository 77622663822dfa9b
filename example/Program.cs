// The start: the Unity player's part and no more. It creates the boot object, leaves the battle the
// quest menu would have chosen (the shipped quest, the party and their decks; the seed comes from the
// first argument), creates the battle scene's root and runs the player loop with a fixed frame time
// until the battle ends, printing what the game logs.
using System.Collections.Generic;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        PlayerLoop.FrameTime = 1f / 30f;
        var boot = new GameObject("SystemManager");
        var system = boot.AddComponent<SystemManager>();
        system.appData.gameMode = GameManager.GameMode.QUEST;
        system.appData.battleConfig = new BattleConfig
        {
            questId = 1,
            seed = args.Length > 0 ? int.Parse(args[0]) : 1,
            players =
            {
                Player("Alice", true, JobConfig.JOB.KNIGHT, 1001, 1001, 1002, 1003, 1001, 1003),
                Player("Bob", false, JobConfig.JOB.WIZARD, 1001, 1002, 1003, 1001, 1003, 1002),
                Player("Carol", false, JobConfig.JOB.PRIEST, 1001, 1003, 1002, 1003, 1001, 1003),
            },
        };
        var game = new GameObject("GameManager").AddComponent<GameManager>();
        PlayerLoop.RunUntil(() => game.IsBattleEnd, 30 * 60 * 30);
        Debug.Log("Frames run: " + Time.frameCount + ", time: " + Time.time.ToString("F2") + " s");
    }

    static BattleConfig.PlayerConfig Player(string name, bool isPlayer, JobConfig.JOB job, params int[] deck)
    {
        return new BattleConfig.PlayerConfig { name = name, isPlayer = isPlayer, jobType = job, jobAvatarId = (int)job, deck = new List<int>(deck) };
    }
}
