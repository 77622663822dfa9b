using System;
using System.Collections.Generic;

/// <summary>
/// What the menu leaves for the battle scene: the quest, the seed the battle's rolls start from, and
/// the players with their decks (in PvP the opponents are players of the ENEMY side).
/// </summary>
[Serializable]
public class BattleConfig
{
    [Serializable]
    public class PlayerConfig
    {
        public string name;
        public bool isPlayer;
        public GameConfig.ACTOR_KIND kind;
        public JobConfig.JOB jobType;
        public int jobAvatarId;
        // The card ids of the deck.
        public List<int> deck = new List<int>();
    }

    public int questId;
    public int seed;
    public List<PlayerConfig> players = new List<PlayerConfig>();
}
