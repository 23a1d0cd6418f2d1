/*
 * Carries team events through the ClientRoleTeam interface: disbanding, join applications and
 * their handling, invitations and replies, kicks, departures, info changes, member sync, signing
 * and quick joins. client_role_team.Init creates a factory that registers itself with
 * hcore.System.Instance. The proxies it creates turn each call into an AsyncCall of numbered
 * fields and hand it to OutGoing. The abstract servlet reverses this: Process selects a case by
 * method id, reads the numbered fields back into object slots and calls the abstract handler of
 * the same name. Method ids 1 to 12 and the field positions in each proxy method line up with the
 * servlet's case numbers and inner switch indices.
 */
using hcore;

public class client_role_team
{
	/// <summary>
	/// Only the factory constructor's registration matters here, so the instance is not kept.
	/// </summary>
	public static void Init()
	{
        new ClientRoleTeamProxyFactory();
	}
}
// proxy
public class ClientRoleTeamProxy : ObjectProxy
{
	/// <summary>
	/// Returns the same name that the factory registers and that CreateProxy passes in, so all
	/// three use one string.
	/// </summary>
	public static string interface_name()
	{
		return "ClientRoleTeam";
	}
	public ClientRoleTeamProxy(string inf, long id) : base(inf, id)
	{}
	/// <summary>
	/// Ids run from 1 to 12 in the order the methods appear, and each id is the case label that
	/// ClientRoleTeamServlet.Process switches on for that method.
	/// </summary>
	public static Method onDisbandTeam_method = new Method("onDisbandTeam", 1, true, 10000);
	public void onDisbandTeam(long teamId)
	{
		// Every proxy method follows the same steps: create a fresh AsyncCall, initialise it from
		// the Method's id and OneWay value, declare the field count, set the fields from index 1
		// upward, then send it with OutGoing.
		AsyncCall call = new AsyncCall();
		call.Init(onDisbandTeam_method.MethodId(), onDisbandTeam_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, teamId);
		OutGoing(onDisbandTeam_method, call);
	}

	public static Method onApplyJoinTeam_method = new Method("onApplyJoinTeam", 2, true, 10000);
	public void onApplyJoinTeam(long teamId, TeamApplyData applyData)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onApplyJoinTeam_method.MethodId(), onApplyJoinTeam_method.OneWay(), null);
		// teamId goes out as field 1 and applyData as field 2, which are the indices that case 2
		// of the servlet loads them from.
		call.SetCount(2);
		call.Set(1, teamId);
		call.Set(2, applyData);
		OutGoing(onApplyJoinTeam_method, call);
	}

	public static Method onHandleApplyJoinTeam_method = new Method("onHandleApplyJoinTeam", 3, true, 10000);
	public void onHandleApplyJoinTeam(RoleTeamData roleTeamData, TeamData teamData, bool accept)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onHandleApplyJoinTeam_method.MethodId(), onHandleApplyJoinTeam_method.OneWay(), null);
		// SetCount(3) matches the three Set calls; the boolean accept travels as field 3 after the
		// two data objects.
		call.SetCount(3);
		call.Set(1, roleTeamData);
		call.Set(2, teamData);
		call.Set(3, accept);
		OutGoing(onHandleApplyJoinTeam_method, call);
	}

	public static Method onPlayerJoinTeam_method = new Method("onPlayerJoinTeam", 4, true, 10000);
	public void onPlayerJoinTeam(TeamMemberData memberData)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onPlayerJoinTeam_method.MethodId(), onPlayerJoinTeam_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, memberData);
		OutGoing(onPlayerJoinTeam_method, call);
	}

	public static Method onInviteJoinTeam_method = new Method("onInviteJoinTeam", 5, true, 10000);
	public void onInviteJoinTeam(TeamInviteData inviteData)
	{
		AsyncCall call = new AsyncCall();
		// The whole TeamInviteData object is a single field, index 1.
		call.Init(onInviteJoinTeam_method.MethodId(), onInviteJoinTeam_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, inviteData);
		OutGoing(onInviteJoinTeam_method, call);
	}

	public static Method onResponseInviteJoinTeam_method = new Method("onResponseInviteJoinTeam", 6, true, 10000);
	public void onResponseInviteJoinTeam(string invitorName, string teamName, bool accept)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onResponseInviteJoinTeam_method.MethodId(), onResponseInviteJoinTeam_method.OneWay(), null);
		call.SetCount(3);
		// Both strings are positional, so swapping invitorName and teamName here would go
		// unnoticed on the receiving side, because the servlet loads fields 1 and 2 with the same
		// string type.
		call.Set(1, invitorName);
		call.Set(2, teamName);
		call.Set(3, accept);
		OutGoing(onResponseInviteJoinTeam_method, call);
	}

	public static Method onKickoutTeam_method = new Method("onKickoutTeam", 7, true, 10000);
	public void onKickoutTeam(long teamId, string teamName)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onKickoutTeam_method.MethodId(), onKickoutTeam_method.OneWay(), null);
		// teamId and teamName go out as fields 1 and 2; case 7 of the servlet loads field 1 as
		// long and field 2 as string.
		call.SetCount(2);
		call.Set(1, teamId);
		call.Set(2, teamName);
		OutGoing(onKickoutTeam_method, call);
	}

	public static Method onPlayerLeaveTeam_method = new Method("onPlayerLeaveTeam", 8, true, 10000);
	public void onPlayerLeaveTeam(long playerUuid)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onPlayerLeaveTeam_method.MethodId(), onPlayerLeaveTeam_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, playerUuid);
		OutGoing(onPlayerLeaveTeam_method, call);
	}

	public static Method onTeamInfoChanged_method = new Method("onTeamInfoChanged", 9, true, 10000);
	/// <summary>
	/// The argument type is TeamInfoSetData rather than TeamData, and case 9 of the servlet loads
	/// field 1 with that same type.
	/// </summary>
	public void onTeamInfoChanged(TeamInfoSetData teamData)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onTeamInfoChanged_method.MethodId(), onTeamInfoChanged_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, teamData);
		OutGoing(onTeamInfoChanged_method, call);
	}

	/// <summary>
	/// syncMemberData sends the same TeamMemberData type as onPlayerJoinTeam but under id 10, so
	/// the receiver tells the two apart only by method id.
	/// </summary>
	public static Method syncMemberData_method = new Method("syncMemberData", 10, true, 10000);
	public void syncMemberData(TeamMemberData memberData)
	{
		AsyncCall call = new AsyncCall();
		call.Init(syncMemberData_method.MethodId(), syncMemberData_method.OneWay(), null);
		call.SetCount(1);
		call.Set(1, memberData);
		OutGoing(syncMemberData_method, call);
	}

	public static Method onPlayerSign_method = new Method("onPlayerSign", 11, true, 10000);
	public void onPlayerSign(long playerUuid, bool allSigned, bool freshReward)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onPlayerSign_method.MethodId(), onPlayerSign_method.OneWay(), null);
		// playerUuid is field 1, allSigned is field 2 and freshReward is field 3; the servlet's
		// case 11 reads the two booleans by these indices, not by name.
		call.SetCount(3);
		call.Set(1, playerUuid);
		call.Set(2, allSigned);
		call.Set(3, freshReward);
		OutGoing(onPlayerSign_method, call);
	}

	public static Method onQuickJoinTeam_method = new Method("onQuickJoinTeam", 12, true, 10000);
	/// <summary>
	/// Sends the same two types as onHandleApplyJoinTeam, without the accept flag, under id 12.
	/// </summary>
	public void onQuickJoinTeam(RoleTeamData roleTeamData, TeamData teamData)
	{
		AsyncCall call = new AsyncCall();
		call.Init(onQuickJoinTeam_method.MethodId(), onQuickJoinTeam_method.OneWay(), null);
		call.SetCount(2);
		call.Set(1, roleTeamData);
		call.Set(2, teamData);
		OutGoing(onQuickJoinTeam_method, call);
	}

}

public class ClientRoleTeamProxyFactory : IProxyFactory
{
    public ClientRoleTeamProxyFactory()
    {
        // Registers under the name that CreateProxy gives each proxy and that
        // ClientRoleTeamServlet.InterfaceName returns.
        hcore.System.Instance.RegisterProxyFactory("ClientRoleTeam", this);
    }
    /// <summary>
    /// Builds a proxy for the given id and hands the id, together with the interface name, to the
    /// ObjectProxy base constructor.
    /// </summary>
    public ObjectProxy CreateProxy(long id)
    {
        return new ClientRoleTeamProxy("ClientRoleTeam", id);
    }
}

// servlet
public abstract class ClientRoleTeamServlet : Servlet
{
    public ClientRoleTeamServlet(bool reg, long id) : base(reg, id)
	{
    }
	/// <summary>
	/// Subclasses implement these twelve handlers. Process calls one of them once per decoded call,
	/// after every field of that call has been read.
	/// </summary>
	public abstract void onDisbandTeam(long teamId);

	public abstract void onApplyJoinTeam(long teamId, TeamApplyData applyData);

	public abstract void onHandleApplyJoinTeam(RoleTeamData roleTeamData, TeamData teamData, bool accept);

	public abstract void onPlayerJoinTeam(TeamMemberData memberData);

	public abstract void onInviteJoinTeam(TeamInviteData inviteData);

	public abstract void onResponseInviteJoinTeam(string invitorName, string teamName, bool accept);

	public abstract void onKickoutTeam(long teamId, string teamName);

	public abstract void onPlayerLeaveTeam(long playerUuid);

	public abstract void onTeamInfoChanged(TeamInfoSetData teamData);

	public abstract void syncMemberData(TeamMemberData memberData);

	public abstract void onPlayerSign(long playerUuid, bool allSigned, bool freshReward);

	public abstract void onQuickJoinTeam(RoleTeamData roleTeamData, TeamData teamData);


	public override string InterfaceName()
	{
		return "ClientRoleTeam";
	}
	/// <summary>
	/// Each case runs the same loop. It reads a ushort count of fields, then for each field a
	/// ushort tag that Serializer splits into a field index and a data type. The index chooses
	/// which object slot Load fills, and the data type is what Load or SkipBuffer receives to read
	/// the value. Slots are cast only after the loop ends, so fields can arrive in any order.
	/// </summary>
	public override void Process(NetInStream inStream, NetOutStream outStream, int method_id, byte service_type)
	{
        switch(method_id)
		{
            case 1:
            {
                object param_teamId = null;
                // A count of zero skips the loop and leaves every slot null.
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            // The target type passed to Load comes from the index alone; datatype
                            // is the wire form read from the tag.
                            Serializer.Load(inStream, datatype,typeof(long),ref param_teamId);
                        } break;
                       default:
                       {
                            // Skipping by data type consumes the unknown field's bytes, so the
                            // next ReadCount lands on the following tag; without it the remaining
                            // fields would be read from the wrong position.
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // teamId is a long. If field 1 never arrives, the slot stays null and unboxing it
                // throws NullReferenceException, so the handler is not called.
                onDisbandTeam( (long) param_teamId);
            } break;
            case 2:
            {
                object param_teamId = null;
                object param_applyData = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(long),ref param_teamId);
                        } break;
                        case 2:
                        {
                            Serializer.Load(inStream, datatype,typeof(TeamApplyData),ref param_applyData);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // applyData can reach the handler as null when field 2 is absent, while a missing
                // teamId fails at the (long) cast.
                onApplyJoinTeam( (long) param_teamId,(TeamApplyData) param_applyData);
            } break;
            case 3:
            {
                object param_roleTeamData = null;
                object param_teamData = null;
                object param_accept = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(RoleTeamData),ref param_roleTeamData);
                        } break;
                        case 2:
                        {
                            Serializer.Load(inStream, datatype,typeof(TeamData),ref param_teamData);
                        } break;
                        case 3:
                        {
                            Serializer.Load(inStream, datatype,typeof(bool),ref param_accept);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // The two reference-type arguments can be null if their fields are missing; accept
                // has to be present, or the (bool) cast throws.
                onHandleApplyJoinTeam( (RoleTeamData) param_roleTeamData,(TeamData) param_teamData,(bool) param_accept);
            } break;
            case 4:
            {
                object param_memberData = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(TeamMemberData),ref param_memberData);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // memberData is passed as null when no field 1 arrives.
                onPlayerJoinTeam( (TeamMemberData) param_memberData);
            } break;
            case 5:
            {
                object param_inviteData = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(TeamInviteData),ref param_inviteData);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // The same pattern applies with TeamInviteData: a missing field gives the handler
                // null.
                onInviteJoinTeam( (TeamInviteData) param_inviteData);
            } break;
            case 6:
            {
                object param_invitorName = null;
                object param_teamName = null;
                object param_accept = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(string),ref param_invitorName);
                        } break;
                        case 2:
                        {
                            Serializer.Load(inStream, datatype,typeof(string),ref param_teamName);
                        } break;
                        case 3:
                        {
                            Serializer.Load(inStream, datatype,typeof(bool),ref param_accept);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // Fields 1 and 2 are both strings, so which argument each becomes depends only on
                // its index.
                onResponseInviteJoinTeam( (string) param_invitorName,(string) param_teamName,(bool) param_accept);
            } break;
            case 7:
            {
                object param_teamId = null;
                object param_teamName = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(long),ref param_teamId);
                        } break;
                        case 2:
                        {
                            Serializer.Load(inStream, datatype,typeof(string),ref param_teamName);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // A call carrying only field 2 still fails at the (long) cast, because teamId is
                // required for the handler to run.
                onKickoutTeam( (long) param_teamId,(string) param_teamName);
            } break;
            case 8:
            {
                object param_playerUuid = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(long),ref param_playerUuid);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // A null slot makes the (long) cast throw, so playerUuid has to be sent.
                onPlayerLeaveTeam( (long) param_playerUuid);
            } break;
            case 9:
            {
                object param_teamData = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(TeamInfoSetData),ref param_teamData);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // Field 1 is loaded as TeamInfoSetData, which matches the proxy's
                // onTeamInfoChanged argument type.
                onTeamInfoChanged( (TeamInfoSetData) param_teamData);
            } break;
            case 10:
            {
                object param_memberData = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(TeamMemberData),ref param_memberData);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // Case 10 decodes the same TeamMemberData as case 4; only the method id decides
                // whether syncMemberData or onPlayerJoinTeam runs.
                syncMemberData( (TeamMemberData) param_memberData);
            } break;
            case 11:
            {
                object param_playerUuid = null;
                object param_allSigned = null;
                object param_freshReward = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(long),ref param_playerUuid);
                        } break;
                        case 2:
                        {
                            Serializer.Load(inStream, datatype,typeof(bool),ref param_allSigned);
                        } break;
                        case 3:
                        {
                            Serializer.Load(inStream, datatype,typeof(bool),ref param_freshReward);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // All three arguments are value types, so each of fields 1 to 3 has to be present
                // for the handler to be called.
                onPlayerSign( (long) param_playerUuid,(bool) param_allSigned,(bool) param_freshReward);
            } break;
            case 12:
            {
                object param_roleTeamData = null;
                object param_teamData = null;
                ushort length = inStream.ReadCount();
                for(int i=0;i < length;i++)
                {
                    ushort type = inStream.ReadCount();
                    ushort index = Serializer.ParseFieldIndex(type);
                    Serializer.DataType datatype = Serializer.ParseDataType(type);
                     switch(index)
					{
                        case 1:
                        {
                            Serializer.Load(inStream, datatype,typeof(RoleTeamData),ref param_roleTeamData);
                        } break;
                        case 2:
                        {
                            Serializer.Load(inStream, datatype,typeof(TeamData),ref param_teamData);
                        } break;
                       default:
                       {
                            Serializer.SkipBuffer(datatype, inStream);
                            LogSystem<LogicLog>.Warn("method "+method_id+" param "+index+" not found in ClientRoleTeamServlet!");
                       } break;
					}                
				}
                // Both slots can be null when their fields are missing; unlike case 3, this case
                // has no flag.
                onQuickJoinTeam( (RoleTeamData) param_roleTeamData,(TeamData) param_teamData);
            } break;
            default:
			{
                // An unknown id leaves that call's fields unread in inStream and only logs an
                // error.
                LogSystem<LogicLog>.Error("method " + method_id + " not found in ClientRoleTeamServlet!");
            } break;
        }
    }
}
