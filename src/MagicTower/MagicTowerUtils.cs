/*
 * Static helpers for the magic-tower mode. They cover a grid path search over tower cells and the
 * revive dialog chain shown when the player dies. They also set cell icons, open pickers for a
 * target, pet, weapon or skill, count creatures by camp, and build skill and weapon text. The
 * public FindingPath wraps each cell in a NodeItem, and the private overload runs the search
 * through GetNodeItem, getDistanceNodes and generatePath. Each upgrade or combine cost text
 * builder has a matching HasEnough check that reads the same table columns and compares them with
 * RolePackage counts.
 */
using System.Collections.Generic;
using System;
using hcore;

public class MagicTowerUtils
{
    /// <summary>
    /// The grid size sets both the neighbour bounds in the path search and the row-major index in
    /// GetNodeItem: 29 by 19 gives 551 cells.
    /// </summary>
    public static int TowerWidth = 29;
    public static int TowerHeight = 19;
    public static int MaxLevel = 100; 
    public static int SpriteLevel = 20;

    /// <summary>
    /// Each member equals a MagicTowerNodeTypeDef value, so casting between the two keeps the
    /// meaning.
    /// </summary>
    public enum MAGIC_TOWER_TYPE
    {
        BLOCK = MagicTowerNodeTypeDef.Block,
        ROAD = MagicTowerNodeTypeDef.Road,
        ITEM = MagicTowerNodeTypeDef.Item,
        MONSTER = MagicTowerNodeTypeDef.Monster,
    }

    // --------- FindingPath ---------
    public class NodeItem
    {
        /// <summary>
        /// gCost is the cost of the best route found so far from the start, and hCost is the
        /// estimate from getDistanceNodes to the end. Both start at 0 because new nodes are built
        /// on each public FindingPath call.
        /// </summary>
        public int gCost;
        public int hCost;
        public MagicTowerCellItem item;
        /// <summary>
        /// Set to the node this one was reached from on its cheapest route, so generatePath can
        /// walk back from the end to the start.
        /// </summary>
        public NodeItem parent;
        public int x
        {
            get
            {
                return item.x;
            }
        }
        public int y
        {
            get
            {
                return item.y;
            }
        }
        /// <summary>
        /// The search uses this sum to pick the next node from the open list.
        /// </summary>
        public int fCost
        {
            get
            {
                return gCost + hCost;
            }
        }
        public bool canWalk
        {
            get
            {
                return item.canMoveTo;
            }
        }
        public NodeItem(MagicTowerCellItem item)
        {
            this.item = item;
        }
    }

    /// <summary>
    /// Wraps every cell in a fresh NodeItem so search state never carries over between calls.
    /// allItems must be in row-major order (index = y * TowerWidth + x) because nodes are found by
    /// position. It returns the route's cells after the start cell, or an empty list when there is
    /// no route.
    /// </summary>
    public static List<MagicTowerCellItem> FindingPath(List<MagicTowerCellItem> allItems, int srcX, int srcY, int dstX, int dstY)
    {
        List<NodeItem> allNodes = new List<NodeItem>();
        foreach (MagicTowerCellItem item in allItems)
            allNodes.Add(new NodeItem(item));
        return FindingPath(allNodes, srcX, srcY, dstX, dstY);
    }

    /// <summary>
    /// Runs the grid search with four-way moves. The open list holds nodes found but not yet
    /// expanded; the closed set holds expanded ones. The search stops when the end node is taken
    /// off the open list or when the open list runs out.
    /// </summary>
    static List<MagicTowerCellItem> FindingPath(List<NodeItem> allNodes, int srcX, int srcY, int dstX, int dstY)
    {
        NodeItem startNode = GetNodeItem(allNodes, srcX, srcY);
        NodeItem endNode = GetNodeItem(allNodes, dstX, dstY);
        List<NodeItem> openList = new List<NodeItem>();
        HashSet<NodeItem> closedSet = new HashSet<NodeItem>();
        openList.Add(startNode);
        // Each pass scans the whole open list for its best node, so one pass costs time linear in
        // the list's size.
        while (openList.Count > 0)
        {
            NodeItem currentItem = openList[0];
            for (int i = 0, icount = openList.Count; i < icount; i++)
            {
                // The lowest fCost is picked; on equal fCost, the lower hCost.
                if (openList[i].fCost < currentItem.fCost || openList[i].fCost == currentItem.fCost && openList[i].hCost < currentItem.hCost)
                {
                    currentItem = openList[i];
                }
            }
            // Once expanded, a node goes into the closed set so later neighbour checks skip it.
            openList.Remove(currentItem);
            closedSet.Add(currentItem);
            // Reaching the end is checked on removal, not on discovery, so the route is built only
            // when the end node has the lowest fCost in the open list.
            if (currentItem == endNode)
            {
                return generatePath(startNode, endNode);
            }
            // Only left, right, up and down are added, each inside the TowerWidth by TowerHeight
            // bounds, so the search never moves diagonally.
            List<NodeItem> neighbours = new List<NodeItem>();
            if (currentItem.x - 1 >= 0)
                neighbours.Add(GetNodeItem(allNodes, currentItem.x - 1, currentItem.y));
            if (currentItem.x + 1 < TowerWidth)
                neighbours.Add(GetNodeItem(allNodes, currentItem.x + 1, currentItem.y));
            if (currentItem.y - 1 >= 0)
                neighbours.Add(GetNodeItem(allNodes, currentItem.x, currentItem.y - 1));
            if (currentItem.y + 1 < TowerHeight)
                neighbours.Add(GetNodeItem(allNodes, currentItem.x, currentItem.y + 1));
            foreach (NodeItem neighbour in neighbours)
            {
                // A cell that can't be moved to is never entered. If the destination itself is
                // such a cell, the search ends with an empty path, unless the start and end are
                // the same cell.
                if (!neighbour.canWalk || closedSet.Contains(neighbour))
                {
                    continue;
                }
                // Neighbours always differ by one step on one axis, so getDistanceNodes adds 10
                // per move here.
                int newCost = currentItem.gCost + getDistanceNodes(currentItem, neighbour);
                // A node not yet in the open list still has gCost 0. The Contains test is what
                // lets it be set the first time, because newCost is never below 0.
                if (newCost < neighbour.gCost || !openList.Contains(neighbour))
                {
                    neighbour.gCost = newCost;
                    // The end node's position feeds the estimate, so nodes closer to the
                    // destination get lower fCost and are tried first.
                    neighbour.hCost = getDistanceNodes(neighbour, endNode);
                    neighbour.parent = currentItem;

                    if (!openList.Contains(neighbour))
                        openList.Add(neighbour);
                }
            }
        }

        // The open list emptied without reaching the end, so a null end makes generatePath return
        // an empty list.
        return generatePath(startNode, null);
    }

    /// <summary>
    /// Example: x 2, y 1 gives index 1 * 29 + 2 = 31. Coordinates outside the grid would index past
    /// the list.
    /// </summary>
    static NodeItem GetNodeItem(List<NodeItem> allNodes, int x, int y)
    {
        return allNodes[y * TowerWidth + x];
    }

    /// <summary>
    /// Follows parent links from the end back to the start. The start cell is left out and the end
    /// cell is kept, then the list is reversed so the first entry is the step next to the start. If
    /// start equals end, the loop never runs and the path is empty.
    /// </summary>
    static List<MagicTowerCellItem> generatePath(NodeItem startNode, NodeItem endNode)
    {
        List<MagicTowerCellItem> path = new List<MagicTowerCellItem>();
        if (endNode != null)
        {
            NodeItem curNode = endNode;
            while (curNode != startNode)
            {
                path.Add(curNode.item);
                curNode = curNode.parent;
            }
            path.Reverse();
        }
        return path;
    }

    /// <summary>
    /// Diagonal distance with 14 per diagonal step and 10 per straight step. Example: dx 3, dy 1
    /// gives 14 * 1 + 10 * 2 = 34.
    /// </summary>
    static int getDistanceNodes(NodeItem a, NodeItem b)
    {
        int cntX = Math.Abs(a.x - b.x);
        int cntY = Math.Abs(a.y - b.y);
        if (cntX > cntY)
            return 14 * cntY + 10 * (cntX - cntY);
        return 14 * cntX + 10 * (cntY - cntX);
    }
    
    /// <summary>
    /// Shows nested confirm popups. The first accept branch revives by sending MsgMagicTowerRelive
    /// with first true. The decline branch asks again and, if confirmed, sends it with first false
    /// and shows a notice whose two buttons both quit the application. Declining the second popup
    /// also quits.
    /// </summary>
    public static void OnPlayerDead()
    {
        int level = RoleMagicTower.Instance.Level;
        // The revive item changes with every ten tower levels. Example: level 35 gives 102000160 +
        // 3.
        int itemId = 102000160 + level / 10;
        if (RolePackage.Instance.hasEnoughItem(itemId, 1))
        {
            EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("您的角色已经死亡，是否消耗一个" + Table_Item.getById(itemId).Name + "进行复活？", () => {
                // Accepting consumes the revive item through the simulated relive message with
                // first set to true.
                RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerRelive(first: true));
            }, () => {
                // This second confirmation guards the reset path, which sends first false.
                EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("该操作会将您的角色重置到初始状态，并且不可恢复，是否继续？", () => {
                    RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerRelive(first: false));
                    EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("该操作将在游戏重启后生效", () => {
                        UnityEngine.Application.Quit();
                    }, () => {
                        UnityEngine.Application.Quit();
                    }, true));
                }, () => {
                    UnityEngine.Application.Quit();
                }, true));
            }, true));
        }
        else
        {
            // (level - 1) / 10 is integer division, so the price doubles every ten levels and
            // rises 10% per level within each band. Examples: level 1 costs 100, level 10 costs
            // 190, level 11 costs 200, and level 25 costs 4 * 100 * 1.4 = 560.
            int cost = (int)(Math.Pow(2, (level - 1) / 10) * 100 * (1 + ((level - 1) % 10) / 10.0f));
            EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("您的角色已经死亡，花费" + cost + "钻石可以复活，否则您的角色将重置到初始状态，是否确认复活？", () => {
                // The diamond balance is checked only when the player accepts. With too few
                // diamonds, a popup appears whose two buttons both quit, and no relive message is
                // sent.
                if (Role.Instance.RoleData.diamond < cost)
                {
                    EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("#98", () => {
                        UnityEngine.Application.Quit();
                    }, () => {
                        UnityEngine.Application.Quit();
                    }, true));
                    return;
                }
                RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerRelive(first: true));
            }, () => {
                EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("该操作会将您的角色重置到初始状态，并且不可恢复，是否继续？", () => {
                    RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerRelive(first: false));
                    EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm("该操作将在游戏重启后生效", () => {
                        UnityEngine.Application.Quit();
                    }, () => {
                        UnityEngine.Application.Quit();
                    }, true));
                }, () => {
                    UnityEngine.Application.Quit();
                }, true));
            }, true));
        }
    }

    // --------- Misc ---------
    public static bool isNeighbour(MagicTowerPlayerItem pos1, MagicTowerCellItem pos2)
    {
        // The third test rules out diagonals: (1,0) gives 1 and passes, (1,1) gives 2 and (1,-1)
        // gives 0, so both fail. The same position gives 0 and also fails, so only cells sharing
        // an edge count.
        return Math.Abs(pos1.x - pos2.x) <= 1 && Math.Abs(pos1.y - pos2.y) <= 1 && Math.Abs(pos1.x - pos2.x + pos1.y - pos2.y) == 1;
    }

    // -------- icon ----------

    public static void SetCellIcon(UITexture ItemTexture, UITextureAnimation Animation, Table_MagicTowerNode nodeTable)
    {
        // The animation is turned off before any early return, so a null or broken entry leaves it
        // disabled and the texture unchanged.
        Animation.enabled = false;
        if (nodeTable == null)
            return;
        if (nodeTable.Type == (int)MagicTowerNodeTypeDef.Monster) // 怪物
        {
            // For monsters, parameter 0 is a Table_GameObject id. Its CreatureId gives the
            // Table_Creature whose HeadIcon names the texture. A missing row at either step logs
            // an error and returns.
            var tableMonster = Table_GameObject.getById(nodeTable.getParamByIndex(0));
            if (tableMonster == null)
            {
                GameLog.Error("monster not found!" + nodeTable.getParamByIndex(0));
                return;
            }
            var tableCreature = Table_Creature.getById(tableMonster.CreatureId);
            if (tableCreature == null)
            {
                GameLog.Error("monster creature not found!" + tableMonster.CreatureId);
                return;
            }
            // The texture is loaded asynchronously, so mainTexture changes only when the callback
            // runs, after this method has returned.
            Singleton<AssetLoader>.instance.LoadTexture("UI/Texture/MagicTower/Monster/" + tableCreature.HeadIcon, obj => {
                ItemTexture.mainTexture = obj;
            });
        }
        else if (nodeTable.Type == (int)MagicTowerNodeTypeDef.Item) // 道具
        {            
            // For items, parameter 0 is passed as the item id to the shared item icon helper.
            IconUtils.SetItemIcon(ItemTexture, nodeTable.getParamByIndex(0), null);
        }
        else
        {
            // Cells that are neither monster nor item use the node table's own Icon.
            ItemTexture.mainTexture = IconUtils.GetTexture(nodeTable.Icon);
        }
    }

    /// <summary>
    /// The name list and the uuid list are filled in step, so the index chosen in the UI picks the
    /// matching uuid.
    /// </summary>
    public static void ChooseTarget(Action<long> callback)
    {
        List<string> uiItems = new List<string>();
        List<long> uuids = new List<long>();
        // The player's own entry always comes first, using RoleMagicTower's uuid rather than a
        // package item uuid.
        uiItems.Add(Role.Instance.Name);
        uuids.Add(RoleMagicTower.Instance.Uuid);
        foreach (var item in RolePetPackage.Instance.getItemsByClass((int)enItemClassify.EICLASSIFY_PET))
        {
            ItemPet pet = (ItemPet)item;
            // Dead pets are left out here.
            if (pet.die)
                continue;
            uiItems.Add(pet.Name);
            uuids.Add(item.ItemUuid);
        }
        ChooseFromListUIBehavior.ShowMagicTower("选择目标", uiItems, (index) => {
            callback(uuids[index]);
        });
    }

    /// <summary>
    /// Unlike ChooseTarget, every pet is listed, dead or not, and the player is not offered.
    /// </summary>
    public static void ChoosePet(Action<long> callback)
    {
        List<string> uiItems = new List<string>();
        List<long> uuids = new List<long>();
        foreach (var item in RolePetPackage.Instance.getItemsByClass((int)enItemClassify.EICLASSIFY_PET))
        {
            ItemPet pet = (ItemPet)item;
            uiItems.Add(pet.Name);
            uuids.Add(item.ItemUuid);
        }
        ChooseFromListUIBehavior.ShowMagicTower("选择魔宠", uiItems, (index) => {
            callback(uuids[index]);
        });
    }

    /// <summary>
    /// Entries are labelled with the weapon table's Name and return the weapon item's uuid.
    /// </summary>
    public static void ChooseWeapon(Action<long> callback)
    {
        List<string> uiItems = new List<string>();
        List<long> uuids = new List<long>();
        foreach (var item in RoleWeaponPackage.Instance.getItemsByClass((int)enItemClassify.EICLASSIFY_WEAPON))
        {
            uiItems.Add(item.Table.Name);
            uuids.Add(item.ItemUuid);
        }
        ChooseFromListUIBehavior.ShowMagicTower("选择装备", uiItems, (index) => {
            callback(uuids[index]);
        });
    }

    /// <summary>
    /// Only skills whose OwnerUuid equals ownerUuid are listed, and each is labelled with its
    /// Table_Skill name.
    /// </summary>
    public static void ChooseSkill(long ownerUuid, Action<long> callback)
    {
        List<string> uiItems = new List<string>();
        List<long> uuids = new List<long>();
        foreach (var item in RoleSkillPackage.Instance.getItemsByClass((int)enItemClassify.EICLASSIFY_SKILL))
        {
            if (item.OwnerUuid != ownerUuid)
                continue;
            ItemSkill skill = (ItemSkill)item;
            uiItems.Add(Table_Skill.getById(skill.skillId).Name);
            uuids.Add(item.ItemUuid);
        }
        ChooseFromListUIBehavior.ShowMagicTower("选择装备", uiItems, (index) => {
            callback(uuids[index]);
        });
    }

    /// <summary>
    /// Counts logic objects that have both a Creature component and a CampOwner whose CampId equals
    /// campId. Objects without a CampOwner are never counted.
    /// </summary>
    public static int GetCompCreatureCount(int campId)
    {
        int count = 0;
        foreach (LogicObject obj in LogicObjectManager.instance.AllLogicObjects.Values)
        {
            if (obj.GetComponent<Creature>() != null)
            {
                CampOwner campOwner = obj.GetComponent<CampOwner>();
                if (campOwner != null && campOwner.CampId == campId)
                    ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// Replaces the placeholders {ie1} to {ie4} in the skill's Desc with values from
    /// Table_SkillEnhance at skillLevel. The character right after the digit picks the format: p,
    /// s, + or a plain closing brace.
    /// </summary>
    public static string GetSkillDesc(int skillId, int skillLevel)
    {
        Table_Skill tableSkill = Table_Skill.getById(skillId);
        Table_SkillEnhance tableSkillEnhance = Table_SkillEnhance.getById(skillId);
        // Returns the largest ContinueTime among the impacts listed for this skill, or 0 if there
        // are none. Only the s format uses it.
        Func<int> getDuration = () => {
            int maxDur = 0;
            List<Table_SkillImpact> listImpacts = Table_SkillImpact.getListById(tableSkill.SkillImpactId);
            foreach (Table_SkillImpact skillImpact in listImpacts)
            {
                Table_Impact impact = Table_Impact.getById(skillImpact.ImpactId);
                if (maxDur < impact.ContinueTime)
                    maxDur = impact.ContinueTime;
            }
            return maxDur;
        };
        // Reads a four-character reference such as i2p3: the second character is a 1-based impact
        // index into this skill's impact list, and the fourth is a 1-based parameter index on that
        // impact. A malformed prefix or an impact index past the list's end logs an error and
        // gives 0.
        Func<string, int> getAdd = (param) => {
            if (param[0] != 'i' || param[2] != 'p')
            {
                GameLog.Error("invalid add type!");
                return 0;
            }
            List<Table_SkillImpact> listImpacts = Table_SkillImpact.getListById(tableSkill.SkillImpactId);
            // Only single digits are read, so an index can run from 1 to 9 at most.
            int idxImpact = Int32.Parse(param[1].ToString());
            int idxAdd = Int32.Parse(param[3].ToString());
            if (idxImpact -1 >= listImpacts.Count)
            {
                GameLog.Error("invalid impact index!");
                return 0;
            }
            Table_Impact impact = Table_Impact.getById(listImpacts[idxImpact -1].ImpactId);
            return impact.getParamValue_ByIndex(idxAdd - 1);
        };

        string origDesc = tableSkill.Desc;
        string desc = origDesc;
        // The search stops at the first missing index, so an {ie3} is never filled if there is no
        // {ie2}.
        for (int i=1; i<=4; ++i)
        {
            int idxBegin = origDesc.IndexOf("{ie" + i);
            if(idxBegin == -1)
            {
                break;
            }
            // This is reached only once a placeholder exists. Since the enhance row is the same on
            // every pass, the description comes back unchanged.
            if (tableSkillEnhance == null)
            {
                GameLog.Error("skill enhance not found!");
                return desc;
            }
            // Positions come from origDesc, which is never edited, so they stay valid while desc
            // is rewritten. Replace changes every copy of the same placeholder.
            int idxEnd = origDesc.IndexOf("}", idxBegin);
            string subStr = origDesc.Substring(idxBegin, idxEnd - idxBegin + 1);
            // Placeholder ieN reads enhance value index N - 1.
            int effect = SimulationUtil.parseComplexValue(tableSkillEnhance.getImpactEnhanceValueByIndex(i - 1), 0, skillLevel);
            // idxBegin + 4 is the character after "{ieN". In {ie2p+i1p3}, for example, it is p,
            // the plus sign is at + 5, and the reference i1p3 runs from + 6 to the closing brace.
            if (origDesc[idxBegin + 4] == 'p')
            {
                int addValue = 0;
                // The p form shows (effect + add) / 100 as an absolute value. Example: effect 1500
                // with no add shows 15; with an add of 250 it shows 17.5.
                if (origDesc[idxBegin + 5] == '+')
                {
                    string paramStr = origDesc.Substring(idxBegin + 6, idxEnd - idxBegin - 6);
                    addValue = getAdd(paramStr);
                }
                float val = (effect + addValue) / 100.0f;
                if (val < 0) val = -val;
                // The p form writes a float, so its text follows the float's default ToString.
                desc = desc.Replace(subStr, val.ToString());
            }
            else if (origDesc[idxBegin+4] == 's')
            {
                // The integer division by 100 runs before the float division, so precision below
                // the hundreds is dropped. Example: 3000 + 500 = 3500, which gives 35, then 3.5.
                float timeSec = (getDuration() + effect) / 100 / 10.0f;
                desc = desc.Replace(subStr, timeSec.ToString());
            }
            else if(origDesc[idxBegin+4] == '+')
            {
                // In the + form, the reference starts right after the plus sign, and the absolute
                // sum of effect and the referenced impact parameter is written as an integer.
                string paramStr = origDesc.Substring(idxBegin + 5, idxEnd - idxBegin - 5);
                effect += getAdd(paramStr);
                if (effect < 0)
                    effect = -effect;
                desc = desc.Replace(subStr, effect.ToString());
            }
            else if (origDesc[idxBegin + 4] == '}')
            {
                // The plain form writes the absolute effect value.
                if (effect < 0)
                    effect = -effect;
                desc = desc.Replace(subStr, effect.ToString());
            }
        }
        return desc;
    }

    /// <summary>
    /// Builds a cost clause, then GetSkillDesc, then the cooldown. If SkillCost is null, the
    /// leading word is followed straight by the comma.
    /// </summary>
    public static string GetSkillFullDesc(int skillId, int skillLevel)
    {
        string desc = "消耗";
        Table_Skill tableSkill = Table_Skill.getById(skillId);
        // Cost entries are read in order until a type of -1. Entries after the first are joined
        // with an enumeration comma.
        for (int i = 0; tableSkill.SkillCost != null && i < tableSkill.SkillCost.GetDelTypeCount(); ++i)
        {
            int costType = tableSkill.SkillCost.getDelTypeByIndex(i);
            // The amount is worked out before the -1 check, so it is also computed for the end
            // marker.
            int num = SimulationUtil.parseComplexValue(tableSkill.SkillCost.getDelNumByIndex(i), 0, skillLevel);
            // A cost type of -1 ends the list.
            if (costType == -1)
                break;
            if (i > 0)
                desc += "、";
            if (costType == (int)enMagicTowerCostType.MAGIC_TOWER_COST_TYPE_HP_CURR) // 生命
                desc += num + "点生命";
            else if (costType == (int)enMagicTowerCostType.MAGIC_TOWER_COST_TYPE_RAGE_CURR) // 魔力
                desc += num + "点魔力";
            else if (costType == (int)enMagicTowerCostType.MAGIC_TOWER_COST_TYPE_SPIRIT_CURR) // 精神
                desc += num + "点精神";
        }
        // The comma is added even when no cost entries were written.
        desc += "，";
        desc += GetSkillDesc(skillId, skillLevel);
        // CooldownTime / 1000 is integer division: 2500 shows as 2.
        desc += "冷却时间" + tableSkill.CooldownTime / 1000 + "秒。";
        return desc;
    }

    /// <summary>
    /// The same as GetSkillFullDesc, but without the cost clause.
    /// </summary>
    public static string GetSkillDesc2(int skillId, int skillLevel)
    {
        Table_Skill tableSkill = Table_Skill.getById(skillId);
        return GetSkillDesc(skillId, skillLevel) + "冷却时间" + tableSkill.CooldownTime / 1000 + "秒。";
    }

    /// <summary>
    /// Maps the seven combat attribute constants to display names, and any other value to a
    /// fallback name.
    /// </summary>
    public static string GetCombatAttrName(int combatAttr)
    {
        switch(combatAttr)
        {
            case CombatAttrTypeDef.HAttack:
                return "物理攻击";
            case CombatAttrTypeDef.HDefense:
                return "物理防御";
            case CombatAttrTypeDef.MAttack:
                return "魔法攻击";
            case CombatAttrTypeDef.MDefense:
                return "魔法防御";
            case CombatAttrTypeDef.SAttack:
                return "精神攻击";
            case CombatAttrTypeDef.SDefense:
                return "精神防御";
            case CombatAttrTypeDef.Agility:
                return "敏捷";
        }
        return "未知属性";
    }

    /// <summary>
    /// Lists each combat attribute bonus for the weapon at weaponLevel as name+value, joined by
    /// enumeration commas.
    /// </summary>
    public static string GetWeaponDesc(int weaponId, int weaponLevel)
    {
        string desc = "";
        Table_WeaponEnhance tableWeaponEnhance = Table_WeaponEnhance.getById(weaponId);
        for (int i = 0; i < tableWeaponEnhance.GetCombatAttrTypeCount(); ++i)
        {
            int combatAttr = tableWeaponEnhance.getCombatAttrTypeByIndex(i);
            // A type of -1 ends the list.
            if(combatAttr == -1)
            {
                break;
            }
            if(i != 0)
            {
                desc += "、";
            }
            // Each bonus value comes from the refix value for weaponLevel.
            int val = SimulationUtil.parseComplexValue(tableWeaponEnhance.getCombatAttrRefixValueByIndex(i), 0, weaponLevel);
            desc += GetCombatAttrName(combatAttr) + "+" + val;
        }
        return desc;
    }

    /// <summary>
    /// Lists each enhance cost item as name(needed/held) when RolePackage exists, or name*needed
    /// without it. A missing enhance row gives an empty string.
    /// </summary>
    public static string GetSkillEnhanceCostDesc(int skillId, int skillLevel)
    {
        string desc = "";
        Table_SkillEnhance tableSkillEnhance = Table_SkillEnhance.getById(skillId);
        if (tableSkillEnhance == null)
            return "";
        for (int i = 0; i < tableSkillEnhance.GetCostItemIdCount(); ++i)
        {
            int costItem = SimulationUtil.parseItemId(tableSkillEnhance.getCostItemIdByIndex(i), skillLevel);
            // The list stops at the first id that is 0 or negative.
            if (costItem <= 0)
                break;
            if (i != 0) 
                desc += "、";
            int costItemCount = SimulationUtil.parseComplexValue(tableSkillEnhance.getCostItemCountByIndex(i), 0, skillLevel);
            Table_Item tableItem = Table_Item.getById(costItem);
            // Without a package instance there is no held count, so only the needed count is
            // shown.
            if (RolePackage.Instance != null)
                desc += tableItem.Name + "(" + costItemCount + "/" + RolePackage.Instance.getItemCount(costItem) + ")";
            else
                desc += tableItem.Name + "*" + costItemCount;
        }
        return desc;
    }

    /// <summary>
    /// Combine costs are incremental: the count for the step from the current level to
    /// dstSkillLevel. The format matches GetSkillEnhanceCostDesc.
    /// </summary>
    public static string GetSkillCombineCostDesc(ItemSkill itemSkill, int dstSkillLevel)
    {
        string desc = "";
        Table_SkillExt tableSkillExt = Table_SkillExt.getById(itemSkill.skillId);
        for (int i = 0; i < tableSkillExt.GetCombineRequireItemIdCount(); ++i)
        {
            int costItem = tableSkillExt.getCombineRequireItemIdByIndex(i);
            if (costItem <= 0)
                break;
            if (i != 0)
                desc += "、";
            // Both lookups use level - 1, and the cost is their difference. Example: 30 needed by
            // dst - 1 and 10 by current - 1 gives 20.
            int costItemCount = SimulationUtil.parseComplexValue(tableSkillExt.getCombineRequireItemCountByIndex(i), 0, dstSkillLevel - 1) - SimulationUtil.parseComplexValue(tableSkillExt.getCombineRequireItemCountByIndex(i), 0, itemSkill.level - 1);
            // A difference of 0 is still shown as 1, so every listed item costs at least one.
            if (costItemCount == 0)
                costItemCount = 1;
            Table_Item tableItem = Table_Item.getById(costItem);
            if (RolePackage.Instance != null)
                desc += tableItem.Name + "(" + costItemCount + "/" + RolePackage.Instance.getItemCount(costItem) + ")";
            else
                desc += tableItem.Name + "*" + costItemCount;
            
        }
        return desc;
    }

    /// <summary>
    /// Same as GetSkillEnhanceCostDesc, but for weapon enhance rows at weaponLevel, with no check
    /// for a missing row.
    /// </summary>
    public static string GetWeaponEnhanceCostDesc(int weaponId, int weaponLevel)
    {
        string desc = "";
        Table_WeaponEnhance tableWeaponEnhance = Table_WeaponEnhance.getById(weaponId);
        for (int i = 0; i < tableWeaponEnhance.GetCostItemIdCount(); ++i)
        {
            int costItem = SimulationUtil.parseItemId(tableWeaponEnhance.getCostItemIdByIndex(i), weaponLevel);
            if (costItem <= 0)
                break;
            if (i != 0)
                desc += "、";
            int costItemCount = SimulationUtil.parseComplexValue(tableWeaponEnhance.getCostItemCountByIndex(i), 0, weaponLevel);
            Table_Item tableItem = Table_Item.getById(costItem);
            if (RolePackage.Instance != null)
                desc += tableItem.Name + "(" + costItemCount + "/" + RolePackage.Instance.getItemCount(costItem) + ")";
            else
                desc += tableItem.Name + "*" + costItemCount;
        }
        return desc;
    }

    /// <summary>
    /// Same incremental count as GetSkillCombineCostDesc, but for weapon combine rows.
    /// </summary>
    public static string GetWeaponCombineCostDesc(ItemWeapon itemWeapon, int dstWeaponLevel)
    {
        string desc = "";
        Table_Weapon tableWeapon = Table_Weapon.getById(itemWeapon.weaponId);
        for (int i = 0; i < tableWeapon.GetCombineRequireItemIdCount(); ++i)
        {
            int costItem = tableWeapon.getCombineRequireItemIdByIndex(i);
            if (costItem <= 0)
                break;
            if (i != 0)
                desc += "、";
            int costItemCount = SimulationUtil.parseComplexValue(tableWeapon.getCombineRequireItemCountByIndex(i), 0, dstWeaponLevel - 1) - SimulationUtil.parseComplexValue(tableWeapon.getCombineRequireItemCountByIndex(i), 0, itemWeapon.level - 1);
            if (costItemCount == 0)
                costItemCount = 1;
            Table_Item tableItem = Table_Item.getById(costItem);
            if (RolePackage.Instance != null)
                desc += tableItem.Name + "(" + costItemCount + "/" + RolePackage.Instance.getItemCount(costItem) + ")";
            else
                desc += tableItem.Name + "*" + costItemCount;
        }
        return desc;
    }

    /// <summary>
    /// Same incremental count as the other combine costs, for pet rows, plus skillAddition on the
    /// pet experience item.
    /// </summary>
    public static string GetPetCombineCostDesc(ItemPet itemPet, int dstPetLevel, int skillAddition)
    {
        string desc = "";
        Table_Pet tablePet = Table_Pet.getById(itemPet.petData.petId);
        for (int i = 0; i < tablePet.GetCombineRequireItemIdCount(); ++i)
        {
            int costItem = tablePet.getCombineRequireItemIdByIndex(i);
            if (costItem <= 0)
                break;
            if (i != 0)
                desc += "、";
            int costItemCount = SimulationUtil.parseComplexValue(tablePet.getCombineRequireItemCountByIndex(i), 0, dstPetLevel - 1) - SimulationUtil.parseComplexValue(tablePet.getCombineRequireItemCountByIndex(i), 0, itemPet.level - 1);
            // The extra amount is added before the 0-to-1 rule, so an added amount can lift a zero
            // difference on its own.
            if (costItem == (int)enMagicTowerItemEnum.ITEM_PET_EXP)
                costItemCount += skillAddition;
            if (costItemCount == 0)
                costItemCount = 1;
            Table_Item tableItem = Table_Item.getById(costItem);
            if (RolePackage.Instance != null)
                desc += tableItem.Name + "(" + costItemCount + "/" + RolePackage.Instance.getItemCount(costItem) + ")";
            else
                desc += tableItem.Name + "*" + costItemCount;
        }
        return desc;
    }

    /// <summary>
    /// Returns false at the first cost item the package holds fewer of than needed, and true when
    /// all are met or none are listed.
    /// </summary>
    public static bool HasEnoughSkillEnhanceCostItem(int skillId, int skillLevel)
    {
        Table_SkillEnhance tableSkillEnhance = Table_SkillEnhance.getById(skillId);
        for (int i = 0; i < tableSkillEnhance.GetCostItemIdCount(); ++i)
        {
            int costItem = SimulationUtil.parseItemId(tableSkillEnhance.getCostItemIdByIndex(i), skillLevel);
            // Unlike the description builder, only an id of exactly -1 ends the list here.
            if (costItem == -1)
            {
                break;
            }
            int costItemCount = SimulationUtil.parseComplexValue(tableSkillEnhance.getCostItemCountByIndex(i), 0, skillLevel);
            // Needed counts are the same ones GetSkillEnhanceCostDesc shows.
            if (RolePackage.Instance.getItemCount(costItem) < costItemCount)
                return false;
        }
        return true;
    }
    
    /// <summary>
    /// Uses the same incremental count and 0-to-1 rule as GetSkillCombineCostDesc, ending the list
    /// only at -1.
    /// </summary>
    public static bool HasEnoughSkillCombineCostItem(ItemSkill itemSkill, int dstSkillLevel)
    {
        Table_SkillExt tableSkillExt = Table_SkillExt.getById(itemSkill.skillId);
        for (int i = 0; i < tableSkillExt.GetCombineRequireItemIdCount(); ++i)
        {
            int costItem = tableSkillExt.getCombineRequireItemIdByIndex(i);
            if (costItem == -1)
            {
                break;
            }
            int costItemCount = SimulationUtil.parseComplexValue(tableSkillExt.getCombineRequireItemCountByIndex(i), 0, dstSkillLevel - 1) - SimulationUtil.parseComplexValue(tableSkillExt.getCombineRequireItemCountByIndex(i), 0, itemSkill.level - 1);
            if (costItemCount == 0)
                costItemCount = 1;
            if (RolePackage.Instance.getItemCount(costItem) < costItemCount)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Weapon version of HasEnoughSkillEnhanceCostItem, matching GetWeaponEnhanceCostDesc.
    /// </summary>
    public static bool HasEnoughWeaponEnhanceCostItem(int weaponId, int weaponLevel)
    {
        Table_WeaponEnhance tableWeaponEnhance = Table_WeaponEnhance.getById(weaponId);
        for (int i = 0; i < tableWeaponEnhance.GetCostItemIdCount(); ++i)
        {
            int costItem = SimulationUtil.parseItemId(tableWeaponEnhance.getCostItemIdByIndex(i), weaponLevel);
            if (costItem == -1)
            {
                break;
            }
            int costItemCount = SimulationUtil.parseComplexValue(tableWeaponEnhance.getCostItemCountByIndex(i), 0, weaponLevel);
            if (RolePackage.Instance.getItemCount(costItem) < costItemCount)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Weapon version of the combine check, matching GetWeaponCombineCostDesc.
    /// </summary>
    public static bool HasEnoughWeaponCombineCostItem(ItemWeapon itemWeapon, int dstWeaponLevel)
    {
        Table_Weapon tableWeapon = Table_Weapon.getById(itemWeapon.weaponId);
        for (int i = 0; i < tableWeapon.GetCombineRequireItemIdCount(); ++i)
        {
            int costItem = tableWeapon.getCombineRequireItemIdByIndex(i);
            if (costItem == -1)
            {
                break;
            }
            int costItemCount = SimulationUtil.parseComplexValue(tableWeapon.getCombineRequireItemCountByIndex(i), 0, dstWeaponLevel - 1) - SimulationUtil.parseComplexValue(tableWeapon.getCombineRequireItemCountByIndex(i), 0, itemWeapon.level - 1);
            if (costItemCount == 0)
                costItemCount = 1;
            if (RolePackage.Instance.getItemCount(costItem) < costItemCount)
                return false;
        }
        return true;
    }
    /// <summary>
    /// Pet version of the combine check. skillAddition is added to the pet experience item before
    /// the 0-to-1 rule, as in GetPetCombineCostDesc.
    /// </summary>
    public static bool HasEnoughPetCombineCostItem(ItemPet itemPet, int dstPetLevel, int skillAddition)
    {
        Table_Pet tablePet = Table_Pet.getById(itemPet.petData.petId);
        for (int i = 0; i < tablePet.GetCombineRequireItemIdCount(); ++i)
        {
            int costItem = tablePet.getCombineRequireItemIdByIndex(i);
            if (costItem == -1)
            {
                break;
            }
            int costItemCount = SimulationUtil.parseComplexValue(tablePet.getCombineRequireItemCountByIndex(i), 0, dstPetLevel - 1) - SimulationUtil.parseComplexValue(tablePet.getCombineRequireItemCountByIndex(i), 0, itemPet.level - 1);
            if (costItem == (int)enMagicTowerItemEnum.ITEM_PET_EXP)
                costItemCount += skillAddition;
            if (costItemCount == 0)
                costItemCount = 1;
            if (RolePackage.Instance.getItemCount(costItem) < costItemCount)
                return false;
        }
        return true;
    }

}
