// Records that the local events carry (C_LocalEvents.cs).

public class RoleChatGroupData
{
}

public class ChatGroupInviteData
{
}

public class ChatGroupApplyData
{
}

public class ChatGroupData
{
}

/// <summary>A video or picture a role owns, as the home's video furniture picks it.</summary>
public class MediaData
{
    public long ownerUuid;
    public long uuid;
    public string path;
}
