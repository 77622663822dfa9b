/*
 * Runs one battle phase. RunBattle resets per-battle state, schedules UI and sound timers, sorts
 * the attacks from AttackDataManager and copies them into viewDataQueue, then starts ActorAction
 * after 1.4 seconds. ActorAction takes queued attacks from the front one at a time. It uses
 * precomputed damage or computes it through BattleDamageService, plays it through the view, and
 * calls itself again once playback finishes. When the queue runs out or a side is defeated, it
 * queues poison ticks once. After that it shows leftover cards, clears all attack data and invokes
 * the stored end callback. AddAttackData and RemoveAttackData edit the same queue between calls.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

namespace Battle
{
    [Serializable]
    public class BattleFacade
    {
        /// <summary>
        /// Not serialized; it is only assigned in the constructor and receives every damage list
        /// that ActorAction plays.
        /// </summary>
        private BattleViewManager view;

        [SerializeField]
        private BattleDamageService damageService;

        [SerializeField]
        private BattleRoundData battleRoundData;

        [SerializeField]
        private JobManager jobMgr;

        [SerializeField]
        private EnemyManager enemyMgr;

        [SerializeField]
        private AttackDataManager attackDataMgr;

        /// <summary>
        /// Pending attacks, consumed from index 0. AddAttackData re-sorts the whole list, while
        /// RunBattle appends entries in the order AttackDataManager returns them.
        /// </summary>
        [SerializeField]
        private List<AttackData> viewDataQueue = new List<AttackData>();

        private GameManager gameMgr;

        private Action onEndAction;

        /// <summary>
        /// Set once the poison pass has run, so each RunBattle queues poison damage at most once;
        /// RunBattle clears it at the start.
        /// </summary>
        private bool isPosonFlag;

        private Action _onEndBattle = delegate
        {
        };

        public event Action onEndBattle
        {
            add
            {
                _onEndBattle = (Action)Delegate.Combine(_onEndBattle, value);
            }
            remove
            {
                _onEndBattle = (Action)Delegate.Remove(_onEndBattle, value);
            }
        }

        /// <summary>
        /// The parameter battleRoundData is reassigned to gameMgr.BattleRoundData, so GetComboCount
        /// is wired to the game manager's round data while the field keeps the argument passed in.
        /// </summary>
        public BattleFacade(GameManager gameMgr, Skill.MonsterSkillHelper skillMgr, JobManager jobMgr, EnemyManager enemyMgr, BattleViewManager view, BattleRoundData battleRoundData)
        {
            this.gameMgr = gameMgr;
            this.jobMgr = jobMgr;
            this.enemyMgr = enemyMgr;
            this.battleRoundData = battleRoundData;
            damageService = new BattleDamageService(skillMgr);
            battleRoundData = gameMgr.BattleRoundData;
            damageService.GetComboCount += battleRoundData.GetChainCount;
            this.view = view;
        }

        /// <summary>
        /// Returns the card of the first queued attack whose attacker is obj, or null when obj has
        /// no queued attack or that attack has no card.
        /// </summary>
        public MonsterData GetFrastCard(IBattleObject obj)
        {
            AttackData attackData = viewDataQueue.Find((AttackData t) => t.attacker == obj);
            return (attackData != null) ? attackData.card : null;
        }

        public void RemoveAttackData(IBattleObject obj)
        {
            viewDataQueue.RemoveAll((AttackData t) => t.attacker == obj);
        }

        /// <summary>
        /// Sorting after every add keeps the next dequeued entry in AttackDataManager.CompareKind
        /// order.
        /// </summary>
        public void AddAttackData(AttackData data)
        {
            viewDataQueue.Add(data);
            viewDataQueue.Sort(AttackDataManager.CompareKind);
        }

        public void RunBattle(AttackDataManager attackDataMgr, JobManager jobMgr, EnemyManager enemyMgr, GameManager gameMgr, Action onEnd)
        {
            isPosonFlag = false;
            gameMgr.DrawCardUiManager.OnStartBattle();
            gameMgr.DrawCardUiManagerSf.OnStartBattle();
            gameMgr.StopSe("Battle/tonic_battle001_se020_obj");
            // In PvP on odd rounds (for example round 3, since 3 % 2 == 1), no attacks are run.
            // onEnd fires after 0.35 seconds, and onEndAction and the queue are left untouched.
            if (GameManager.IsGameModePvp() && gameMgr.BattleRoundData.GetRoundCunt() % 2 == 1)
            {
                Observable.Timer(TimeSpan.FromSeconds(0.35f)).Subscribe(delegate
                {
                    onEnd();
                });
                return;
            }
            if (GameManager.IsGameModePvp())
            {
                gameMgr.PlaySE("Battle/tonic_battle001_se040_obj");
                gameMgr.battleOhaseEffect.ShowBattle();
            }
            Observable.Timer(TimeSpan.FromSeconds(1.0)).Subscribe(delegate
            {
                Resources.UnloadUnusedAssets();
            });
            // OnBattleStartAction is replaced with an empty delegate right after it runs, so a
            // start hook fires once and later battles do not repeat it.
            Observable.Timer(TimeSpan.FromSeconds(1.6f)).Subscribe(delegate
            {
                gameMgr.OnBattleStartAction();
                gameMgr.OnBattleStartAction = delegate
                {
                };
            });
            // Stored here because ActorAction invokes it only at the end of the whole chain of
            // attacks.
            onEndAction = onEnd;
            this.jobMgr = jobMgr;
            this.attackDataMgr = attackDataMgr;
            if (GameManager.IsGameModePvp())
            {
                // In PvP the sort receives a turn flag from gameMgr.isTurn, fed by whether the
                // round's first-turn flag matches the local player's.
                attackDataMgr.Srot(gameMgr.isTurn(battleRoundData.IsFarstTurn() == gameMgr.IsMyFarst()));
            }
            else
            {
                attackDataMgr.Srot();
            }
            gameMgr.BattleViewManager.motionService.stnList.Clear();
            if (GameManager.IsGameModePvp())
            {
                foreach (IBattleObject job in gameMgr.GetAllJobData())
                {
                    job.RisetUseAtr();
                }
            }
            // Collects each distinct sound-effect name for the queued attacks' effect files, so
            // IE_CacheSE can load them before playback starts.
            List<string> cacheseNameList = new List<string>();
            foreach (AttackData attackData in attackDataMgr.GetAttackData())
            {
                viewDataQueue.Add(attackData);
                IBattleObject attacker = attackData.attacker;
                CommonMainSkillData mainSkill = attackData.skill.MainSkill;
                int avatarId = 9999;
                // The avatar id keeps its default unless the attacker is a job or the mode is PvP;
                // in those cases the player config's job avatar id is used.
                if (attacker.GetKind() == GameConfig.ACTOR_KIND.JOB || GameManager.IsGameModePvp())
                {
                    avatarId = (int)attacker.playerConfig.jobAvatarId;
                }
                int effectId = mainSkill.EffectId;
                // Effect variant 2 for ENEMY_ALL skills and 1 for every other target type.
                int target = (mainSkill.TargetType != TargetTypes.ENEMY_ALL) ? 1 : 2;
                // Uses the card's attribute when the attack has a card; otherwise it uses the
                // attacker's own attack attribute.
                int attribute = (int)((attackData.card != null) ? attackData.card.Attribute : attackData.attacker.GetAtkAttribute());
                string fileName = gameMgr.jobAttackManager.GetFileName(avatarId, 1, effectId, target, attribute);
                string seNameByFileName = gameMgr.jobAttackManager.GetSeNameByFileName(fileName);
                if (!cacheseNameList.Contains(seNameByFileName))
                {
                    cacheseNameList.Add(seNameByFileName);
                }
            }
            SystemManager.Instance.StartCoroutine(AudioManager.IE_CacheSE(cacheseNameList));
            Observable.Timer(TimeSpan.FromSeconds(1.4f)).Subscribe(delegate
            {
                // Time scale becomes 1.5 for a sped-up offline quest or a sped-up MULTI game; it
                // is not reset anywhere in this class.
                if (gameMgr.bbs.IsSpeed() && GameManager.IsOfflineQuest())
                {
                    Time.timeScale = 1.5f;
                }
                if (GameManager.IsGameMode(GameManager.GameMode.MULTI) && gameMgr.isSpeed)
                {
                    Time.timeScale = 1.5f;
                }
                ActorAction();
            });
        }

        /// <summary>
        /// Recursive step: each call handles at most one queued attack. The next call follows
        /// either immediately, for skipped entries, or 0.05 seconds after the view finishes.
        /// </summary>
        private void ActorAction()
        {
            bool isEnemyAlive = false;
            foreach (IBattleObject enemy in enemyMgr.GetEnemyList())
            {
                // Only enemies with partsId 0 or 1 count, so living parts with higher ids do not
                // keep the battle going on their own.
                isEnemyAlive |= (enemy.IsAlive() && enemy.partsId <= 1);
            }
            bool isBothSidesAlive = true;
            if (GameManager.IsGameModePvp() && (jobMgr.IsAllDeth() || enemyMgr.IsAllDeth()))
            {
                isBothSidesAlive = false;
            }
            // Continues only while attacks remain, a counted enemy lives, the player job is alive
            // in offline quests, and in PvP neither side is wiped out.
            if (viewDataQueue.Count > 0 && isEnemyAlive && (!GameManager.IsOfflineQuest() || jobMgr.GetPlayerJob().IsAlive()) && isBothSidesAlive)
            {
                AttackData atkData = viewDataQueue[0];
                viewDataQueue.RemoveAt(0);
                // OnMyAttackEnd fires on the first dequeued enemy attack and is then cleared, so
                // it marks the end of the attacks before it.
                if (atkData.attacker.GetKind() == GameConfig.ACTOR_KIND.ENEMY && gameMgr.OnMyAttackEnd != null)
                {
                    gameMgr.OnMyAttackEnd();
                    gameMgr.OnMyAttackEnd = null;
                }
                // Dead attackers are dropped without playing anything.
                if (atkData.attacker.GetHp() <= 0)
                {
                    ActorAction();
                    return;
                }
                // For a non-enemy attacker, myList comes from enemyMgr and enemyList from jobMgr;
                // for an enemy attacker the sources are swapped.
                List<IBattleObject> myList = (atkData.attacker.GetKind() != GameConfig.ACTOR_KIND.ENEMY) ? enemyMgr.GetIBattleObject() : jobMgr.GetIBattleObject();
                List<IBattleObject> enemyList = (atkData.attacker.GetKind() != GameConfig.ACTOR_KIND.ENEMY) ? jobMgr.GetIBattleObject() : enemyMgr.GetIBattleObject();
                // Poison entries carry a ready-made list and skip damage calculation; other
                // entries are computed now, against the current HP of both sides.
                BattleDamageOffsetList battleDamageOffsetList = (atkData.damageOffsetList != null) ? atkData.damageOffsetList : damageService.CrateOneActorData(atkData, myList, enemyList, gameMgr.protectManager);
                if (battleDamageOffsetList != null)
                {
                    view.PleyObject(battleDamageOffsetList, delegate
                    {
                        Observable.Timer(TimeSpan.FromSeconds(0.05f)).Subscribe(delegate
                        {
                            ActorAction();
                        });
                    });
                }
                else
                {
                    ActorAction();
                }
            }
            else
            {
                // Poison pass: each job with a POISON value above 0 gets a synthetic attack that
                // deals that value to itself. The entries then go through the same loop conditions
                // as ordinary attacks.
                if (!isPosonFlag)
                {
                    isPosonFlag = true;
                    foreach (IBattleObject job in gameMgr.GetAllJobData())
                    {
                        StatusDataService statusDataService = job.GetStatusDataService();
                        int paramValue = statusDataService.GetParamValue(SkillTypes.POISON);
                        if (paramValue > 0)
                        {
                            SubDamage poison = new SubDamage
                            {
                                damageType = SkillTypes.DAMAGE_POISON,
                                param = paramValue,
                                target = job
                            };
                            BattleDamageOffsetList poisonDamageList = new BattleDamageOffsetList();
                            poisonDamageList.attacker = job;
                            poisonDamageList.AddMain(poison);
                            AttackData poisonAttack = new AttackData(job, null, null, new List<IBattleObject>())
                            {
                                damageOffsetList = poisonDamageList,
                                attacker = job
                            };
                            viewDataQueue.Add(poisonAttack);
                        }
                    }
                    if (viewDataQueue.Count > 0)
                    {
                        ActorAction();
                        return;
                    }
                }
                // Entries still queued here were never played. Player-owned cards among them that
                // pass ChackOgi are shown through DrawCardUiManagerSf.
                List<MonsterData> list = new List<MonsterData>();
                foreach (AttackData viewData in viewDataQueue)
                {
                    MonsterData card = viewData.card;
                    if (card != null && viewData.attacker.isPlayer && gameMgr.ChackOgi(card.MasterId))
                    {
                        list.Add(card);
                    }
                }
                if (list.Count > 0)
                {
                    gameMgr.DrawCardUiManagerSf.Draw(list.ToArray(), delegate
                    {
                    });
                }
                attackDataMgr.AllRemove();
                viewDataQueue.Clear();
                // One-shot win hook: it runs whenever the battle chain ends while a handler is
                // set, then it is cleared.
                if (gameMgr.OnBattleWin != null)
                {
                    gameMgr.OnBattleWin();
                    gameMgr.OnBattleWin = null;
                }
                // The 1.2-second delay lets the last effects finish before the deck view is
                // cleared and the end callback runs.
                Observable.Timer(TimeSpan.FromSeconds(1.2f)).Subscribe(delegate
                {
                    gameMgr.DeckCardViewHelper.RemoveAll();
                    onEndAction();
                });
            }
        }

        public void Clear()
        {
            if (viewDataQueue != null)
            {
                viewDataQueue.Clear();
            }
        }
    }
}
