using hcore;

// Scene messages: each travels as its MessageId code and its fields (RoleScene.ToBuffer / FromBuffer).

public class MsgOpenMagicTowerScene
{
}

public class MsgResponseEnterScene
{
    [ProtoMember(1)] public int sceneClassId;
    [ProtoMember(2)] public int sceneId;
    [ProtoMember(3)] public Vector3f enterPos;
    [ProtoMember(4)] public string sceneResPath;
}
