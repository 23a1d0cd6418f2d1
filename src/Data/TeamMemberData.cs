/// <summary>One team member as the server sends it (ClientRoleTeam.onPlayerJoinTeam, syncMemberData).</summary>
public class TeamMemberData
{
}
