using System.Collections.Generic;
using hcore;

// The home's messages (HomeSceneManager): each travels as its MessageId code and its fields.

/// <summary>Where one fitment item stands: its table id, the item it stands on (0: the floor), position and turn; and
/// the video put on it (0: none).</summary>
public class FitmentData
{
    [ProtoMember(1)] public int fitmentId;
    [ProtoMember(2)] public long parentItemId;
    [ProtoMember(3)] public Vector3f pos;
    [ProtoMember(4)] public int rotateAngle;
    [ProtoMember(5)] public long videoUuid;
}

/// <summary>A whole home: homeType 1 has a house shell (the fitment homeFitmentId); its fitments by item id.</summary>
public class HomeData
{
    [ProtoMember(1)] public int homeType;
    [ProtoMember(2)] public int homeFitmentId;
    [ProtoMember(3)] public Dictionary<long, FitmentData> fitmentData = new Dictionary<long, FitmentData>();
}

public class MsgPlaceFitment
{
    [ProtoMember(1)] public long fitmentItemId;
    [ProtoMember(2)] public long homeId;
    [ProtoMember(3)] public FitmentData fitmentData;
}

public class MsgUnPlaceFitment
{
    [ProtoMember(1)] public long fitmentItemId;
}

public class MsgSyncHomeData
{
    [ProtoMember(1)] public HomeData homeData;
}
