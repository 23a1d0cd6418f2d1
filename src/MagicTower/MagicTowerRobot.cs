/*
 * Drives the tower-climbing game's player on its own: it maps monster groups per level, picks the
 * group with the lowest computed combat value and walks the player next to it, changing levels on
 * the way. Each move is done by calling OnClickItem on the MagicTowerMainWnd singleton and then
 * yielding frames until the result appears. A level change is detected when the window's
 * tableMagicTower reference changes; a walk is done when PlayerItem is adjacent to the target.
 * Scans are stored in levelEnemies by level id, and FindWeakestEnemy searches every level stored
 * there, not just the current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerRobot:MonoBehaviour
{
    /// <summary>
    /// Sets MoveDirectly on the window once, before any of the coroutines below can click cells.
    /// </summary>
    private void Start()
    {
        SingletonUIBehaviour<MagicTowerMainWnd>.instance.MoveDirectly = true;
    }
    /// <summary>
    /// Public entry point; the work runs as a coroutine because it has to wait many frames for
    /// walks and level transitions.
    /// </summary>
    public void GoToWeakestEnemy()
    {
        StartCoroutine(GoToWeakestEnemyImp());
    }
    IEnumerator GoToWeakestEnemyImp()
    {
        var curLevelEnemies = FindEnemies();//当前层便利寻找敌人
        // Only the current level is rescanned here; other levels keep whatever an earlier scan
        // stored, so stale or missing levels stay as they were.
        levelEnemies[SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId] = curLevelEnemies;

        // A null result means no stored level has any monster group scoring below the threshold in
        // FindWeakestEnemy, and the coroutine ends without moving.
        EnemyGroup weakestEnemy = FindWeakestEnemy();

        if (weakestEnemy==null)
        {
            yield break;
        }

        // The z component holds the level id of the group, so a mismatch means the target is on
        // another level or on a level reached through a Copy-type cell.
        if ((int)weakestEnemy.pos.z!= SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId)//怪物在其它层
        {
            // When the current table's Type is not 0, the player first takes the DownLevel cell
            // and waits for the table to change before normal stair travel starts.
            if (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower.Type!=0)//要求在初始层
            {
                var tableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
                var downLevelCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.DownLevel);
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(downLevelCell);
                // The level is known to have changed only when the window swaps to a different
                // tableMagicTower object, so the reference captured before the click is the thing
                // being compared.
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower==tableMagicTower) //正在传送
                {
                    yield return null;
                }
                tableMagicTower = null;
            }
            // Ids above 1000 are not stair levels; 1000 is subtracted to get the stair level that
            // holds the Copy cell. For example, z = 1003 makes the player climb or descend to
            // level 3 first.
            int targetLevel = (int)weakestEnemy.pos.z;

            if (targetLevel>1000)//德鲁希伦在1001层
            {
                targetLevel -= 1000;
            }
            // Climbs one level per pass, waiting for each transition before reading CurLevelId
            // again. Only one of this loop and the next one runs, depending on which side of the
            // target the player starts.
            while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId < targetLevel)
            {
                //到上一层
                var tableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
                var upLevelCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.UpLevel);
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(upLevelCell);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
                {
                    yield return null;
                }
                tableMagicTower = null;
            }
            while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId > targetLevel)
            {
                //到下一层
                var tableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
                var downLevelCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.DownLevel);
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(downLevelCell);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
                {
                    yield return null;
                }
                tableMagicTower = null;
            }

            // The original z is tested again here because targetLevel was already reduced; only
            // targets above 1000 need the extra Copy-cell step.
            if ((int)weakestEnemy.pos.z > 1000)//德鲁希伦在1001层
            {
                //找到传送门==》先走到传送门边二
                var tableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
                var item = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCellByType((int)MagicTowerNodeTypeDef.Copy);
                GotoItem(item); //先走到该层的传送格
                // Clicking the Copy cell only makes sense once the player stands next to it, so
                // the coroutine waits for adjacency before clicking.
                while (!MagicTowerUtils.isNeighbour(SingletonUIBehaviour<MagicTowerMainWnd>.instance.PlayerItem, item))//走近才刷新该层的怪物位置
                {
                    yield return null;
                }
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(item);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
                {
                    yield return null;
                }
                tableMagicTower = null;
                item = null;
            }
        }

        // Once on the right level, x and y of the group's position pick the cell. The walk targets
        // a free road cell beside it, not the monster cell itself.
        var dstItem = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell((int)weakestEnemy.pos.x, (int)weakestEnemy.pos.y);
        GotoItem(dstItem);
        // The coroutine ends as soon as the player is adjacent to the group. It does not click the
        // monster.
        while (!MagicTowerUtils.isNeighbour(SingletonUIBehaviour<MagicTowerMainWnd>.instance.PlayerItem, dstItem))//走近才刷新该层的怪物位置
        {
            yield return null;
        }
        dstItem = null;
    }

    /// <summary>
    /// Starting the coroutine is handed to MainLogic.Instance.Post, so it begins when that queue
    /// runs the action, not during this call.
    /// </summary>
    public void GoToLevel(int dstLevel)
    {
        MainLogic.Instance.Post(()=>
        {
            StartCoroutine(GoToLevelImp(dstLevel));
        });
    }
    /// <summary>
    /// Moves one level at a time with the same capture-click-wait pattern used above. It stops when
    /// CurLevelId equals dstLevel; if it already does, nothing happens.
    /// </summary>
    IEnumerator GoToLevelImp(int dstLevel)
    {
        while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId < dstLevel)
        {
            //到上一层
            var tableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
            var upLevelCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.UpLevel);
            SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(upLevelCell);
            while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
            {
                yield return null;
            }
            tableMagicTower = null;
        }
        while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId > dstLevel)
        {
            //到下一层
            var tableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
            var downLevelCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.DownLevel);
            SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(downLevelCell);
            while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
            {
                yield return null;
            }
            tableMagicTower = null;
        }
    }
    /// <summary>
    /// Walks toward a cell by clicking a passable road cell beside it. If GetNeighbourRoad finds
    /// none, x and y keep the node's own coordinates, so the click lands on the node itself.
    /// </summary>
    void GotoItem( MagicTowerCellItem node)
    {
        int x = 0, y = 0;
        GetNeighbourRoad(node, ref x, ref y);
        SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(x, y));
    }
    /// <summary>
    /// One map spot holding one or more monster nodes, with the spot's position and a score used to
    /// rank spots.
    /// </summary>
    class EnemyGroup
    {
        /// <summary>
        /// x and y are the cell on the level grid and z is the level id from CurLevelId at scan
        /// time. Keeping z is what lets GoToWeakestEnemyImp work out which level to travel to.
        /// </summary>
        public Vector3f pos;//x,y,层 //因为敌人可能刷新所以需要记录三维信息
        /// <summary>
        /// Filled from getMonsters for the spot, so a group can hold several nodes scored together.
        /// </summary>
        public List<Table_MagicTowerNode> nodes = new List<Table_MagicTowerNode>();//具体是哪个单位
        /// <summary>
        /// Adds up, for each node, nine attribute terms. Each term is the creature level's average
        /// power scaled by the average of that attribute's talent range.
        /// </summary>
        public int getCombatValue()//把各项战斗天赋属性按平均战力折算后加起来
        {
            int combatValue = 0;
            foreach (var item in nodes)
            {
                // Parameter 0 of the node is the game-object id and parameter 1 is the creature
                // level; together with the creature's Type these select the CreatureLevel row.
                var table_GameObject = Table_GameObject.getById(item.getParamByIndex(0));
                int level = item.getParamByIndex(1);
                var table_CreatureLevel = Table_CreatureLevel.getByKey(Table_Creature.getById(table_GameObject.CreatureId).Type, level);
                // Integer average, so an odd sum loses its half: MinPower 100 and MaxPower 301
                // give 200.
                int avgPower = (table_CreatureLevel.MinPower + table_CreatureLevel.MaxPower) / 2;

                var talent = Table_CombatTalent.getById(Table_CombatAttr2.getById(table_GameObject.CombatAttr2Id).TalentId);//战斗属性天赋表

                // Multiplication runs before both divisions. With avgPower 200 and an Hp range of
                // 5000 to 15000: 200 × 20000 = 4,000,000, then / 2 = 2,000,000, then / 10000 = 200
                // added.
                combatValue += avgPower * (talent.MinHp + talent.MaxHp) / 2 / 10000;
                combatValue += avgPower * (talent.MinSp + talent.MaxSp) / 2 / 10000;
                combatValue += avgPower * (talent.MinHAttack + talent.MaxHAttack) / 2 / 10000;
                combatValue += avgPower * (talent.MinHDefense + talent.MaxHDefense) / 2 / 10000;
                combatValue += avgPower * (talent.MinMAttack + talent.MaxMAttack) / 2 / 10000;
                combatValue += avgPower * (talent.MinMDefense + talent.MaxMDefense) / 2 / 10000;
                combatValue += avgPower * (talent.MinSAttack + talent.MaxSAttack) / 2 / 10000;
                combatValue += avgPower * (talent.MinSDefense + talent.MaxSDefense) / 2 / 10000;
                combatValue += avgPower * (talent.MinAgility + talent.MaxAgility) / 2 / 10000;
            }
            return combatValue;
        }
    }
    /// <summary>
    /// Scan results for each level id, overwritten whenever that level is scanned again. Reads from
    /// it see every level scanned so far.
    /// </summary>
    Dictionary<int, List<EnemyGroup>> levelEnemies = new Dictionary<int, List<EnemyGroup>>();
    /// <summary>
    /// Linear search over every stored group on every stored level, returning the first group that
    /// reaches the lowest score.
    /// </summary>
    EnemyGroup FindWeakestEnemy()
    {
        EnemyGroup weakestEnemy=null;
        // Starting threshold: a group scoring at or above this is never chosen, and with no lower
        // score the result stays null.
        int weakCombatValue = 10000000;
        foreach (var  enemies in levelEnemies.Values)
        {
            foreach (var enemy in enemies)
            {
                var combatValue = enemy.getCombatValue();
                // Strict less-than keeps the earlier group on a tie, so dictionary and list order
                // decide between equal scores.
                if (combatValue <  weakCombatValue)
                {
                    weakestEnemy = enemy;
                    weakCombatValue = combatValue;
                }
            }
        }

        return weakestEnemy;
        
    }   
    /// <summary>
    /// Maps monsters across the tower in two sweeps. The first goes down from the current level to
    /// the lowest level with a table, and the second goes up from there. On each level it visits
    /// the reachable Copy-cell level if there is one and rescans the level it lands on.
    /// </summary>
    IEnumerator FindAllEnemies()
    {
        while (true)
        {
            //初始层在起来层查找怪物
            var tableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
            var item = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCellByType((int)MagicTowerNodeTypeDef.Copy);
            // The Copy cell is used only if CanMoveTo allows its position; otherwise that level's
            // side trip is skipped.
            if (SingletonUIBehaviour<MagicTowerMainWnd>.instance.CanMoveTo(item.pos))
            {
                GotoItem(item); //先走到该层的传送格
                while (!MagicTowerUtils.isNeighbour(SingletonUIBehaviour<MagicTowerMainWnd>.instance.PlayerItem, item))//走近才刷新该层的怪物位置
                {
                    yield return null;
                }
                // After the click, the wait below ends when the table changes, and the scan that
                // follows is stored under the id of the level reached through the Copy cell.
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(item);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
                {
                    yield return null;
                }
                //寻找初始层新刷新的怪物
                levelEnemies[SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId] = FindEnemies();
                // A new reference is captured because the table is now the Copy-cell level's
                // table, and the return is detected when that one is swapped out.
                var portalTableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
                var backCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.DownLevel);
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(backCell);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == portalTableMagicTower) //正在传送
                {
                    yield return null;
                }
                portalTableMagicTower = null;
            }
            //判断下一层是否存在
            if (Table_MagicTower.getById(SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId - 1) != null)
            {
                //前往下一层
                var downLevelCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.DownLevel);
                // Runs only when a table exists for CurLevelId - 1, so the downward sweep stops at
                // the lowest level with a table row.
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(downLevelCell);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
                {
                    yield return null;
                }
                //寻找初始层查找怪物位置
                levelEnemies[SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId] = FindEnemies();
                tableMagicTower = null;
                downLevelCell = null;
                item = null;
                continue;
            }
            break;
        }
        // Upward sweep, starting from the lowest level reached above, with the same Copy-cell side
        // trip on each level.
        while (true)
        {
            // Captured before any side trip and used for both the up-entry check and the wait
            // after climbing.
            var tableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
            var item = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCellByType((int)MagicTowerNodeTypeDef.Copy);
            if (SingletonUIBehaviour<MagicTowerMainWnd>.instance.CanMoveTo(item.pos))
            {
                GotoItem(item); //先走到该层的传送格
                while (!MagicTowerUtils.isNeighbour(SingletonUIBehaviour<MagicTowerMainWnd>.instance.PlayerItem, item))//走近才刷新该层的怪物位置
                {
                    yield return null;
                }
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(item);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
                {
                    yield return null;
                }
                //寻找初始层新刷新的怪物
                levelEnemies[SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId] = FindEnemies();
                var portalTableMagicTower = SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower;
                var backCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.DownLevel);
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(backCell);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == portalTableMagicTower) //正在传送
                {
                    yield return null;
                }
                portalTableMagicTower = null;
            }

            //前往上一层
            if (Table_MagicTower.getById(SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId + 1) != null&&SingletonUIBehaviour<MagicTowerMainWnd>.instance.CanMoveTo(new Vector3f(tableMagicTower.UpEntryPosX, tableMagicTower.UpEntryPosY, tableMagicTower.Id)))
            {
                // Climbing needs a table for CurLevelId + 1 and a reachable up entry on the
                // current table, built with the table's Id as z. The sweep ends at the first level
                // where either fails.
                var upLevelCell = SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(MagicTowerNodeStandId.UpLevel);
                SingletonUIBehaviour<MagicTowerMainWnd>.instance.OnClickItem(upLevelCell);
                while (SingletonUIBehaviour<MagicTowerMainWnd>.instance.tableMagicTower == tableMagicTower) //正在传送
                {
                    yield return null;
                }
                //寻找初始层查找怪物位置
                levelEnemies[SingletonUIBehaviour<MagicTowerMainWnd>.instance.CurLevelId] = FindEnemies();
                tableMagicTower = null;
                upLevelCell = null;
                item = null;
                continue;
            }
            break;
        }
    }
    /// <summary>
    /// Breadth-first flood fill over the current level from its down-entry position, returning one
    /// EnemyGroup per monster spot touching the area that can be walked.
    /// </summary>
    List<EnemyGroup> FindEnemies()
    {
        MagicTowerMainWnd magicTowerMainWnd = SingletonUIBehaviour<MagicTowerMainWnd>.instance;
        List<EnemyGroup> monsters = new List<EnemyGroup>();
        List<Vector3f> toHandle = new List<Vector3f>();
        List<Vector3f> handled = new List<Vector3f>();
        // The search starts at the cell where the player arrives from below, so it finds only what
        // is connected to that entry.
        toHandle.Add(new Vector3f(magicTowerMainWnd.tableMagicTower.DownEntryPosX, magicTowerMainWnd.tableMagicTower.DownEntryPosY, magicTowerMainWnd.CurLevelId));
        while (toHandle.Count != 0)
        {
            // The first element is removed each time, so cells are processed in the order they
            // were queued, giving breadth-first order.
            var cellPos = toHandle[0];
            toHandle.RemoveAt(0);
            handled.Add(cellPos);
            // Sorts one neighbour. Cells already queued or handled and BLOCK cells are dropped.
            // ROAD cells and explored nodes are queued. A MONSTER cell becomes a group and is not
            // walked through. Any other unexplored cell is ignored.
            System.Action<Vector3f> tryAddCellPosToHandle = neighbourPos =>
            {
                MagicTowerCellItem item = magicTowerMainWnd.GetCell((int)neighbourPos.x, (int)neighbourPos.y);
                // This check runs first, so a position is never queued twice or reprocessed.
                if (handled.Contains(neighbourPos) || toHandle.Contains(neighbourPos))
                {
                    //已经处理过了
                    return;
                }
                if (item.node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.BLOCK)
                {
                    return;
                }
                if (item.node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.ROAD)
                {
                    toHandle.Add(neighbourPos);
                    return;
                }

                //出现新怪
                if (monsters.Exists(t=>t.pos.Equals(neighbourPos)))
                {
                    return;
                }

                // A node listed in exploredNodes is treated like road and searched through,
                // whatever its type.
                if (magicTowerMainWnd.exploredNodes.Contains(item.Id))
                {
                    toHandle.Add(neighbourPos);
                    return;
                }
                if (item.node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.MONSTER)
                {
                    // The monster spot is recorded but not queued, so space behind an unexplored
                    // monster is not reached by the fill.
                    EnemyGroup monster = new EnemyGroup();
                    List<MagicTowerCellItem> cellItems = new List<MagicTowerCellItem>();
                    // getMonsters fills cellItems for the spot; all their nodes go into the one
                    // group.
                    magicTowerMainWnd.getMonsters(neighbourPos,cellItems);
                    foreach (var cellItem in cellItems)
                    {
                        monster.nodes.Add(cellItem.node);
                    }
                    monster.pos = neighbourPos;
                    monsters.Add(monster);
                    return;
                }

            };
            // Each of the four neighbours is checked against the grid edges before the call, so
            // the lambda never gets an off-grid position.
            if (cellPos.x - 1 >= 0)
            {
                var neighbour = new Vector3f(cellPos.x - 1, cellPos.y, magicTowerMainWnd.CurLevelId);
                tryAddCellPosToHandle(neighbour);
            }
            if (cellPos.x + 1 < MagicTowerUtils.TowerWidth)
            {
                var neighbour = new Vector3f(cellPos.x + 1, cellPos.y, magicTowerMainWnd.CurLevelId);
                tryAddCellPosToHandle(neighbour);
            }
            if (cellPos.y - 1 >= 0)
            {
                var neighbour = new Vector3f(cellPos.x, cellPos.y - 1, magicTowerMainWnd.CurLevelId);
                tryAddCellPosToHandle(neighbour);
            }
            if (cellPos.y + 1 < MagicTowerUtils.TowerHeight)
            {
                var neighbour = new Vector3f(cellPos.x, cellPos.y + 1, magicTowerMainWnd.CurLevelId);
                tryAddCellPosToHandle(neighbour);
            }
            
        }
        // Empty when no monster borders the walkable area.
        return monsters;

    }
    /// <summary>
    /// Same flood fill as FindEnemies, but it collects the positions of unexplored ITEM cells
    /// instead of monster groups.
    /// </summary>
    List<Vector3f> FindItems()
    {
        MagicTowerMainWnd magicTowerMainWnd = SingletonUIBehaviour<MagicTowerMainWnd>.instance;
        List<Vector3f> items = new List<Vector3f>();
        List<Vector3f> toHandle = new List<Vector3f>();
        List<Vector3f> handled = new List<Vector3f>();
        // The start position has z 0, while the neighbours built below use CurLevelId.
        toHandle.Add(new Vector3f(magicTowerMainWnd.tableMagicTower.DownEntryPosX, magicTowerMainWnd.tableMagicTower.DownEntryPosY, 0));
        while (toHandle.Count != 0)
        {
            var cellPos = toHandle[0];
            toHandle.RemoveAt(0);
            handled.Add(cellPos);
            System.Action<Vector3f> tryAddCellPosToHandle = neighbourPos =>
            {
                MagicTowerCellItem item = magicTowerMainWnd.GetCell((int)neighbourPos.x, (int)neighbourPos.y);
                if (handled.Contains(neighbourPos) || toHandle.Contains(neighbourPos))
                {
                    //已经处理过了
                    return;
                }
                if (item.node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.BLOCK)
                {
                    return;
                }
                if (item.node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.ROAD)
                {
                    toHandle.Add(neighbourPos);
                    return;
                }
                // Guards against recording one item position twice.
                if (items.Contains(neighbourPos))
                {
                    return;
                }

                if (magicTowerMainWnd.exploredNodes.Contains(item.Id))
                {
                    toHandle.Add(neighbourPos);
                    return;
                }
                // Items are recorded but not queued, so the fill does not pass through them.
                if (item.node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.ITEM)
                {
                    items.Add(neighbourPos);
                    return;
                }

            };
            if (cellPos.x - 1 >= 0)
            {
                var neighbour = new Vector3f(cellPos.x - 1, cellPos.y, magicTowerMainWnd.CurLevelId);
                tryAddCellPosToHandle(neighbour);
            }
            if (cellPos.x + 1 < MagicTowerUtils.TowerWidth)
            {
                var neighbour = new Vector3f(cellPos.x + 1, cellPos.y, magicTowerMainWnd.CurLevelId);
                tryAddCellPosToHandle(neighbour);
            }
            if (cellPos.y - 1 >= 0)
            {
                var neighbour = new Vector3f(cellPos.x, cellPos.y - 1, magicTowerMainWnd.CurLevelId);
                tryAddCellPosToHandle(neighbour);
            }
            if (cellPos.y + 1 < MagicTowerUtils.TowerHeight)
            {
                var neighbour = new Vector3f(cellPos.x, cellPos.y + 1, magicTowerMainWnd.CurLevelId);
                tryAddCellPosToHandle(neighbour);
            }

        }
        return items;
    }
    /// <summary>
    /// Writes through x and y the first neighbour of node that is ROAD and allowed by CanMoveTo,
    /// testing x - 1, x + 1, y - 1 and y + 1 in that order.
    /// </summary>
    void GetNeighbourRoad(MagicTowerCellItem node, ref int x, ref int y)
    {
        // Both outputs first get the node's own coordinates, which is the result when no neighbour
        // qualifies.
        x = node.x;
        y = node.y;
        // Each direction is bounds-checked before GetCell, so cells on the grid edge skip the
        // missing side.
        if (node.x > 0)
        {
            if (SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(node.x - 1, node.y).node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.ROAD &&
        SingletonUIBehaviour<MagicTowerMainWnd>.instance.CanMoveTo(new Vector3f(node.x - 1, node.y, 0)))
            {
                // Only the changed coordinate is written before returning; the other keeps the
                // node's value from above.
                x = node.x - 1; return;
            }
        }
        if (node.x + 1 < MagicTowerUtils.TowerWidth)
        {
            if (SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(node.x + 1, node.y).node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.ROAD &&
        SingletonUIBehaviour<MagicTowerMainWnd>.instance.CanMoveTo(new Vector3f(node.x + 1, node.y, 0)))
            {
                x = node.x + 1; return;
            }
        }
        if (node.y > 0)
        {
            if (SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(node.x, node.y - 1).node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.ROAD &&
        SingletonUIBehaviour<MagicTowerMainWnd>.instance.CanMoveTo(new Vector3f(node.x, node.y - 1, 0)))
            {
                y = node.y - 1; return;
            }
        }
        // Last fallback. If this also fails, the method returns with x and y still equal to the
        // node's coordinates.
        if (node.y + 1 < MagicTowerUtils.TowerHeight)
        {
            if (SingletonUIBehaviour<MagicTowerMainWnd>.instance.GetCell(node.x, node.y + 1).node.Type == (int)MagicTowerUtils.MAGIC_TOWER_TYPE.ROAD &&
        SingletonUIBehaviour<MagicTowerMainWnd>.instance.CanMoveTo(new Vector3f(node.x, node.y + 1, 0)))
            {
                y = node.y + 1; return;
            }
        }
    }
}
