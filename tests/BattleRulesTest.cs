/*
 * Checks the battle's damage, heal, status and guard rules one case at a time, with no frame loop
 * running. Each test builds fighters with Add, which files them as jobs or enemies. It then routes
 * skills through Use into the MonsterSkillHelper, which reads and updates the test's shared round
 * chain and ProtectManager. A guard or chain set up early in a test therefore changes every later
 * Use in that test. Results are read from the returned offset list: main hits, per-hit sub lists
 * and per-target lists. Statuses only take effect once Apply or AddStatus puts them on a fighter.
 */
using System.Collections.Generic;
using System.Linq;
using Skill;
using UnityEngine;
using Xunit;
using static AppConfig.ATTRIBUTE;
using static GameConfig.ACTOR_KIND;

/// <summary>
/// xUnit builds a new instance for every test, so each test starts with an empty round, no guards
/// and no fighters.
/// </summary>
public class BattleRulesTest : SceneTest
{
    // The battle scene's jobs and enemies; here plain fighters stand in.
    class Fighter : IBattleObject
    {
    }

    /// <summary>
    /// Chains added here are seen by the helper, which was built with this same round; the combo
    /// and chain bonuses in the tests come from it.
    /// </summary>
    BattleRoundData round = new BattleRoundData();
    /// <summary>
    /// Passed to every Use, so a PROTECT played by one skill redirects hits from later skills in
    /// the same test.
    /// </summary>
    ProtectManager protect = new ProtectManager();
    List<IBattleObject> jobs = new List<IBattleObject>();
    List<IBattleObject> enemies = new List<IBattleObject>();
    MonsterSkillHelper helper;

    public BattleRulesTest()
    {
        // The helper is built with the shared round and a GameManager component on a fresh
        // GameObject.
        helper = new MonsterSkillHelper(round, new GameObject("GameManager").AddComponent<GameManager>());
    }

    Fighter Add(GameConfig.ACTOR_KIND kind, int hp, int pys, int mag, int rec, int pdef, int mdef, AppConfig.ATTRIBUTE atr)
    {
        // Fighter has to be a component, because it is added to a GameObject named after its kind.
        var f = new GameObject(kind.ToString()).AddComponent<Fighter>();
        f.kind = kind;
        // Current and maximum HP start equal; a test that needs a hurt fighter lowers hp
        // afterwards.
        f.hp = f.maxHp = hp;
        f.basePys = pys;
        f.baseMag = mag;
        f.baseRec = rec;
        f.physicalDef = pdef;
        f.magicDef = mdef;
        // One attribute serves both for attacking and for defending, so a single value sets the
        // fighter's weakness and its own hits.
        f.atkAttribute = f.defAttribute = atr;
        (kind == JOB ? jobs : enemies).Add(f);
        return f;
    }

    static CommonSkillData LoadSkill(int id)
    {
        return MasterDataLoadManager.LoadSkillData(id);
    }

    static MonsterData LoadCard(int id)
    {
        return new MonsterData(MasterDataLoadManager.LoadMonsterData(id));
    }

    BattleDamageOffsetList Use(IBattleObject attacker, CommonSkillData skill, MonsterData card, params IBattleObject[] targets)
    {
        bool enemy = attacker.GetKind() == ENEMY;
        // An enemy attacker gets the enemies as allies and the jobs as foes, and the reverse for a
        // job; a new offset list collects each call's results.
        return helper.GetDamageData(new BattleDamageOffsetList(), attacker, targets, skill, card, enemy ? enemies : jobs, enemy ? jobs : enemies, protect);
    }

    int Damage(IBattleObject attacker, int skillId, IBattleObject target)
    {
        // Reads only the first main entry, so it suits single-target skills with no card;
        // Slash-style sub results are ignored.
        return Use(attacker, LoadSkill(skillId), null, target).GetMainList()[0].param;
    }

    // What the battle does with a status effect.
    static void Apply(SubDamage d)
    {
        // The skill result carries the status type, amount and turn count, which are added to the
        // target's status service as they are.
        d.target.GetStatusDataService().AddStatus(d.damageType, d.param, d.turn);
    }

    [Fact]
    public void CardSkillHitsWithAttributeComboAndCritical_AndAddsItsSubSkill()
    {
        var knight = Add(JOB, 500, 50, 30, 20, 10, 10, FIRE);
        var goblin = Add(ENEMY, 1000, 40, 20, 0, 30, 10, WIND);
        var card = LoadCard(1001);
        // Second FIRE card of the knight's chain, and the card is listed to hit critically.
        round.AddChain(knight, FIRE);
        round.AddChain(knight, FIRE);
        // Listing the card id makes the helper score this hit as critical.
        helper.criticalIdList.Add(1001);

        // The card gives the skill for the knight job, and the card itself is also passed so that
        // its sub-skill is applied.
        var result = Use(knight, card.GetSkill(JobConfig.JOB.KNIGHT), card, goblin);

        // Slash: (100 + 50) x2 weakness x1.2 combo x1.25 critical = 450, less 30 defence.
        var hit = Assert.Single(result.GetMainList());
        Assert.Same(goblin, hit.target);
        Assert.Equal(SkillTypes.PYS_DAMAGE, hit.damageType);
        Assert.Equal(420, hit.param);
        Assert.True(hit.isCritical);
        Assert.Equal(Tolerance.Weakness, hit.tolerance);
        // Its sub-skill: defence -20, +20 for the job's second chain, for 2 turns.
        var sub = Assert.Single(result.GetSubList(0));
        Assert.Same(goblin, sub.target);
        Assert.Equal(SkillTypes.PYS_DEF_DEBUF, sub.damageType);
        Assert.Equal(40, sub.param);
        Assert.Equal(2, sub.turn);
    }

    [Fact]
    public void StatusesStackCountDownAndSurviveSaveAndRestore()
    {
        // Tested on its own without a fighter: two buffs of one type add up in value and are
        // counted as separate entries.
        var s = new StatusDataService();
        s.AddStatus(SkillTypes.PYS_ATK_BUF, 20, 2);
        s.AddStatus(SkillTypes.PYS_ATK_BUF, 30, 1);
        s.AddStatus(SkillTypes.POISON, 15, 3);
        // 20 + 30 = 50 from two entries, so GetParamNum is 2.
        Assert.Equal(50, s.GetParamValue(SkillTypes.PYS_ATK_BUF));
        Assert.Equal(2, s.GetParamNum(SkillTypes.PYS_ATK_BUF));

        // One Update ends the one-turn 30, which leaves 20. The list keeps each status type once,
        // in the order it was first added.
        s.Update();
        Assert.Equal(20, s.GetParamValue(SkillTypes.PYS_ATK_BUF));
        Assert.Equal(new[] { SkillTypes.PYS_ATK_BUF, SkillTypes.POISON }, s.GetStatusList());

        var restored = new StatusDataService();
        // The restored service is built from the saved list, and the counts it shows on the next
        // Update carry on from where the saved ones stopped.
        restored.SetList(s.GetList());
        restored.Update();
        // The 20 had one turn left, so the restored copy drops it, while poison's 3 turns are now
        // down to 1.
        Assert.Equal(0, restored.GetParamValue(SkillTypes.PYS_ATK_BUF));
        Assert.Equal(15, restored.GetParamValue(SkillTypes.POISON));
        // Updating the restored service must leave the original alone, which still reads 20.
        Assert.Equal(20, s.GetParamValue(SkillTypes.PYS_ATK_BUF));
        restored.Update();
        // A second Update uses up poison's last turn and leaves no statuses.
        Assert.Empty(restored.GetStatusList());
    }

    [Fact]
    public void PhysicalAndMagicHitsMeetTheirOwnDefenceLessNeglect()
    {
        // Zero defences on the orc; only the knight's 30 physical and 90 magic defence matter
        // here.
        var orc = Add(ENEMY, 800, 40, 20, 0, 0, 0, NORMAL);
        var knight = Add(JOB, 500, 50, 30, 20, 30, 90, NORMAL);

        // Physical: 60 + 40 less 30 defence; neglect 50% leaves 15 of it.
        Assert.Equal(70, Damage(orc, 201, knight));
        Assert.Equal(85, Damage(orc, 103, knight));
        // Magic: 60 + 20 against 90 magic defence still deals 1; neglect 50% leaves 45 of it.
        Assert.Equal(1, Damage(orc, 202, knight));
        Assert.Equal(35, Damage(orc, 104, knight));
    }

    [Fact]
    public void WeaknessDoublesAndStrengthHalves_PvpHalvesAttacksAndWeaknessIsOneAndAHalf()
    {
        // Every defender has zero defence, so only the attribute pairing changes the 100.
        var imp = Add(ENEMY, 800, 40, 0, 0, 0, 0, FIRE);
        var wind = Add(JOB, 500, 0, 0, 0, 0, 0, WIND);
        var water = Add(JOB, 500, 0, 0, 0, 0, 0, WATER);
        var fire = Add(JOB, 500, 0, 0, 0, 0, 0, FIRE);

        // Claw: 60 + 40 = 100.
        Assert.Equal(200, Damage(imp, 201, wind));
        Assert.Equal(50, Damage(imp, 201, water));
        Assert.Equal(100, Damage(imp, 201, fire));

        // From here the game mode is PVP, so every later call in this test uses the PvP rates.
        SystemManager.Instance.appData.gameMode = GameManager.GameMode.PVP;
        // Weakness drops to x1.5 and attacks are halved: 100 x1.5 x0.5 = 75, 100 x0.5 x0.5 = 25,
        // 100 x0.5 = 50.
        Assert.Equal(75, Damage(imp, 201, wind));
        Assert.Equal(25, Damage(imp, 201, water));
        Assert.Equal(50, Damage(imp, 201, fire));
    }

    [Fact]
    public void HealTakesRecoveryComboAndPotencyTwice_SubHealMergesUnscaled()
    {
        // The priest's 30 recovery is the 30 in the heal sum.
        var priest = Add(JOB, 400, 0, 0, 30, 0, 0, HOLY);
        var knight = Add(JOB, 500, 0, 0, 0, 0, 0, NORMAL);
        // Lowered below the 500 maximum so the heals have room to land.
        knight.hp = 200;
        priest.GetStatusDataService().AddStatus(SkillTypes.SP_REC_BUF, 150, 3);
        priest.GetStatusDataService().AddStatus(SkillTypes.RECOVERY_BUF, 10, 3);
        var card = LoadCard(1002);
        round.AddChain(priest, WIND);
        // Two WIND entries make the priest's card the second in her chain, which gives the x1.2
        // combo.
        round.AddChain(priest, WIND);

        // Heal: (100 + 30 + 10) x1.2 combo x1.5 x1.5 = 378; its sub-skill adds a raw 50.
        var heals = Use(priest, card.GetSkill(JobConfig.JOB.PRIEST), card, knight).GetMainList();
        Assert.All(heals, h => Assert.Same(knight, h.target));
        // The sub-heal joins the main list as a separate entry on the knight. The entries are
        // sorted because the test does not fix their order.
        Assert.Equal(new[] { 50, 378 }, heals.Select(h => h.param).OrderBy(p => p));

        // PvP halves the 140 before the rates: 189; the merged sub-heal stays 50.
        SystemManager.Instance.appData.gameMode = GameManager.GameMode.PVP;
        heals = Use(priest, card.GetSkill(JobConfig.JOB.PRIEST), card, knight).GetMainList();
        // 70 x1.2 x1.5 x1.5 = 189. The sub-heal does not pass through the rates, so it stays 50.
        Assert.Equal(new[] { 50, 189 }, heals.Select(h => h.param).OrderBy(p => p));
    }

    [Fact]
    public void GuardTakesSingleHitsForItsAlliesCutByItsRate()
    {
        var knight = Add(JOB, 500, 50, 0, 0, 10, 0, NORMAL);
        var priest = Add(JOB, 400, 0, 0, 30, 5, 0, NORMAL);
        var orc = Add(ENEMY, 800, 40, 0, 0, 0, 0, NORMAL);
        var card = LoadCard(1002);
        // The knight's skill from card 1002, aimed at himself, registers a PROTECT in the shared
        // ProtectManager and so guards the other jobs in later calls.
        var guard = Use(knight, card.GetSkill(JobConfig.JOB.KNIGHT), card, knight);
        Assert.Equal(SkillTypes.PROTECT, Assert.Single(guard.GetMainList()).damageType);

        // A single hit on the priest goes to the knight: (60 + 40 - 10) x0.7 = 63.
        var hit = Assert.Single(Use(orc, LoadSkill(201), null, priest).GetMainList());
        Assert.Same(knight, hit.target);
        // The protecter field holds the fighter that was originally aimed at.
        Assert.Same(priest, hit.protecter);
        Assert.Equal(63, hit.param);

        // A sweep hits both: the priest in full (100 - 5), the knight cut.
        var sweep = Use(orc, LoadSkill(110), null, priest, knight);
        // Each target's own entries are found through GetDamageList, whatever order the main list
        // is in.
        Assert.Equal(95, Assert.Single(sweep.GetDamageList(priest)).param);
        Assert.Equal(63, Assert.Single(sweep.GetDamageList(knight)).param);

        // A single hit that its sub-skill widens to all is not taken for the priest: each is hit once.
        var claw = LoadSkill(201);
        // Changes the loaded skill object directly, so that Claw also carries an ALL_TARGET
        // sub-skill at 100.
        claw.SubSkill = new[] { new CommonSubSkillData { Id = 20101, SkillType = SkillTypes.ALL_TARGET, Rate = 100 } };
        var widened = Use(orc, claw, null, priest);
        Assert.Single(widened.GetDamageList(priest));
        Assert.Single(widened.GetDamageList(knight));
    }

    [Fact]
    public void AttackBuffRaisesDamageUntilItsTurnsRunOut()
    {
        var knight = Add(JOB, 500, 50, 0, 0, 0, 0, NORMAL);
        var orc = Add(ENEMY, 800, 40, 0, 0, 30, 0, NORMAL);
        round.AddChain(knight, NORMAL);

        // Might: +30 attack for 2 turns.
        var buff = Assert.Single(Use(knight, LoadSkill(109), null, knight).GetMainList());
        Assert.Equal(30, buff.param);
        Apply(buff);

        // Claw: 60 + 50 + 30 less 30 defence, until the second turn ends.
        Assert.Equal(110, Damage(knight, 201, orc));
        knight.GetStatusDataService().Update();
        Assert.Equal(110, Damage(knight, 201, orc));
        knight.GetStatusDataService().Update();
        Assert.Equal(80, Damage(knight, 201, orc));
    }

    [Fact]
    public void PoisonTakesMagicBuffAndAttribute_AndOpensTheEnemyPoisonCondition()
    {
        var snake = Add(ENEMY, 600, 40, 0, 0, 0, 0, WATER);
        var knight = Add(JOB, 500, 0, 0, 0, 0, 0, FIRE);
        // MAG_ATK_BUF adds its 10 to the poison amount, as the Venom trace below shows.
        snake.GetStatusDataService().AddStatus(SkillTypes.MAG_ATK_BUF, 10, 3);

        // Toxic Fang's +50% needs a poisoned target: (60 + 40) x2 weakness only.
        var fang = Use(snake, LoadSkill(108), null, knight);
        // FIRE is weak to the snake's WATER, so Claw-level damage doubles to 200. With no poison
        // on the target, Toxic Fang adds no sub entry.
        Assert.Equal(200, fang.GetMainList()[0].param);
        Assert.Empty(fang.GetSubList(0));

        // Venom: (40 + 10 buff) x2 weakness = 100 for 3 turns.
        round.AddChain(snake, WATER);
        var poison = Assert.Single(Use(snake, LoadSkill(107), null, knight).GetMainList());
        Assert.Equal(SkillTypes.POISON, poison.damageType);
        Assert.Equal(100, poison.param);
        Assert.Equal(3, poison.turn);
        // Once the poison is on the knight, the same Fang meets its condition.
        Apply(poison);

        fang = Use(snake, LoadSkill(108), null, knight);
        // 200 x1.5 = 300, and the bonus shows up as an ADD_SKILL_VALUE sub entry.
        Assert.Equal(300, fang.GetMainList()[0].param);
        Assert.Equal(SkillTypes.ADD_SKILL_VALUE, Assert.Single(fang.GetSubList(0)).damageType);

        // In PvP: 50 x1.5 weakness x0.5 attack rate = 37.
        SystemManager.Instance.appData.gameMode = GameManager.GameMode.PVP;
        // 50 x1.5 x0.5 = 37.5, which is given as 37.
        Assert.Equal(37, Use(snake, LoadSkill(107), null, knight).GetMainList()[0].param);
    }

    [Fact]
    public void MultiPartEnemy_HitsComeOutHighestPartFirst_AndPartSkillsFindTheirPart()
    {
        var dragon = Add(ENEMY, 2000, 40, 0, 10, 30, 0, NORMAL);
        var wing = Add(ENEMY, 500, 0, 0, 0, 10, 0, NORMAL);
        var tail = Add(ENEMY, 500, 0, 0, 0, 0, 0, NORMAL);
        var knight = Add(JOB, 500, 50, 0, 0, 0, 0, NORMAL);
        // The parts ids and the parent links make wing and tail parts of the dragon. The helper
        // uses them to order hits and to find a part by its number.
        dragon.partsId = 1;
        wing.partsId = 2;
        tail.partsId = 3;
        wing.parent = tail.parent = dragon;

        // Sweep: 60 + 50 less each part's defence.
        var sweep = Use(knight, LoadSkill(110), null, dragon, wing, tail).GetMainList();
        // The sweep was aimed in dragon, wing, tail order, but the hits are listed from the
        // highest partsId down: tail 3, wing 2, dragon 1.
        Assert.Equal(new IBattleObject[] { tail, wing, dragon }, sweep.Select(d => d.target));
        // 110 - 0, 110 - 10, 110 - 30.
        Assert.Equal(new[] { 110, 100, 80 }, sweep.Select(d => d.param));

        // Dragon Roar regenerates part 3: 30 + the root's recovery 10, one turn longer.
        var regen = Assert.Single(Use(dragon, LoadSkill(203), null, dragon).GetSubList(0));
        Assert.Same(tail, regen.target);
        Assert.Equal(SkillTypes.REGENERATION, regen.damageType);
        Assert.Equal(40, regen.param);
        Assert.Equal(3, regen.turn);
    }
}
