using hcore;

/// <summary>One team member as the server sends it (ClientRoleTeam.onPlayerJoinTeam, syncMemberData).</summary>
public class TeamMemberData
{
    [ProtoMember(1)] public long uuid;
    [ProtoMember(2)] public string name;
    [ProtoMember(3)] public int level;
}
