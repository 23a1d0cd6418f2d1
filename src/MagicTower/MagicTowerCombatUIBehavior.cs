/*
 * Shows a two-sided combat panel in the magic tower scene and keeps a colored, scrolling battle
 * log while the panel is open. Static handlers registered at load do three things: they open the
 * panel when a combat message arrives, post a notice and unlock hiding when the rank-fight result
 * arrives, and add numbers to the names of duplicate camp-2 creatures as they are created.
 * OnShowImp sets up both sides and clears the log and the color caches. OnEnable and OnDisable
 * subscribe the combat-event handlers, which build lines through GetName and getColorLog and then
 * call RefreshLog. The player can close the panel by click only after a result has set CanHide,
 * and the panel closes itself when the player's role dies.
 */
using UnityEngine;
using System.Collections.Generic;

public class MagicTowerCombatUIBehavior : SingletonUIBehaviour<MagicTowerCombatUIBehavior>
{
    /// <summary>
    /// Static so the Init handlers can set it without an instance; OnShowImp resets it to false and
    /// the rank-result handler sets it to true, so OnClickHide does nothing until a result has
    /// arrived.
    /// </summary>
    public static bool CanHide = false;

    public MagicTowerCombatObjectInfoPanel PlayerInfo;
    public MagicTowerCombatCampInfoPanel PlayerComp;
    public MagicTowerCombatObjectInfoPanel EnemyInfo;
    public MagicTowerCombatCampInfoPanel EnemyComp;
    public UIWarpContainer CombatLogContainer;

    /// <summary>
    /// Registers message and event handlers once at load, whether or not the panel exists; nothing
    /// in this class removes them.
    /// </summary>
    [InitOnLoad]
    static void Init()
    {
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgMagicTowerCombat>((ushort)ClientMsgType.eMSG_MagicTowerTowerFightSend, (MsgMagicTowerCombat msg) => {
            // Combat messages outside the magic tower scene are ignored; the two info objects
            // become args[0] and args[1] of OnShowImp.
            if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
            {
                UIBehavior.ShowUIImp<MagicTowerCombatUIBehavior>(msg.playerInfo, msg.enemyInfo);
            }
        });

        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgMagicTowerFightRankResult>((ushort)ClientMsgType.eMSG_MagicTowerFightRankResult,(MsgMagicTowerFightRankResult msg) => {
            if (msg.success)
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("挑战成功，快去竞技场查看你的排名吧！"));
            }
            else
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("挑战失败！"));
                // On failure the log line is written through MainLogic.Instance.Post rather than
                // directly in this handler, and it reaches the panel through the singleton
                // instance.
                MainLogic.Instance.Post(() =>
                {
                    MagicTowerCombatUIBehavior.instance.OnFightFailed(msg.instanceId);
                });
            }
            // Set on both success and failure, so the player can close the panel once any result
            // is in.
            CanHide = true;
          
        });
        EventManager.RegisterEventHandler<E_OnObjectCreated>((E_OnObjectCreated evt) =>
        {
            if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
            {
                Creature creature = evt.logicObject.GetComponent<Creature>();
                if (creature == null)
                {
                    return;
                }
                CampOwner campOwner = evt.logicObject.GetComponent<CampOwner>();

                // Only camp-2 creatures get a suffix, which is the number of other existing camp-2
                // creatures built from the same table entry; with two such monsters already
                // present the new one becomes Name plus "2", while the first of a kind keeps its
                // plain name.
                if (campOwner.CampId == 2)
                {
                    int count = 0;
                    foreach (LogicObject logicObject in Singleton<LogicObjectManager>.instance.AllLogicObjects.Values)
                    {
                        Creature tempCreature = logicObject.GetComponent<Creature>();
                        // Skips the newly created object itself and creatures whose table Id is
                        // below 1; campOwner is reused here for each candidate.
                        if (tempCreature != null && logicObject != evt.logicObject && tempCreature.tableCreature.Id >= 1)
                        {
                            campOwner= logicObject.GetComponent<CampOwner>();
                            if(campOwner!=null&&campOwner.CampId== 2 && creature.tableCreature == tempCreature.tableCreature)
                            {
                                count++;
                            }
                        }
                    }
                    if (count != 0)
                    {
                        creature.Name = creature.Name + count;
                    }
                }
            }
        });
    }

    /// <summary>
    /// args must hold two MagicTowerCombatObjectInfo values, left (player side) then right (enemy
    /// side); a logicObjectId of 0 shows the camp panel for that side instead of the single-object
    /// info panel.
    /// </summary>
    protected override void OnShowImp(params object[] args)
    {
        MagicTowerCombatObjectInfo left = (MagicTowerCombatObjectInfo)args[0];
        MagicTowerCombatObjectInfo right = (MagicTowerCombatObjectInfo)args[1];
        if (left.logicObjectId == 0)
        {
            PlayerComp.gameObject.SetActive(true);
            PlayerInfo.gameObject.SetActive(false);
        }
        else
        {
            PlayerComp.gameObject.SetActive(false);
            PlayerInfo.gameObject.SetActive(true);
            // The second argument is true only when the left object is the local player's own
            // role; the enemy side always passes false.
            PlayerInfo.Init(left, left.logicObjectId == Role.Instance.logicObjectId);
        }

        if (right.logicObjectId == 0)
        {
            EnemyComp.gameObject.SetActive(true);
            EnemyInfo.gameObject.SetActive(false);
        }
        else
        {
            EnemyComp.gameObject.SetActive(false);
            EnemyInfo.gameObject.SetActive(true);
            EnemyInfo.Init(right, false);
        }

        // combatLogs is cleared and given to the container once per show; the event handlers only
        // Add to it and then call RefreshLog.
        combatLogs.Clear();
        CombatLogContainer.initializeItem = (GameObject obj, object data) =>
        {
            obj.GetComponent<UILabel>().text = (string)data;
        };
        CombatLogContainer.listData = combatLogs;
        CombatLogContainer.Refresh();

        // The color caches restart for each fight, so color slots are handed out again from the
        // first one.
        selfColors.Clear();
        enemyColors.Clear();
        CanHide = false;
    }

    /// <summary>
    /// Combat-event handlers are live only while the panel is enabled; each registration here is
    /// matched by a removal in OnDisable, and the two lists must stay in step.
    /// </summary>
    void OnEnable()
    {
        EventManager.RegisterEventHandler<E_UseSkill>(OnUseSkill);
        EventManager.RegisterEventHandler<E_AttrChanged>(OnAttrChanged);
        EventManager.RegisterEventHandler<E_ShowDamageBoard>(OnShowDamageBoard);
        EventManager.RegisterEventHandler<E_Die>(OnDie);
    }

    void OnDisable()
    {
        EventManager.RemoveEventHandler<E_UseSkill>(OnUseSkill);
        EventManager.RemoveEventHandler<E_AttrChanged>(OnAttrChanged);
        EventManager.RemoveEventHandler<E_ShowDamageBoard>(OnShowDamageBoard);
        EventManager.RemoveEventHandler<E_Die>(OnDie);
    }

    private void OnUseSkill(E_UseSkill evt)
    {
        var skill = Table_Skill.getById(evt.skillId);
        if (skill == null)
        {
            return;
        }

        var log = GetName(evt.objId) + "使用了技能" + skill.Name + "。";
        combatLogs.Add(getColorLog(evt.objId, log));
        RefreshLog();
    }

    /// <summary>
    /// Tracks only objects shown in PlayerInfo or EnemyInfo. It stores the new HP or MP on the
    /// panel before comparing and logs only increases, because damage lines come from
    /// OnShowDamageBoard. For example, a stored HP of 80 and a creature HP of 95 logs a recovery of
    /// 15.
    /// </summary>
    private void OnAttrChanged(E_AttrChanged evt)
    {
        var logicObj = Singleton<LogicObjectManager>.instance.GetLogicObject(evt.logicObjectId);
        if (logicObj == null)
        {
            GameLog.Error("");
            return;
        }

        var creature = logicObj.GetComponent<Creature>();
        if (creature == null)
        {
            GameLog.Error("");
            return;
        }

        var info = GetInfoPanelByLogicObjectId(evt.logicObjectId);
        if (info == null)
        {
            return;
        }
        if (evt.changedAttrType == CreatureAttr.ATTR_HP)
        {
            int curHp = info.curHp;
            info.curHp = creature.HP;

            string log = "";
            if (creature.HP < curHp)
            {
                return;
            }
            else if (creature.HP > curHp)
            {
                log = creature.Name + "生命值恢复了" + (creature.HP - curHp) + "。";
            }
            else
            {
                return;
            }

            combatLogs.Add(getColorLog(evt.logicObjectId, log));
        }
        else if (evt.changedAttrType == CreatureAttr.ATTR_MP)
        {
            int curMp = info.curMp;
            info.curMp = creature.MP;

            string log = "";
            if (creature.MP < curMp)
            {
                return;
            }
            else if (creature.MP > curMp)
            {
                log = creature.Name + "恢复了魔力*" + (creature.MP - curMp) + "。";
            }
            else
            {
                return;
            }

            combatLogs.Add(getColorLog(evt.logicObjectId, log));
        }
        else
        {
            return;
        }

        RefreshLog();
    }

    /// <summary>
    /// Only HP-damage and MP-damage boards produce log lines; other board types are written to the
    /// Unity console and skipped.
    /// </summary>
    private void OnShowDamageBoard(E_ShowDamageBoard evt)
    {
        string log = "";
        if (evt.type == (int)DamageBoardType.DBT_Damage)
        {
            log = GetName(evt.objId) + "受到了伤害，生命值-" + evt.value + "。";
        }
        else if (evt.type == (int)DamageBoardType.DBT_MP)
        {
            log = GetName(evt.objId) + "受到了伤害，魔法值-" + evt.value + "。";
        }
        else
        {
            Debug.Log("ShowDamageBoard " + evt.type + " " + evt.value);
            return;
        }
        combatLogs.Add(getColorLog(evt.objId, log));
        RefreshLog();
    }

    /// <summary>
    /// The death line is logged for any object, but only the local player's role dying hides the
    /// panel (ignoring CanHide) and calls MagicTowerUtils.OnPlayerDead.
    /// </summary>
    private void OnDie(E_Die evt)
    {
        string log = GetName(evt.logicObjId) + "战败死亡。";
        combatLogs.Add(getColorLog(evt.logicObjId, log));
        RefreshLog();

        if (evt.logicObjId == Role.Instance.logicObjectId)
        {
            Hide();
            MagicTowerUtils.OnPlayerDead();
        }
    }

    private void OnFightFailed(int logicObjId)
    {
        string log = GetName(logicObjId) + "战败。";
        combatLogs.Add(getColorLog(logicObjId, log));
        RefreshLog();
    }

    /// <summary>
    /// Runs after each Add; when the content is taller than the view it drags to vertical amount 1
    /// (the bottom), so the newest line stays visible.
    /// </summary>
    private void RefreshLog()
    {
        CombatLogContainer.Refresh();
        if (CombatLogContainer.ItemScrollView.shouldMoveVertically)
        {
            CombatLogContainer.ItemScrollView.SetDragAmount(0, 1, false);
        }
    }

    /// <summary>
    /// PlayerInfo is checked first, so an id that matches both panels resolves to the player side;
    /// null means the object is on neither panel.
    /// </summary>
    private MagicTowerCombatObjectInfoPanel GetInfoPanelByLogicObjectId(int id)
    {
        if (PlayerInfo.logicObjectId == id)
        {
            return PlayerInfo;
        }
        else if(EnemyInfo.logicObjectId == id)
        {
            return EnemyInfo;
        }
        return null;
    }

    /// <summary>
    /// Returns an empty string when the object or its Creature is missing, so the log line still
    /// builds with a blank name; creatures that are neither Pet nor Player get a monster suffix.
    /// </summary>
    private string GetName(int logicObjId)
    {
        var logicObj = Singleton<LogicObjectManager>.instance.GetLogicObject(logicObjId);
        if (logicObj == null)
        {
            return "";
        }

        var creature = logicObj.GetComponent<Creature>();
        if (creature == null)
        {
            return "";
        }
        string name = creature.Name;
        if(creature.GetComponent<Pet>() == null &&creature.GetComponent<Player>()==null)
        {
            name += "·怪";
        }

        return name;
    }

    // 隐藏面板
    public void OnClickHide()
    {
        if(CanHide)
        {
            Hide();
        }
    }

    /// <summary>
    /// Log lines bound to CombatLogContainer in OnShowImp; each entry is already wrapped in color
    /// markup.
    /// </summary>
    private List<string> combatLogs = new List<string>();

    /// <summary>
    /// Per-fight caches that map a logic object id to its hex color, one cache per camp group, both
    /// cleared in OnShowImp.
    /// </summary>
    private Dictionary<int, string> selfColors = new Dictionary<int, string>();
    private Dictionary<int, string> enemyColors = new Dictionary<int, string>();

    // 获取有颜色的log
    private string getColorLog(int logicObjId, string log)
    {
        // Camp 1 uses the self palette and every other camp id uses the enemy palette; the result
        // is wrapped as [hex]text[-] color markup, and an object that cannot be found returns the
        // text uncolored.
        var logicObj = Singleton<LogicObjectManager>.instance.GetLogicObject(logicObjId);
        if (logicObj == null)
        {
            return log;
        }
        string color;
        if (logicObj.GetComponent<CampOwner>().CampId == 1)
        {
            color = getSelfColor(logicObjId);
        }
        else
        {
            color = getEnemyColor(logicObjId);
        }

        return "["+ color + "]" + log + "[-]";
    }

    // 根据角色id获取颜色
    private string getSelfColor(int logicObjId)
    {
        // The local role is always pure red and is not stored in selfColors, so it does not take
        // up an ally's slot.
        if(logicObjId == Role.Instance.logicObjectId)
        {
            return Expand.ColorToHex(new Color(1, 0, 0));
        }
        string color;
        if(selfColors.TryGetValue(logicObjId ,out color))
        {
            return color;
        }
        // Each new ally shifts from red toward green by 0.16 per slot: the first gets (0.84, 0.16,
        // 0) and the second (0.68, 0.32, 0).
        color = Expand.ColorToHex(new Color(1 - 0.16f *(selfColors.Count + 1), 0.16f * (selfColors.Count + 1),  0));
        selfColors.Add(logicObjId, color);
        return color;
    }

    private string getEnemyColor(int logicObjId)
    {
        string color;
        if(enemyColors.TryGetValue(logicObjId, out color))
        {
            return color;
        }
        // The first enemy id gets pure blue (0, 0, 1) and the second gets (0, 0.16, 0.84),
        // shifting toward green by 0.16 per new id.
        color = Expand.ColorToHex(new Color(0, 0.16f * (enemyColors.Count), 1 - 0.16f * (enemyColors.Count)));
        enemyColors.Add(logicObjId, color);
        return color;
    }
}
