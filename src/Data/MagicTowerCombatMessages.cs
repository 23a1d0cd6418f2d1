using System.Collections.Generic;
using hcore;

// The tower's fight messages: each travels as its MessageId code and its fields (RoleScene.ToBuffer / FromBuffer).

/// <summary>One side of a fight as the combat window opens: a creature (logicObjectId), or 0 for its whole camp.</summary>
public class MagicTowerCombatObjectInfo
{
    [ProtoMember(1)] public int logicObjectId;
    [ProtoMember(2)] public int maxHp;
    [ProtoMember(3)] public int curHp;
    [ProtoMember(4)] public int maxMp;
    [ProtoMember(5)] public int curMp;
    [ProtoMember(6)] public int maxSp;
    [ProtoMember(7)] public int curSp;
    [ProtoMember(8)] public int attack;
    [ProtoMember(9)] public int defense;
    [ProtoMember(10)] public int agility;
}

/// <summary>A fight starts: the player's side and the enemy's side.</summary>
public class MsgMagicTowerCombat
{
    [ProtoMember(1)] public MagicTowerCombatObjectInfo playerInfo;
    [ProtoMember(2)] public MagicTowerCombatObjectInfo enemyInfo;
}

/// <summary>The monster a node holds: monsterId is the node's id (MagicTowerNode), its combat attributes and skills (id, level).</summary>
public class MsgMagicTowerQueryMonsterInfoRet
{
    [ProtoMember(1)] public int monsterId;
    [ProtoMember(2)] public NetBuffer combatAttrData;
    [ProtoMember(3)] public Dictionary<int, int> skills = new Dictionary<int, int>();
}

/// <summary>A creature enters the fight's scene: its logic object, GameObject row, camp, kind and attributes.</summary>
public class MsgCombatObjectEnterScene
{
    [ProtoMember(1)] public int logicObjectId;
    [ProtoMember(2)] public long uuid;
    [ProtoMember(3)] public int gameObjectId;
    [ProtoMember(4)] public int campId;
    [ProtoMember(5)] public bool isPlayer;
    [ProtoMember(6)] public bool isPet;
    [ProtoMember(7)] public string name;
    [ProtoMember(8)] public int level;
    [ProtoMember(9)] public int hp;
    [ProtoMember(10)] public int maxHp;
    [ProtoMember(11)] public int mp;
    [ProtoMember(12)] public int maxMp;
    [ProtoMember(13)] public int sp;
    [ProtoMember(14)] public int maxSp;
}

/// <summary>A creature leaves the scene.</summary>
public class MsgObjectDisappear
{
    [ProtoMember(1)] public int logicObjectId;
}

public class MsgNotifyUseSkill
{
    [ProtoMember(1)] public int objId;
    [ProtoMember(2)] public int skillId;
}

/// <summary>A damage board over a creature: type is a DamageBoardType.</summary>
public class MsgDamageBordInfo
{
    [ProtoMember(1)] public int objId;
    [ProtoMember(2)] public int type;
    [ProtoMember(3)] public int value;
}
