using System.Collections;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;

/// <summary>
/// Reads the game's master data: one JSON file per table, MasterData/&lt;table&gt;.json beside the
/// game's assembly. Each table is read once, the first time it is asked for.
/// </summary>
public class MasterDataLoadManager : SingletonMonoBehaviour<MasterDataLoadManager>
{
    static Dictionary<string, JToken> tables = new Dictionary<string, JToken>();

    static JToken LoadTable(string name)
    {
        JToken table;

        if (!tables.TryGetValue(name, out table))
        {
            string dir = Path.GetDirectoryName(typeof(MasterDataLoadManager).Assembly.Location);
            table = JToken.Parse(File.ReadAllText(Path.Combine(dir, "MasterData", name + ".json")));
            tables[name] = table;
        }

        return table;
    }

    /// <summary>
    /// The row with this "id" of a table that is a list of rows; null when there is none.
    /// </summary>
    static JToken FindRow(string name, int id)
    {
        foreach (JToken row in LoadTable(name))
        {
            if ((int)row["id"] == id)
            {
                return row;
            }
        }

        return null;
    }

    /// <summary>
    /// The row with this "id" as the game reads JSON (CollectionExtension.ToPlain), or null.
    /// </summary>
    static IDictionary LoadRow(string name, int id)
    {
        JToken row = FindRow(name, id);
        return (row != null) ? (IDictionary)CollectionExtension.ToPlain(row) : null;
    }

    /// <summary>
    /// A card's row of the monster table, or null.
    /// </summary>
    public static IDictionary LoadMonsterData(int id)
    {
        return LoadRow("monster", id);
    }

    /// <summary>
    /// A card's evolution row (the card it becomes, its material card ids), or null when the card
    /// does not evolve.
    /// </summary>
    public static IDictionary LoadEvolutionData(int id)
    {
        return LoadRow("evolution", id);
    }

    /// <summary>
    /// A special skill card's row (its group, level, skill, job type, texts), or null.
    /// </summary>
    public static IDictionary LoadSpecialCardData(int id)
    {
        return LoadRow("special_card", id);
    }

    /// <summary>
    /// Every job avatar row: its job and the avatar model it shows.
    /// </summary>
    public static List<object> LoadJobAvatarList()
    {
        return (List<object>)CollectionExtension.ToPlain(LoadTable("job_avatar"));
    }

    /// <summary>
    /// The decks every player has, the rows by id under "deckMap".
    /// </summary>
    public Dictionary<string, object> LoadDeck()
    {
        return (Dictionary<string, object>)CollectionExtension.ToPlain(LoadTable("deck"));
    }

    /// <summary>
    /// A job's row of the job table (its stats, keyed by the job id), or null.
    /// </summary>
    public static IDictionary LoadJobData(int id)
    {
        return LoadRow("job", id);
    }

    public static IDictionary LoadEnemyData(int id)
    {
        return LoadRow("enemy", id);
    }

    public static IDictionary LoadQuestData(int id)
    {
        return LoadRow("quest", id);
    }

    /// <summary>
    /// The steps of an enemy AI pattern, in table order.
    /// </summary>
    public static List<EnemyAiMaster> LoadEnemyAiData(int aiId)
    {
        List<EnemyAiMaster> list = new List<EnemyAiMaster>();
        foreach (JToken row in LoadTable("enemy_ai"))
        {
            if ((int)row["aiId"] == aiId)
            {
                list.Add(new EnemyAiMaster((IDictionary)CollectionExtension.ToPlain(row)));
            }
        }

        return list;
    }

    /// <summary>
    /// A new copy of a skill of the skill table, or null.
    /// </summary>
    public static CommonSkillData LoadSkillData(int id)
    {
        JToken row = FindRow("skill", id);
        return (row != null) ? row.ToObject<CommonSkillData>() : null;
    }

    /// <summary>
    /// The web page of a gacha group, or null when it has none.
    /// </summary>
    public string GetUrlByGachaGroupId(int gachaGroupId)
    {
        JToken row = FindRow("gacha_group", gachaGroupId);
        return (row != null) ? (string)row["url"] : null;
    }

    /// <summary>
    /// The quest areas by id (as text): name and questAreaTypeId.
    /// </summary>
    public Dictionary<string, object> LoadArea()
    {
        return (Dictionary<string, object>)CollectionExtension.ToPlain(LoadTable("quest_area"));
    }

    /// <summary>
    /// The quest stages by id (as text): name, questAreaId and questStageTypeId.
    /// </summary>
    public Dictionary<string, object> LoadStage()
    {
        return (Dictionary<string, object>)CollectionExtension.ToPlain(LoadTable("quest_stage"));
    }

    /// <summary>
    /// The player levels by level (as text): totalExp to reach it and nextExp to the next.
    /// </summary>
    public Dictionary<string, object> LoadUserLevel()
    {
        return (Dictionary<string, object>)CollectionExtension.ToPlain(LoadTable("user_level"));
    }
}
