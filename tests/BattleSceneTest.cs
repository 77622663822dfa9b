/*
 * Runs the whole battle scene frame by frame on the shipped quest, as the game starts it. Each
 * test stores a battle config and adds a GameManager, then advances PlayerLoop frames until a
 * round count or the battle's end is reached. Results are read in three ways: from the queued
 * attack data, from the fighters' HP, and from every Unity log line, which the constructor
 * subscribes to and Dispose unsubscribes from. Scripted card and target choices go through
 * gm.BattleAi before the first round runs. Some tests switch to PvP mode or attach view objects to
 * check timing and what is shown on screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static JobConfig.JOB;

// The battle scene as the start runs it: the host leaves a battleConfig, adds the GameManager and runs
// frames; the quest is the shipped one (Dragon, boss and body; Dragon Tail, a part).
public class BattleSceneTest : SceneTest
{
    GameManager gm;
    /// <summary>
    /// Every log message in arrival order. Tests compare round headers, attack lines and the final
    /// result line taken from it.
    /// </summary>
    List<string> log = new List<string>();

    public BattleSceneTest()
    {
        Application.logMessageReceived += OnLog;
    }

    public override void Dispose()
    {
        // Removing the handler stops one test's log from being filled by a later test's scene.
        Application.logMessageReceived -= OnLog;
        base.Dispose();
    }

    void OnLog(string condition, string stackTrace, LogType type)
    {
        log.Add(condition);
    }

    static BattleConfig.PlayerConfig Player(string name, JobConfig.JOB job, params int[] deck)
    {
        // Only the player named Alice is marked as the player. The avatar id is the job's enum
        // value, and the deck keeps the order of the card ids given.
        return new BattleConfig.PlayerConfig { name = name, isPlayer = name == "Alice", jobType = job, jobAvatarId = (int)job, deck = deck.ToList() };
    }

    // Adds the scene's root; its Start runs on the first frame.
    void Open(int seed, params BattleConfig.PlayerConfig[] players)
    {
        // The config has to be in place before the GameManager is added, because its Start reads
        // it on the first frame.
        SystemManager.Instance.appData.battleConfig = new BattleConfig { questId = 1, seed = seed, players = players.ToList() };
        gm = new GameObject("GameManager").AddComponent<GameManager>();
        PlayerLoop.Frame();
    }

    void RunToRound(int round)
    {
        // Fails the test if the round count does not reach the value within 3000 frames.
        Assert.True(PlayerLoop.RunUntil(() => gm.BattleRoundData.GetRoundCunt() == round, 3000));
    }

    static IBattleObject Fighter(string name)
    {
        return GameObject.Find(name).GetComponent<IBattleObject>();
    }

    int[] SkillsOf(string name)
    {
        // Skill ids in the order the attacks are queued, for one attacker matched by GameObject
        // name.
        return gm.AttackDataManager.GetAttackData().Where(t => t.attacker.name == name).Select(t => t.skill.Id).ToArray();
    }

    static void Set(object obj, string field, object value)
    {
        // Sets fields by reflection, public or private, so that view helpers can be wired up
        // without inspector references.
        obj.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(obj, value);
    }

    [Fact]
    public void TheShippedQuestIsFoughtRoundByRoundToAWinner_AnotherSeedFightsItOtherwise()
    {
        var party = new[] { Player("Alice", KNIGHT, 1001, 1001, 1002, 1003, 1001, 1003), Player("Bob", WIZARD, 1001, 1002, 1003, 1001, 1003, 1002), Player("Carol", PRIEST, 1001, 1003, 1002, 1003, 1001, 1003) };
        Open(1, party);
        // Allows up to 9000 frames for the whole battle.
        Assert.True(PlayerLoop.RunUntil(() => gm.IsBattleEnd, 30 * 300));

        int rounds = gm.BattleRoundData.GetRoundCunt();
        // Exactly one header per round from 1 to the final round, in order and with no gaps.
        Assert.Equal(Enumerable.Range(1, rounds).Select(r => "--- Round " + r + " ---"), log.Where(l => l.StartsWith("---")));
        Assert.Contains(log, l => l.StartsWith("Dragon [Claw] -> ") && l.Contains(" damage, HP "));
        string result = log.Last();
        // The loser is at 0 HP: the Dragon if the line starts with WIN, otherwise Alice.
        Assert.Equal(0, result.StartsWith("WIN") ? Fighter("Dragon").hp : Fighter("Alice").hp);
        Assert.EndsWith("in round " + rounds, result);

        var first = log.ToList();
        // Clears the scene between the two runs, so the second GameManager starts from nothing and
        // only the seed differs.
        PlayerLoop.Reset();
        log.Clear();
        Open(2, party);
        Assert.True(PlayerLoop.RunUntil(() => gm.IsBattleEnd, 30 * 300));
        // Same party, other seed: the log must not match the first run's.
        Assert.NotEqual(first, log);
    }

    [Fact]
    public void ScriptedCardAndTargetAreTaken_EnemiesFollowTheirAiPattern()
    {
        Open(1, Player("Alice", KNIGHT, 1001, 1002, 1003, 1003));
        var tail = Fighter("Dragon Tail");
        // A tutorial forces Slash on the tail (not the boss), then ends the choice with id 0.
        gm.BattleAi.SetSelectCardId(1001, 0);
        gm.BattleAi.SetTarget(tail);
        RunToRound(1);

        var slash = Assert.Single(gm.AttackDataManager.GetAttackData(), t => t.attacker.name == "Alice");
        Assert.Equal(1001, slash.card.MasterId);
        Assert.Equal(new[] { tail }, slash.targets);
        // Each enemy's queue shows the pattern set by its AI for round 1.
        Assert.Equal(new[] { 201 }, SkillsOf("Dragon"));
        Assert.Equal(new[] { 107 }, SkillsOf("Dragon Tail"));
        // Unforced and hurt, she plays the heal-type card first (Guard for a knight), then the best
        // score: Sweep (1720).
        RunToRound(2);
        // 106 and 110 are Alice's skills from round 2 on her own, once the script has run out.
        Assert.Equal(new[] { 106, 110 }, SkillsOf("Alice"));
        Assert.Equal(new[] { 203, 201 }, SkillsOf("Dragon"));
        Assert.Equal(new[] { 201 }, SkillsOf("Dragon Tail"));
    }

    // Alice guards (30% cut for 2 rounds); the Dragon claws her, the tail poisons her.
    void OpenGuardRound()
    {
        Open(1, Player("Alice", KNIGHT, 1001, 1002, 1003, 1003));
        // Forces card 1002 in round 1. Its comment gives the outcome that later tests assert.
        gm.BattleAi.SetSelectCardId(1002, 0);
    }

    [Fact]
    public void ThePhasePlaysEachAttackThenPoisonTicksOnce_WinAndEndCallbacksRun()
    {
        OpenGuardRound();
        RunToRound(1);
        int wins = 0;
        // Set after round 1 has started, so only the round-2 phase counts.
        gm.OnBattleWin = () => wins++;
        RunToRound(2);

        // Claw: 60 + 160 = 220 less 25 defence = 195, guarded 70% = 136 (136.5 to even); Venom:
        // 40 x0.8 (no chain) = 32 poison, ticked once.
        var alice = Fighter("Alice");
        // 900 - 136 - 32 = 732. The poison is applied and ticks only once in the phase.
        Assert.Equal(900 - 136 - 32, alice.hp);
        Assert.Single(log, l => l.StartsWith("Alice [Poison] -> Alice: 32 damage"));
        Assert.Equal(1, wins);
        // The callback is cleared once it has run, so it runs again only if it is set again.
        Assert.Null(gm.OnBattleWin);
        // After ticking, the status still holds its 32 for the turns it has left.
        Assert.Equal(32, alice.GetStatusDataService().GetParamValue(SkillTypes.POISON));
    }

    [Fact]
    public void TheEnemyFallsWithCardsQueued_OnlyThePlayersOgiCardGoesToTheDrawRow_ThePhaseStillEnds()
    {
        // Blaze Emperor (1013) is the shipped Ogi card; Slash (1001) is not.
        Open(1, Player("Alice", KNIGHT, 1013, 1001, 1003, 1003));
        // Both cards are queued for round 1, and 0 ends the script.
        gm.BattleAi.SetSelectCardId(1013, 1001, 0);
        RunToRound(1);
        int wins = 0;
        gm.OnBattleWin = () => wins++;
        // The enemies are dropped to 0 HP while the attacks are still queued; the phase has to
        // notice this and still end.
        Fighter("Dragon").hp = 0;
        Fighter("Dragon Tail").hp = 0;
        Assert.True(PlayerLoop.RunUntil(() => gm.IsBattleEnd, 300));

        // Only the Ogi card 1013 goes to the draw row, and Slash does not.
        Assert.Equal(new[] { 1013 }, gm.DrawCardUiManagerSf.cardList.Select(c => c.MasterId));
        Assert.Equal(1, wins);
        Assert.Equal("WIN in round 1", log.Last());
    }

    [Fact]
    public void ADeadAttackerIsSkipped()
    {
        OpenGuardRound();
        RunToRound(1);
        // The tail is killed before its queued Venom plays.
        Fighter("Dragon Tail").hp = 0;
        RunToRound(2);

        // 900 - 136 = 764: Claw hits, and no poison entry is logged for the dead tail.
        Assert.Equal(900 - 136, Fighter("Alice").hp);
        Assert.DoesNotContain(log, l => l.StartsWith("Dragon Tail ["));
    }

    [Fact]
    public void PvpOddRoundOnlyReportsTheEnd_TheEvenRoundPlaysItsAttacks()
    {
        // Set before Open, so the battle starts in PvP.
        SystemManager.Instance.appData.gameMode = GameManager.GameMode.PVP;
        var rival = Player("Rival", WIZARD, 1001, 1001, 1001, 1001);
        // The rival player takes the enemy side.
        rival.kind = GameConfig.ACTOR_KIND.ENEMY;
        Open(1, Player("Alice", KNIGHT, 1001, 1001, 1001, 1001), rival);
        RunToRound(1);
        float start = Time.time;
        RunToRound(2);

        // The PvP odd round only reports its end, which takes between 0.35 s and 0.4 s of
        // Time.time and deals no damage to either side.
        Assert.InRange(Time.time - start, 0.35f, 0.4f);
        Assert.Equal(900, Fighter("Alice").hp);
        Assert.Equal(600, Fighter("Rival").hp);
        // The next round's two attacks are queued but have not played yet.
        Assert.Equal(2, gm.AttackDataManager.GetAttackData().Count);
        RunToRound(3);
        // Round 2's attacks have played by round 3, so both players are below their starting HP.
        Assert.True(Fighter("Alice").hp < 900 && Fighter("Rival").hp < 600);
    }

    [Fact]
    public void EveryJobsSingleTargetCardHitsTheBoss()
    {
        Open(3, Player("Alice", KNIGHT, 1001, 1001, 1001, 1003), Player("Bob", WIZARD, 1001, 1003, 1001, 1003), Player("Carol", PRIEST, 1003, 1003, 1003, 1003));
        RunToRound(1);

        var single = gm.AttackDataManager.GetAttackData().Where(t => t.attacker.GetKind() == GameConfig.ACTOR_KIND.JOB && t.skill.GetTargetType() == TargetTypes.ENEMY_ONE).ToList();
        // Seed 3 and these decks give at least four single-target job attacks, so the check is not
        // made on an empty list.
        Assert.True(single.Count >= 4);
        // Every single-target card from every job is aimed at the boss and not at the Dragon Tail.
        Assert.All(single, t => Assert.Equal(new[] { Fighter("Dragon") }, t.targets));
    }

    [Fact]
    public void TwoHurtAlliesMakeTheAiPlayAHealCardFirst_OnTheLowestHpAlly()
    {
        // Carol's hand is her whole deck. For a priest, Holy Lancer scores 920, Heal cards 830 and
        // 160 (a heal-type card weighs 1).
        Open(1, Player("Alice", KNIGHT, 1001, 1001, 1001, 1001), Player("Bob", WIZARD, 1001, 1001, 1001, 1001), Player("Carol", PRIEST, 1001, 1002, 1003, 1003));
        Fighter("Alice").hp = 600;
        // Bob's 300 is below Alice's 600, which makes him the lowest-HP ally.
        Fighter("Bob").hp = 300;
        RunToRound(1);

        var carol = gm.AttackDataManager.GetAttackData().Where(t => t.attacker.name == "Carol").ToList();
        // The heal card 1002 plays first even though 1003 scores higher.
        Assert.Equal(new[] { 1002, 1003 }, carol.Select(t => t.card.MasterId));
        Assert.Equal(new[] { Fighter("Bob") }, carol[0].targets);

        // Unhurt, the best score comes first.
        PlayerLoop.Reset();
        Open(1, Player("Alice", KNIGHT, 1001, 1001, 1001, 1001), Player("Carol", PRIEST, 1001, 1002, 1003, 1003));
        RunToRound(1);
        Assert.Equal(new[] { 1003, 1003 }, gm.AttackDataManager.GetAttackData().Where(t => t.attacker.name == "Carol").Select(t => t.card.MasterId));
    }

    [Fact]
    public void ViewsShowTheBannerTheCaptionTheNumberAndTheShake()
    {
        // Both cameras are needed by the view helpers: a main camera found by its tag, and an NGUI
        // UI camera.
        new GameObject("Main Camera").tag = "MainCamera";
        GameObject.Find("Main Camera").AddComponent<Camera>();
        var uiCamera = new GameObject("UICamera");
        uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        // The popup template: number label, critical and attack texts, physical and magic marks.
        var num = new GameObject("ValueNum");
        var wrap = num.AddComponent<ValueNumWrapHelper>();
        var label = new GameObject("Num");
        label.transform.SetParent(num.transform);
        label.AddComponent<UILabel>();
        wrap.damageLabelHelper = label.AddComponent<DamageLabelHelper>();
        wrap.damageLabelHelper.label = label.GetComponent<UILabel>();
        // Each named child is wired into the field of the same name on the wrapper.
        foreach (string part in new[] { "criticalText", "attackText", "physical", "magic", "attackTextWrap" })
        {
            var go = new GameObject(part);
            go.transform.SetParent(num.transform);
            Set(wrap, part, go);
        }
        var banner = new GameObject("Turn");
        new GameObject("Count").AddComponent<UILabel>().transform.SetParent(banner.transform);
        var caption = new GameObject("Caption");
        // MonsterCardText's private text field points to the label on the same caption object.
        Set(caption.AddComponent<MonsterCardText>(), "text", caption.AddComponent<UILabel>());
        var screen = new GameObject("Screen");

        OpenGuardRound();
        var views = gm.BattleViewManager;
        // The views are wired after Open has created the GameManager but before round 1 runs, so
        // the very first banner and popups use them.
        views.valueNumWrapHelper = wrap;
        views.turnViewHelper = banner.AddComponent<TurnViewHelper>();
        views.shakeSSAnim = screen.AddComponent<ShakeSSAnim>();
        views.monsterCardText = caption.GetComponent<MonsterCardText>();
        RunToRound(1);
        // The round banner shows the round number.
        Assert.Equal("1", banner.GetComponentInChildren<UILabel>().text);
        PlayerLoop.Run(9);
        // Nine frames later the banner has moved to x 0, allowing for one decimal place.
        Assert.Equal(0f, banner.transform.localPosition.x, 1);

        // Guard plays first, with its caption, then Claw.
        Assert.True(PlayerLoop.RunUntil(() => caption.activeSelf && caption.GetComponent<UILabel>().text == "挑発", 60));
        Assert.True(PlayerLoop.RunUntil(() => caption.GetComponent<UILabel>().text == "物理攻撃", 60));
        // By now the banner has moved on to x 800.
        Assert.Equal(800f, banner.transform.localPosition.x);
        GameObject popup = GameObject.Find("ValueNum(Clone)");
        // Claw on Alice (guarded): (60 + 160 - 25) x0.7 = 136; a job's number stands 40 up.
        Assert.Equal("136", popup.GetComponentInChildren<UILabel>().text);
        Assert.Equal(DamageLabelHelper.Type.RightDamage, popup.GetComponentInChildren<DamageLabelHelper>().type);
        // The popup has been placed for a job target.
        Assert.Equal(new Vector3(200, 190, 0), popup.transform.position);
        PlayerLoop.Frame();
        // The shake moves the screen on the next frame and puts it back at zero within 12 frames.
        Assert.NotEqual(Vector3.zero, screen.transform.position);
        PlayerLoop.Run(12);
        Assert.Equal(Vector3.zero, screen.transform.position);
        PlayerLoop.Run(80);
        // Unity's == reports a destroyed object as null, so the popup has been removed within 80
        // more frames.
        Assert.True(popup == null);
    }

    [Fact]
    public void CardGrowthShowsTheCardAndItsMaterials_AnimationEventsReachTheCallback()
    {
        var view = new GameObject("Growth");
        var anim = view.AddComponent<Animator>();
        var growth = view.AddComponent<CardGrowthAnimationViewHelper>();
        var target = new GameObject("Target");
        var materials = new GameObject("Materials");
        for (int i = 0; i < 3; i++)
        {
            new GameObject("M" + i).transform.SetParent(materials.transform);
        }
        Set(growth, "targetCard", target);
        Set(growth, "materialCardWrap", materials);
        string key = null;
        growth.callback = k => key = k;

        // Given 2 materials, the first two of the three material children are shown.
        growth.Init(new MenuMonsterUi { CardId = 1001 }, 2);
        growth.PlayAnimation();
        // SendMessage calls the helper's OnCallback, which passes "end" on to the callback.
        view.SendMessage("OnCallback", "end");

        // The target gets a child named after the card id.
        Assert.Equal("CardLarge_1001", target.transform.GetChild(0).name);
        // Skip(1) drops the Materials root, which GetComponentsInChildren also returns.
        Assert.Equal(new[] { true, true, false }, materials.GetComponentsInChildren<Transform>(true).Skip(1).Select(t => t.gameObject.activeSelf));
        Assert.Equal(new[] { "CardGrowthAnimation@Play" }, anim.played);
        Assert.Equal("end", key);
    }
}
