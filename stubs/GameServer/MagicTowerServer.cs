// Stand-in for the game server's tower (which cannot be had): keeps each role's floor, cell, explored nodes, items
// and attributes in memory, reads the floors from the same Resources/Table files as the client, and answers the
// client's tower messages with the messages and pushes the client waits for.
using System;
using System.Collections.Generic;
using hcore;

public partial class MagicTowerServer
{
    static readonly Dictionary<long, MagicTowerServer> towers = new Dictionary<long, MagicTowerServer>();

    readonly ServerSession state;
    int floor = 1;
    int x;
    int y;
    readonly List<int> explored = new List<int>();
    readonly List<ItemData> items = new List<ItemData>();
    readonly Dictionary<int, int> attrs = new Dictionary<int, int>
    {
        { AttributeTypeDef.Level, 1 }, { AttributeTypeDef.CurHP, 100 }, { AttributeTypeDef.CurMp, 20 }, { AttributeTypeDef.CurSp, 0 },
    };
    readonly Dictionary<int, int> combatAttrs = new Dictionary<int, int>
    {
        { CombatAttrTypeDef.MaxHP, 100 }, { CombatAttrTypeDef.MaxSp, 10 },
    };

    MagicTowerServer(ServerSession state)
    {
        this.state = state;
        Table_MagicTower first = Table_MagicTower.getById(floor);
        x = first.DownEntryPosX;
        y = first.DownEntryPosY;
        GiveStartingItems();
    }

    long Uuid
    {
        get { return state.role.uuid; }
    }

    /// <summary>The role's tower, made on its first entry (which shows the guide) and anew after a reset; the hero's
    /// logic object id is its uuid's low bits. The hero and the packages are synced before the scene switch
    /// (enterScene), the floor after it.</summary>
    public static void Enter(ServerSession state, System.Action enterScene)
    {
        MagicTowerServer tower;
        bool first = !towers.TryGetValue(state.role.uuid, out tower);
        if (first || tower.reset)
        {
            tower = towers[state.role.uuid] = new MagicTowerServer(state);
        }
        tower.Send(new MsgSyncRoleMagicTowerData { uuid = tower.Uuid, logicObjectId = (int)tower.Uuid, gameObjectId = HeroGameObjectId });
        tower.SyncAttrs();
        tower.SyncPackages();
        enterScene();
        tower.SendEnter(first);
    }

    public static bool Handle(ServerSession state, object msg)
    {
        MagicTowerServer tower;
        if (!towers.TryGetValue(state.role.uuid, out tower))
        {
            return false;
        }
        if (tower.HandleCombat(msg) || tower.HandleRank(msg))
        {
            return true;
        }
        if (msg is MsgMagicTowerPlayerMove)
        {
            List<Vector3f> path = ((MsgMagicTowerPlayerMove)msg).path;
            if (path.Count > 0 && (int)path[path.Count - 1].z == tower.floor)
            {
                tower.x = (int)path[path.Count - 1].x;
                tower.y = (int)path[path.Count - 1].y;
                state.position = new Vector3f(tower.x, tower.y, tower.floor);
            }
        }
        else if (msg is MsgMagicTowerTransfer)
        {
            tower.Transfer(((MsgMagicTowerTransfer)msg).up);
        }
        else if (msg is MsgMagicTowerGainItem)
        {
            tower.GainItem(((MsgMagicTowerGainItem)msg).pos);
        }
        else if (msg is MsgQueryAttrInfo)
        {
            tower.Send(new MsgQueryAttrInfoRet { attrData = Attrs(tower.attrs), combatAttrData = Attrs(tower.combatAttrs) });
        }
        else if (!tower.HandlePackage(msg))
        {
            return false;
        }
        return true;
    }

    /// <summary>Up or down a floor, onto the entry cell that faces the stairs it came by.</summary>
    void Transfer(bool up)
    {
        Table_MagicTower next = Table_MagicTower.getById(floor + (up ? 1 : -1));
        if (next == null)
        {
            return;
        }
        floor = next.Id;
        x = up ? next.DownEntryPosX : next.UpEntryPosX;
        y = up ? next.DownEntryPosY : next.UpEntryPosY;
        SendEnter();
        CompleteGame();
    }

    /// <summary>An unexplored item node next to the role is taken: the package push, then the node is explored.</summary>
    void GainItem(Vector3f pos)
    {
        Table_MagicTowerNode node = NodeAt((int)pos.x, (int)pos.y);
        if (node == null || node.Type != (int)MagicTowerNodeTypeDef.Item || explored.Contains(node.Id)
            || System.Math.Abs(x - (int)pos.x) + System.Math.Abs(y - (int)pos.y) != 1)
        {
            return;
        }
        explored.Add(node.Id);
        AddItem(node.getParamByIndex(0), node.Count);
        Send(new MsgMagicTowerExploreNode { pos = new Vector3f(pos.x, pos.y, floor) });
    }

    Table_MagicTowerNode NodeAt(int cx, int cy)
    {
        string[] rows = Table_MagicTower.getById(floor).MapData.Split(';');
        if (cy < 0 || cy >= rows.Length)
        {
            return null;
        }
        string[] cells = rows[cy].Split(',');
        return cx < 0 || cx >= cells.Length ? null : Table_MagicTowerNode.getById(int.Parse(cells[cx]));
    }

    /// <summary>Tells the client the role's floor, cell and explored nodes (and to show the guide); the session has the
    /// role there.</summary>
    void SendEnter(bool showGuide = false)
    {
        state.position = new Vector3f(x, y, floor);
        Send(new MsgPlayerEnterMagicTower { uuid = Uuid, enterPos = state.position, exploredNodes = new List<int>(explored), showGuide = showGuide });
    }

    void SyncAttrs()
    {
        Send(new MsgSyncAttrs { uuid = Uuid, attrData = Attrs(attrs), combatAttrData = Attrs(combatAttrs), attrTypes = new List<int>(attrs.Keys) });
    }

    /// <summary>Attributes as a Packet reads them: a count, then one field a key.</summary>
    internal static NetBuffer Attrs(Dictionary<int, int> values)
    {
        NetOutStream outStream = new NetOutStream();
        outStream.WriteCount(values.Count);
        foreach (KeyValuePair<int, int> pair in values)
        {
            Serializer.Save(outStream, pair.Key, typeof(int), pair.Value);
        }
        return new NetBuffer(outStream.ToArray());
    }

    void Send(object msg)
    {
        new ClientRoleSceneProxy("ClientRoleScene", Uuid) { Session = state.session }.sendSimulationMessage(RoleScene.ToBuffer(msg));
    }

    ClientRolePackageProxy Package()
    {
        return new ClientRolePackageProxy("ClientRolePackage", Uuid) { Session = state.session };
    }
}
