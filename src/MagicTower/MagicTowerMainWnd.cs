/*
 * Runs the main magic tower map window. It builds the grid of cells from the level table, places
 * the player, and turns cell clicks into movement or server messages. At load, Init registers a
 * handler that opens the window on a player-enter message, plus event handlers that post notices
 * when the player gains something inside the tower scene. OnShowImp parses the level's MapData
 * into cell ids, sets the shared grid size in MagicTowerUtils, and fills the cells list, which
 * GetCell indexes as y * TowerWidth + x. OnClickItem uses that list for path finding. OnShow and
 * OnHide add and remove the explore handler, which marks cells and connected monster groups as
 * explored.
 */
using System.Collections.Generic;
using UnityEngine;
using FrameWork;
using FrameWork.Event;

public class MagicTowerMainWnd : SingletonUIBehaviour<MagicTowerMainWnd>
{
    public UIWarpContainer CellContainer;
    public MagicTowerPlayerItem PlayerItem;
    public UIToggle HideMenusToggle;
    public GameObject MenuRoot;
    public UILabel LevelLabel;
    /// <summary>
    /// Holds the level id taken from the z of the enter position. The up-stairs check also uses it
    /// to look up whether level id + 1 exists.
    /// </summary>
    public int CurLevelId = 1;
    public long MagicTowerRoleUuid;
    public Table_MagicTower tableMagicTower
    {
        get
        {
            return magicTowerTable;
        }
    }
    /// <summary>
    /// Filled in container item order by initializeItem, so index y * TowerWidth + x maps to the
    /// cell at (x, y). It is cleared at the start of each OnShowImp.
    /// </summary>
    private List<MagicTowerCellItem> cells = new List<MagicTowerCellItem>();
    private Table_MagicTower magicTowerTable;
    /// <summary>
    /// Holds the cell ids reported as explored. It starts as the list from the enter message, and
    /// the explore handler appends to it.
    /// </summary>
    public List<int> exploredNodes;
    /// <summary>
    /// When set, a click that finds no path still moves the player along a two-cell path from its
    /// current cell straight to the target.
    /// </summary>
    public bool MoveDirectly;

    [InitOnLoadAttribute]
    static void Init()
    {
        // Nothing happens outside the magic tower scene. Both branches open the window with the
        // same first three arguments. The last argument tells OnShowImp whether the window was
        // already showing, which decides whether the player is placed at once or through a posted
        // callback.
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgPlayerEnterMagicTower> ((ushort)ServerMessageDef.SMSG_MAGICTOWER_PLAYER_ENTER_LEVEL, delegate (MsgPlayerEnterMagicTower msg)
        {
            if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
            {
                if (IsShow<MagicTowerMainWnd>())
                {
                    ShowUIImp<MagicTowerMainWnd>(msg.uuid, msg.enterPos, msg.exploredNodes, true);
                    if (msg.showGuide)
                    {
                        ShowUI<MagicTowerGuideUIBehavior>();
                    }
                }
                else
                {
                    ShowUIImp<MagicTowerMainWnd>(msg.uuid, msg.enterPos, msg.exploredNodes, false);
                    if (msg.showGuide)
                    {
                        ShowUI<MagicTowerGuideUIBehavior>();                       
                    }
                }
            }
        });

        EventManager.RegisterEventHandler<E_GainWeapon> (delegate (E_GainWeapon evt)
        {
            if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("您获得了一个装备，打开背包可以进行使用！"));
            }
        });

        EventManager.RegisterEventHandler<E_GainPet>(delegate (E_GainPet evt)
        {
            if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene)
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("您获得了一个宠物，打开背包可以让它出战！"));
            }
        });

        // Skill gains are announced only for items owned by the tower role whose sub type is skill
        // book.
        EventManager.RegisterEventHandler<E_GainSkill>(delegate (E_GainSkill evt)
        {
            if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene 
            && evt.item.OwnerUuid == MagicTowerMainWnd.instance.MagicTowerRoleUuid
            && evt.item.ItemSubType == (int)ItemSubTypeDef.E_ITEM_SKILLBOOK)
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("您获得了一个技能，打开背包可以进行使用！"));
            }
        });

        // Only item ids in this fixed half-open range trigger the notice: the lower bound is
        // included and the upper bound is excluded.
        EventManager.RegisterEventHandler<E_GainItem>(delegate (E_GainItem evt)
        {
            if (Singleton<MagicTowerSceneManager>.instance != null && Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene
            && evt.item.ItemId >= 102000040 && evt.item.ItemId < 102000109)
            {
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("您获得了一瓶强化药剂，打开背包可以进行使用！"));
            }
        });
    }

    protected override void OnShowImp(params object[] args)
    {
        MagicTowerRoleUuid = (long)args[0];

        Vector3f enterPos = (Vector3f)args[1];
        exploredNodes = (List<int>)args[2];
        bool alreadyInScene = (bool)args[3];

        // The x and y of the enter position are the player's grid cell, and its z carries the
        // level id.
        CurLevelId = (int)enterPos.z;

        List<int> mapData = new List<int>();
        magicTowerTable = Table_MagicTower.getById(CurLevelId);

        // resolve map data
        string[] lines = magicTowerTable.MapData.Split(';');
        // MapData rows are split on ';' and cells on ',', then flattened row by row. For example,
        // "1,2;3,4" yields [1,2,3,4]. int.Parse throws on any piece that is empty or not a number.
        foreach (string line in lines)
        {
            string[] cellDatas = line.Split(',');
            foreach(string cellData in cellDatas)
            {
                mapData.Add(int.Parse(cellData));
            }
        }

        // Type 0 uses a 29 by 19 grid and every other type uses 29 by 11. These statics are shared
        // with MagicTowerUtils and must be set before the container builds cells, because
        // initializeItem divides by TowerWidth.
        if(magicTowerTable.Type == 0)
        {
            MagicTowerUtils.TowerWidth = 29;
            MagicTowerUtils.TowerHeight = 19;
        }
        else
        {
            MagicTowerUtils.TowerWidth = 29;
            MagicTowerUtils.TowerHeight = 11;
        }

        cells.Clear();
        CellContainer.initializeItem = delegate (GameObject obj, object data)
        {
            MagicTowerCellItem cell = obj.GetComponent<MagicTowerCellItem>();
            // The container's current index gives the cell position. With width 29, index 60
            // becomes x 2 (60 % 29) and y 2 (60 / 29).
            int x = CellContainer.CurItemIndex % MagicTowerUtils.TowerWidth;
            int y = CellContainer.CurItemIndex / MagicTowerUtils.TowerWidth;
            cell.Init((int)data, x, y);
            cells.Add(cell);
        };
        CellContainer.listData = mapData;
        CellContainer.Refresh();

        // The player stays hidden until its position is set. On a first entry, showing and placing
        // it are deferred through MainLogic.Post. If the window was already shown, both happen at
        // once.
        PlayerItem.Init();
        PlayerItem.gameObject.SetActive(false);

        if (!alreadyInScene)
        {
            MainLogic.Instance.Post(delegate { 
                PlayerItem.gameObject.SetActive(true);
                SetPlayerPosition(enterPos);            
            });
        }
        else
        {
            PlayerItem.gameObject.SetActive(true);
            SetPlayerPosition(enterPos);
        }

        HideMenusToggle.Set(false);
        MenuRoot.SetActive(true);
        // Ids below 1000 get the floor label format and all other ids get the numbered realm
        // format. Both use the table's Level.
        if (magicTowerTable.Id < 1000)
        {
            LevelLabel.text = "第 " + magicTowerTable.Level + " 层";
        }
        else
        {
            LevelLabel.text = magicTowerTable.Level + "号秘境";
        }

        // If the role's creature is already dead when the window shows, the dead handling runs
        // straight away.
        if (Role.Instance.logicObject.GetComponent<Creature>().Die)
        {
            MagicTowerUtils.OnPlayerDead();
        }
    }

    /// <summary>
    /// The explore handler is registered only while the window is shown and is removed on hide.
    /// </summary>
    protected void OnShow()
    {
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgMagicTowerExploreNode>((ushort)ProtoCommon.MagicTower.MSG_MTExploreNode,
            HandleMsgMagicTowerExploreNode);
    }
    protected void OnHide()
    {
        MainLogic.GameMessageDispatcher.RemoveMessageHandler<MsgMagicTowerExploreNode>((ushort)ProtoCommon.MagicTower.MSG_MTExploreNode,
            HandleMsgMagicTowerExploreNode);
    }

    /// <summary>
    /// Each branch returns, and the branches are tried in this order: down stairs, up stairs,
    /// exchange, shop, copy, walkable cell, monster, item. A cell that matches none of them does
    /// nothing.
    /// </summary>
    public void OnClickItem(MagicTowerCellItem item)
    {
        if (item.Id == MagicTowerNodeStandId.DownLevel)
        {
            // Moving down is requested only when the level id is above 1. If no path is found, the
            // callback runs only when the player already stands on the down entry.
            System.Action callback = delegate
            {
                if (CurLevelId > 1)
                {
                    RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, false, new List<int>()));
                }
            };
            List<MagicTowerCellItem> path = MagicTowerUtils.FindingPath(cells, PlayerItem.x, PlayerItem.y, magicTowerTable.DownEntryPosX, magicTowerTable.DownEntryPosY);
            if (path.Count <= 0)
            {
                if (PlayerItem.x == magicTowerTable.DownEntryPosX && PlayerItem.y == magicTowerTable.DownEntryPosY)
                {
                    callback.Invoke();
                }
            }
            else
            {
                PlayerItem.Move(path, callback);
            }

            return;
        }

        if (item.Id == MagicTowerNodeStandId.UpLevel)
        {
            // An up transfer is sent for type 1 maps, or when a level with id + 1 exists, or when
            // the role is at MagicTowerUtils.MaxLevel. In the max-level case a chain of confirm
            // dialogs also opens. Otherwise the player gets a notice naming the level needed.
            System.Action callback = delegate
            {
                if (magicTowerTable.Type == 1)
                {
                    RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, true, new List<int>()));
                }
                else if(Table_MagicTower.getById(CurLevelId + 1) != null)
                {
                    RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, true, new List<int>()));
                }
                else if(Role.Instance.logicObject.GetComponent<Creature>().Level == MagicTowerUtils.MaxLevel)
                {
                    RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, true, new List<int>()));

                    // The reset cost in diamonds comes from a variable and is -1 when unset.
                    // Confirming checks the diamond balance before sending MsgMagicTowerReset.
                    // Declining offers a direct reset, which sends MsgMagicTowerRelive(false) and
                    // then shows a dialog where either button quits the application.
                    int diamond = VariableSystem.Get<int>(VariableKey.VK_magictower_reset_use_diamond, -1);
                    EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm(
                        "恭喜您站在了魔幻界的巅峰，进入了魔幻界传奇榜，是否重置魔幻界角色到初始状态，花费"
                            + diamond + "钻石可以保留所有初始状态的技能、装备、宠物，该操作不可恢复，是否继续？",
                        delegate
                        {
                            if(Role.Instance.RoleData.diamond < diamond)
                            {
                                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("#98"));
                            }
                            else
                            {
                                RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerReset());
                            }
                        },
                        delegate
                        {
                            EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm(
                        "是否直接重置魔幻界角色到初始状态，该操作不可恢复，是否继续？",
                        delegate
                        {
                            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerRelive(false));
                            EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm(
                        "该操作将在游戏重启后生效",
                        delegate
                        {
                            Application.Quit();
                        },
                        delegate
                        {
                            Application.Quit();
                        }, true));
                            
                        },
                        delegate { }, true));
                        }, true));
                }
                else
                {
                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice("请在达到" + MagicTowerUtils.MaxLevel + "级后再来吧！"));
                }
            };

            // When no path is found and the player is not on the up entry, MoveDirectly builds a
            // two-cell path. The callback is then invoked immediately rather than after the move.
            var path = MagicTowerUtils.FindingPath(cells, PlayerItem.x, PlayerItem.y, magicTowerTable.UpEntryPosX, magicTowerTable.UpEntryPosY);
            if (path.Count <= 0)
            {
                if (PlayerItem.x == magicTowerTable.UpEntryPosX && PlayerItem.y == magicTowerTable.UpEntryPosY)
                {
                    callback.Invoke();
                }
                else if(MoveDirectly)
                {
                    path = new List<MagicTowerCellItem>();
                    path.Add(GetCell(PlayerItem.x, PlayerItem.y));
                    path.Add(GetCell(magicTowerTable.UpEntryPosX, magicTowerTable.UpEntryPosY));
                    PlayerItem.Move(path, null);
                    callback.Invoke();
                }
            }
            else
            {
                PlayerItem.Move(path, callback);
            }

            return;
        }

        if (item.type == (int)MagicTowerNodeTypeDef.Exchange)
        {
            // Exchange and shop open their panel from any distance. The second argument tells the
            // panel whether the player is adjacent.
            MagicTowerExchangeUIBehavior.Show(item.node.getParamByIndex(0), MagicTowerUtils.isNeighbour(PlayerItem, item));
            return;
        }
        if (item.type == (int)MagicTowerNodeTypeDef.Shop)
        {
            MagicTowerShopUIBehavior.Show(item.node.getParamByIndex(0), MagicTowerUtils.isNeighbour(PlayerItem, item));
            return;
        }
        if (item.type == (int)MagicTowerNodeTypeDef.Copy)
        {
            // Entering a copy needs adjacency and a role level between the copy's MinLevel and
            // MaxLevel, both inclusive. A level outside that range picks the too-high or too-low
            // notice. From a distance, the copy's info panel opens instead.
            if (MagicTowerUtils.isNeighbour(PlayerItem, item))
            {
                Table_MagicTower targetLevel = Table_MagicTower.getById(item.node.getParamByIndex(0));
                Table_MagicTowerCopy copy = Table_MagicTowerCopy.getById(item.node.getParamByIndex(0));
                if (Role.Instance.logicObject.GetComponent<Creature>().Level > copy.MaxLevel || Role.Instance.logicObject.GetComponent<Creature>().Level < copy.MinLevel)
                {
                    EventManager.DispatchEvent(new E_MagicTowerCenterNotice(Role.Instance.logicObject.GetComponent<Creature>().Level > copy.MaxLevel ? "当前等级太高，无法进入该秘境！" : "当前等级太低，无法进入该秘境！"));
                    return;
                }


                RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerEnterCopy(Role.Instance.logicObjectId, item.pos, item.node.getParamByIndex(0), new List<int>()));
            }
            else
            {
                MagicTowerCopyInfoUIBehavior.Show(item.node.getParamByIndex(0));
            }
            return;
        }

        // Walkable cells are handled before monsters and items, so a cell flagged canMoveTo never
        // reaches those branches. When no path is found and MoveDirectly is off, the click has no
        // effect.
        if(item.canMoveTo)
        {
            var path = MagicTowerUtils.FindingPath(cells, PlayerItem.x, PlayerItem.y, item.x, item.y);
            if (path.Count <= 0)
            {
                if (MoveDirectly)
                {
                    path = new List<MagicTowerCellItem>();
                    path.Add(GetCell(PlayerItem.x, PlayerItem.y));
                    path.Add(item);
                    PlayerItem.Move(path, null);
                }
                
            }
            else
            {
                PlayerItem.Move(path, null);
            }

            return;
        }

        
        if (item.type == (int)MagicTowerNodeTypeDef.Monster)
        {
            if(MagicTowerUtils.isNeighbour(PlayerItem, item))
            {
                
                // The group warning appears at most once per player. The flag is saved before the
                // confirm dialog, so later attacks on grouped monsters send
                // MsgMagicTowerHitMonster straight away.
                if (!PlayerData.Get<bool>(PlayerDataKey.MagicTowerMultMonsterWarn, false) && IsNeiboughMonster(item))
                {
                    PlayerData.Set(PlayerDataKey.MagicTowerMultMonsterWarn, true);
                    EventManager.DispatchEvent(new E_MagicTowerPopUpConfirm(
                        "目标魔怪附近有其他魔怪，攻击目标魔怪将吸引所有附近魔怪同时和你进行战斗，是否继续攻击目标魔怪？",
                        delegate
                        {
                            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerHitMonster(item.pos));
                        }, true));
                }
                else
                {
                    RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerHitMonster(item.pos));
                }
            }
            else
            {
                // Clicking a monster that is out of reach asks the server for its info. The reply
                // opens MagicTowerMonsterInfoUIBehavior.
                RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerQueryMonsterInfo(item.node.Id));
            }

            return;
        }
        else if (item.type == (int)MagicTowerNodeTypeDef.Item)
        {
            if(MagicTowerUtils.isNeighbour(PlayerItem, item))
            {
                // The gain notice is posted as soon as the request is sent. Its text is built from
                // the node's first param and its Count.
                RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerGainItem(item.pos));
                EventManager.DispatchEvent(new E_MagicTowerCenterNotice("获得物品" + ItemUtils.GetItemDesc(item.node.getParamByIndex(0), item.node.Count) + "！"));
            }
            else
            {
                MagicTowerItemInfoUIBehavior.Show(item.node.getParamByIndex(0));
            }
        }
    }

    public bool CanMoveTo(Vector3f dstPos)
    {
        // Returns true when FindingPath gives back at least one cell. The destination's z is
        // ignored.
        List<MagicTowerCellItem> path = MagicTowerUtils.FindingPath(cells, PlayerItem.x, PlayerItem.y, (int)dstPos.x, (int)dstPos.y);

        return path.Count != 0;
    }

    public Vector3 GetCellPos(int x, int y)
    {
        // Both coordinate getters index cells as y * TowerWidth + x with no range check, so the
        // coordinates must lie inside the grid.
        return cells[y * MagicTowerUtils.TowerWidth + x].Transform.localPosition;
    }

    public MagicTowerCellItem GetCell(int x, int y)
    {
        return cells[y * MagicTowerUtils.TowerWidth + x];
    }

    /// <summary>
    /// A linear search that returns the first cell whose Id matches, or null when none does.
    /// </summary>
    public MagicTowerCellItem GetCell(int cellId)
    {
        foreach(var cell in cells)
        {
            if(cell.Id == cellId)
            {
                return cell;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the first cell in grid order whose type matches, or null when none does.
    /// </summary>
    public MagicTowerCellItem GetCellByType(int cellType)
    {
        foreach (var cell in cells)
        {
            if (cell.type == cellType)
            {
                return cell;
            }
        }

        return null;
    }

    private void SetPlayerPosition(Vector3f pos)
    {
        PlayerItem.SetPosition((int)pos.x, (int)pos.y);
    }

    /// <summary>
    /// The message position is turned into a cell index the same way GetCell does it. The cell's id
    /// is appended without a duplicate check. For a monster cell, every connected unexplored
    /// monster found by getMonsters is marked explored and added to the list if absent, and the
    /// combat panel is allowed to hide.
    /// </summary>
    private void HandleMsgMagicTowerExploreNode(MsgMagicTowerExploreNode msg)
    {
        MagicTowerCellItem cell = cells[(int)msg.pos.y * MagicTowerUtils.TowerWidth + (int)msg.pos.x];
        exploredNodes.Add(cell.Id);
        cell.Explored = true;
        if (cell.type == (int)MagicTowerNodeTypeDef.Monster)
        {
            List<MagicTowerCellItem> monsters = new List<MagicTowerCellItem>();
            getMonsters(msg.pos, monsters);
            foreach (MagicTowerCellItem monster in monsters)
            {
                if (!exploredNodes.Contains(monster.Id))
                {
                    exploredNodes.Add(monster.Id);
                }
                monster.Explored = true;
            }

            MagicTowerCombatUIBehavior.CanHide = true;
        }
    }

    /// <summary>
    /// Breadth-first flood from pos over the four orthogonal neighbours. A neighbour is added to
    /// monsters, and queued, when its node type is Monster, it is not already in the list and its
    /// id is not yet explored. The start cell is added without these checks. For example, starting
    /// from the left of three monsters in a row collects all three and stops at the first
    /// non-monster.
    /// </summary>
    public void getMonsters(Vector3f pos, List<MagicTowerCellItem> monsters)
    {
        monsters.Add(GetCell((int)pos.x, (int)pos.y));
        List<Vector3f> toHandle = new List<Vector3f>();
        toHandle.Add(pos);
        while (toHandle.Count > 0)
        {
            var curPos = toHandle[0];
            toHandle.RemoveAt(0);
            System.Action<Vector3f> checkNeighbour = delegate (Vector3f cellPos)
            {
                MagicTowerCellItem cell = GetCell((int)cellPos.x, (int)cellPos.y);
                if (monsters.Contains(cell))
                {
                    return;
                }

                if (exploredNodes.Contains(cell.Id))
                {
                    return;
                }

                if (cell.node.Type == (int)MagicTowerNodeTypeDef.Monster)
                {
                    monsters.Add(cell);
                    toHandle.Add(cellPos);
                }
            };

            // Each neighbour is visited only when it lies inside the grid bounds set for the
            // current map type.
            if ((int)curPos.x - 1 >= 0)
            {
                var dstPos = new Vector3f(curPos.x - 1, curPos.y);
                checkNeighbour(dstPos);
            }

            if((int)curPos.x + 1 < MagicTowerUtils.TowerWidth)
            {
                var dstPos = new Vector3f(curPos.x + 1, curPos.y);
                checkNeighbour(dstPos);
            }

            if(curPos.y > 0)
            {
                var dstPos = new Vector3f(curPos.x , curPos.y - 1);
                checkNeighbour(dstPos);
            }

            if((int)curPos.y + 1 < MagicTowerUtils.TowerHeight)
            {
                var dstPos = new Vector3f(curPos.x, curPos.y + 1);
                checkNeighbour(dstPos);
            }            
        }
    }

    public void OnBtnLeave()
    {
        ShowUI<PrivateLoginUIBehavior>();
    }

    public void OnBtnPackage()
    {
        MagicTowerPackageUIBehavior.Show();
    }

    public void OnBtnChat()
    {
        ShowUIByNameImp("MagicTowerChatWnd");
    }

    public void OnBtnFightRank()
    {
        ShowUI<MagicTowerFightRankUIBehavior>();
    }

    /// <summary>
    /// Both buttons keep the toggle state and menu visibility in step, and OnShowImp resets them to
    /// shown.
    /// </summary>
    public void OnBtnHideMenus()
    {
        HideMenusToggle.Set(true);
        MenuRoot.SetActive(false);
    }

    public void OnBtnShowMenus()
    {
        HideMenusToggle.Set(false);
        MenuRoot.SetActive(true);
    }

    /// <summary>
    /// Returns true when any of the up to four in-grid orthogonal neighbours has a node of type
    /// Monster, whatever its explored state.
    /// </summary>
    private bool IsNeiboughMonster(MagicTowerCellItem node)
    {
        if(node.x > 0)
        {
            if(GetCell(node.x - 1, node.y).node.Type == (int)MagicTowerNodeTypeDef.Monster)
            {
                return true;
            }
        }

        if(node.x + 1 < MagicTowerUtils.TowerWidth)
        {
            if (GetCell(node.x + 1, node.y).node.Type == (int)MagicTowerNodeTypeDef.Monster)
            {
                return true;
            }
        }

        if (node.y > 0)
        {
            if (GetCell(node.x, node.y - 1).node.Type == (int)MagicTowerNodeTypeDef.Monster)
            {
                return true;
            }
        }

        if (node.y + 1 < MagicTowerUtils.TowerHeight)
        {
            if (GetCell(node.x, node.y + 1).node.Type == (int)MagicTowerNodeTypeDef.Monster)
            {
                return true;
            }
        }

        return false;
    }
}
