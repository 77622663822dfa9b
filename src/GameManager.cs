using System;
using System.Collections;
using System.Collections.Generic;
using Battle;
using Skill;
using UniRx;
using UnityEngine;

/// <summary>
/// The battle scene's root. It makes the fighters of appData.battleConfig and plays rounds until one
/// side is beaten: each round every living fighter chooses its attacks (BattleAi), then the facade
/// plays them (RunBattle). With no player input here, BattleAi chooses the player's cards too.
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

    // A card of this skill type is a special (ougi) card.
    const int OGI_SKILL_TYPE = 6;

    // Seconds the scene opens for before the first round.
    const float START_WAIT = 1f;

    public bool isTutorial;

    // The speed setting of a multi battle.
    public bool isSpeed;

    AttackDataManager attackDataManager = new AttackDataManager();

    public AttackDataManager AttackDataManager
    {
        get
        {
            return attackDataManager;
        }
    }

    [SerializeField]
    BattleViewManager battleViewManager = new BattleViewManager();

    public BattleViewManager BattleViewManager
    {
        get
        {
            return battleViewManager;
        }
    }

    BattleRoundData battleRoundData = new BattleRoundData();

    public BattleRoundData BattleRoundData
    {
        get
        {
            return battleRoundData;
        }
    }

    BattleAi battleAi = new BattleAi();

    public BattleAi BattleAi
    {
        get
        {
            return battleAi;
        }
    }

    DrawCardUiManager drawCardUiManager = new DrawCardUiManager();
    DrawCardUiManager drawCardUiManagerSf = new DrawCardUiManager();
    DeckCardViewHelper deckCardViewHelper = new DeckCardViewHelper();

    public DrawCardUiManager DrawCardUiManager
    {
        get
        {
            return drawCardUiManager;
        }
    }

    public DrawCardUiManager DrawCardUiManagerSf
    {
        get
        {
            return drawCardUiManagerSf;
        }
    }

    public DeckCardViewHelper DeckCardViewHelper
    {
        get
        {
            return deckCardViewHelper;
        }
    }

    public ProtectManager protectManager = new ProtectManager();
    public BattlePhaseEffect battleOhaseEffect = new BattlePhaseEffect();
    public JobAttackManager jobAttackManager = new JobAttackManager();
    public BattleButtonService bbs = new BattleButtonService();

    // Run once when a combat phase's first attack is about to play.
    public Action OnBattleStartAction = delegate
    {
    };

    // Run once, at the first enemy attack of a phase, when set.
    public Action OnMyAttackEnd;

    // Run once, when a phase has played, when set.
    public Action OnBattleWin;

    JobManager jobManager = new JobManager();
    EnemyManager enemyManager = new EnemyManager();
    MonsterSkillHelper skillHelper;
    BattleFacade battleFacade;

    public bool IsBattleEnd { get; private set; }

    public static bool IsGameMode(GameMode mode)
    {
        return SystemManager.Instance.appData.gameMode == mode;
    }

    public static bool IsGameModePvp()
    {
        return IsGameMode(GameMode.PVP) || IsGameMode(GameMode.TUTORIAL_PVP);
    }

    public static bool IsGameModeQuest()
    {
        return IsGameMode(GameMode.QUEST);
    }

    public static bool IsOfflineQuest()
    {
        return IsGameMode(GameMode.QUEST);
    }

    void Awake()
    {
        skillHelper = new MonsterSkillHelper(battleRoundData, this);
        battleFacade = new BattleFacade(this, skillHelper, jobManager, enemyManager, battleViewManager, battleRoundData);
    }

    void Start()
    {
        BattleConfig config = SystemManager.Instance.appData.battleConfig;
        UnityEngine.Random.InitState(config.seed);
        foreach (BattleConfig.PlayerConfig player in config.players)
        {
            IBattleObject job = CreateJob(player);
            if (job.GetKind() == GameConfig.ACTOR_KIND.JOB)
            {
                jobManager.Add(job);
            }
            else
            {
                enemyManager.Add(job);
            }
        }
        if (!IsGameModePvp())
        {
            IDictionary quest = MasterDataLoadManager.LoadQuestData(config.questId);
            Debug.Log("Quest: " + quest.GetString("name"));
            foreach (object id in quest.GetList("enemies"))
            {
                enemyManager.Add(CreateEnemy(Convert.ToInt32(id)));
            }
        }
        Observable.Timer(TimeSpan.FromSeconds(START_WAIT)).Subscribe(delegate
        {
            StartRound();
        });
    }

    IBattleObject CreateJob(BattleConfig.PlayerConfig player)
    {
        IDictionary data = MasterDataLoadManager.LoadJobData((int)player.jobType);
        IBattleObject obj = CreateActor(player.name, player.kind, data);
        obj.isPlayer = player.isPlayer;
        obj.jobType = player.jobType;
        obj.playerConfig = player;
        obj.maxCost = data.GetInt("cost");
        obj.Deck = new DeckManager(player.deck);
        return obj;
    }

    /// <summary>
    /// A part (partsId above 1) belongs to the body listed last before it.
    /// </summary>
    IBattleObject CreateEnemy(int id)
    {
        IDictionary data = MasterDataLoadManager.LoadEnemyData(id);
        IBattleObject obj = CreateActor(data.GetString("name"), GameConfig.ACTOR_KIND.ENEMY, data);
        obj.isBoss = data.GetBool("isBoss");
        obj.partsId = data.GetInt("partsId");
        if (obj.partsId > 1)
        {
            obj.parent = enemyManager.GetEnemyList().FindLast(t => t.partsId == 1);
        }
        obj.aiList = MasterDataLoadManager.LoadEnemyAiData(data.GetInt("aiId"));
        return obj;
    }

    /// <summary>
    /// Jobs stand on the right, enemies on the left.
    /// </summary>
    IBattleObject CreateActor(string name, GameConfig.ACTOR_KIND kind, IDictionary data)
    {
        int index = jobManager.GetIBattleObject().Count + enemyManager.GetEnemyList().Count;
        IBattleObject obj = new GameObject(name).AddComponent<BattleActor>();
        obj.transform.SetParent(transform, false);
        obj.transform.localPosition = new Vector3((kind == GameConfig.ACTOR_KIND.JOB) ? 200 : -200, 150 - 100 * index, 0);
        obj.kind = kind;
        obj.hp = obj.maxHp = data.GetInt("hp");
        obj.basePys = data.GetInt("pys");
        obj.baseMag = data.GetInt("mag");
        obj.baseRec = data.GetInt("rec");
        obj.physicalDef = data.GetInt("pdef");
        obj.magicDef = data.GetInt("mdef");
        obj.atkAttribute = obj.defAttribute = (AppConfig.ATTRIBUTE)data.GetInt("attribute");
        return obj;
    }

    /// <summary>
    /// In PvP a turn is two rounds: the attacks are chosen in the odd one and played in the even
    /// one.
    /// </summary>
    void StartRound()
    {
        battleRoundData.AddRound();
        battleViewManager.ShowTurn(battleRoundData.GetRoundCunt());
        if (!IsGameModePvp() || battleRoundData.GetRoundCunt() % 2 == 1)
        {
            battleRoundData.ClearChain();
            foreach (IBattleObject job in jobManager.GetIBattleObject())
            {
                SelectAttack(job, jobManager.GetIBattleObject(), enemyManager.GetIBattleObject());
            }
            foreach (IBattleObject enemy in enemyManager.GetIBattleObject())
            {
                SelectAttack(enemy, enemyManager.GetIBattleObject(), jobManager.GetIBattleObject());
            }
        }
        battleFacade.RunBattle(attackDataManager, jobManager, enemyManager, this, OnRoundEnd);
    }

    void SelectAttack(IBattleObject obj, List<IBattleObject> myList, List<IBattleObject> enemyList)
    {
        if (!obj.IsAlive())
        {
            return;
        }
        if (obj.Deck != null)
        {
            obj.cost = obj.maxCost;
            obj.Deck.Draw();
        }
        foreach (AttackData data in battleAi.Sinc(obj, obj.Deck, myList, enemyList))
        {
            attackDataManager.Add(data);
            if (data.card != null)
            {
                battleRoundData.AddChain(obj, data.card.Attribute);
            }
        }
        // What the card row does when the player confirms the cards.
        if (obj.isPlayer)
        {
            obj.Deck.ApplyCard();
        }
    }

    /// <summary>
    /// After each phase the statuses and protects count down a turn, then the battle ends or the
    /// next round starts.
    /// </summary>
    void OnRoundEnd()
    {
        List<IBattleObject> all = new List<IBattleObject>(jobManager.GetIBattleObject());
        all.AddRange(enemyManager.GetIBattleObject());
        foreach (IBattleObject obj in all)
        {
            obj.GetStatusDataService().Update();
        }
        protectManager.UpdateTurn();

        bool isWin = enemyManager.IsAllDeth();
        bool isLose = IsOfflineQuest() ? !jobManager.GetPlayerJob().IsAlive() : jobManager.IsAllDeth();
        if (isWin || isLose)
        {
            Debug.Log((isWin ? "WIN" : "LOSE") + " in round " + battleRoundData.GetRoundCunt());
            IsBattleEnd = true;
            return;
        }
        StartRound();
    }

    public List<IBattleObject> GetAllJobData()
    {
        List<IBattleObject> list = new List<IBattleObject>(jobManager.GetIBattleObject());
        // In PvP the other side are jobs too.
        if (IsGameModePvp())
        {
            list.AddRange(enemyManager.GetIBattleObject());
        }
        return list;
    }

    /// <summary>
    /// In PvP, whether the local player is the first player: the first of the config's players.
    /// </summary>
    public bool IsMyFarst()
    {
        return SystemManager.Instance.appData.battleConfig.players[0].isPlayer;
    }

    /// <summary>
    /// Whether the local player's side plays first: isMyTurn, as worked out by the caller.
    /// </summary>
    public bool isTurn(bool isMyTurn)
    {
        return isMyTurn;
    }

    public bool ChackOgi(int masterId)
    {
        return MasterDataLoadManager.LoadMonsterData(masterId).GetInt("skillType") == OGI_SKILL_TYPE;
    }

    public void PlaySE(string name)
    {
        AudioManager.PlaySE(name);
    }

    public void StopSe(string name)
    {
        AudioManager.StopSE(name);
    }
}
