using System.Collections.Generic;
using hcore;

// The tower's scene messages: each travels as its MessageId code and its fields (RoleScene.ToBuffer / FromBuffer).

/// <summary>The role is on a floor: enterPos x, y is its cell, z the floor id.</summary>
public class MsgPlayerEnterMagicTower
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public Vector3f enterPos;
    [ProtoMember(3)] public List<int> exploredNodes = new List<int>();
    [ProtoMember(4)] public bool showGuide;
}

/// <summary>The role's tower data, sent when the role enters the tower: its tower uuid, the hero's logic object and its
/// game object row.</summary>
public class MsgSyncRoleMagicTowerData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public int logicObjectId;
    [ProtoMember(3)] public int gameObjectId;
}

public class MsgMagicTowerExploreNode
{
    [ProtoMember(1)] public Vector3f pos;
}

public class MsgMagicTowerPlayerMove
{
    [ProtoMember(1)] public List<Vector3f> path = new List<Vector3f>();

    public MsgMagicTowerPlayerMove()
    {
    }

    public MsgMagicTowerPlayerMove(List<Vector3f> path)
    {
        this.path = path;
    }
}

public class MsgMagicTowerTransfer
{
    [ProtoMember(1)] public int logicObjectId;
    [ProtoMember(2)] public bool up;
    [ProtoMember(3)] public List<int> pets = new List<int>();

    public MsgMagicTowerTransfer()
    {
    }

    public MsgMagicTowerTransfer(int logicObjectId, bool up, List<int> pets)
    {
        this.logicObjectId = logicObjectId;
        this.up = up;
        this.pets = pets;
    }
}

public class MsgMagicTowerEnterCopy
{
    [ProtoMember(1)] public int logicObjectId;
    [ProtoMember(2)] public Vector3f pos;
    [ProtoMember(3)] public int copyId;
    [ProtoMember(4)] public List<int> pets = new List<int>();

    public MsgMagicTowerEnterCopy()
    {
    }

    public MsgMagicTowerEnterCopy(int logicObjectId, Vector3f pos, int copyId, List<int> pets)
    {
        this.logicObjectId = logicObjectId;
        this.pos = pos;
        this.copyId = copyId;
        this.pets = pets;
    }
}

public class MsgMagicTowerHitMonster
{
    [ProtoMember(1)] public Vector3f pos;

    public MsgMagicTowerHitMonster()
    {
    }

    public MsgMagicTowerHitMonster(Vector3f pos)
    {
        this.pos = pos;
    }
}

public class MsgMagicTowerQueryMonsterInfo
{
    [ProtoMember(1)] public int nodeId;

    public MsgMagicTowerQueryMonsterInfo()
    {
    }

    public MsgMagicTowerQueryMonsterInfo(int nodeId)
    {
        this.nodeId = nodeId;
    }
}

public class MsgMagicTowerGainItem
{
    [ProtoMember(1)] public Vector3f pos;

    public MsgMagicTowerGainItem()
    {
    }

    public MsgMagicTowerGainItem(Vector3f pos)
    {
        this.pos = pos;
    }
}

public class MsgMagicTowerRelive
{
    [ProtoMember(1)] public bool first;

    public MsgMagicTowerRelive()
    {
    }

    public MsgMagicTowerRelive(bool first)
    {
        this.first = first;
    }
}

public class MsgMagicTowerReset
{
}

public class MsgQueryAttrInfo
{
    [ProtoMember(1)] public long uuid;

    public MsgQueryAttrInfo()
    {
    }

    public MsgQueryAttrInfo(long uuid)
    {
        this.uuid = uuid;
    }
}

public class MsgQueryAttrInfoRet
{
    [ProtoMember(1)] public NetBuffer attrData;
    [ProtoMember(2)] public NetBuffer combatAttrData;
}

/// <summary>A creature's attributes changed: attrData holds the attributes (AttributeTypeDef keys) named in attrTypes,
/// combatAttrData the combat attributes (CombatAttrTypeDef keys) that changed.</summary>
public class MsgSyncAttrs
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public NetBuffer attrData;
    [ProtoMember(3)] public NetBuffer combatAttrData;
    [ProtoMember(4)] public List<int> attrTypes = new List<int>();
}
