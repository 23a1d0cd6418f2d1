/// <summary>
/// Declares small event payload classes derived from ModuleEvent, one class per kind of notice:
/// chat group, guild and team chats, group invitations, applications and settings, minigame inputs
/// for several ball, bounce, race and billiards games, a room panel and media deletion. Every
/// constructor passes null to the ModuleEvent base constructor and copies its arguments into public
/// fields without checking or changing them. Several classes carry fields with identical names and
/// types, so the class type is what tells one event from another. Reference arguments such as data
/// objects and lists are stored as given, so the event and its caller share the same objects.
/// </summary>
public class E_GroupChat : ModuleEvent
{
    public long uuid;
    public string name;
    public string iconpath;
    public E_GroupChat(long uuid,string name,string iconpath):base(null)
    {
        this.uuid = uuid;
        this.name = name;
        this.iconpath = iconpath;
    }
}

/// <summary>
/// Has the same three fields and constructor shape as E_GroupChat, so only the class type tells a
/// guild chat apart from a group chat.
/// </summary>
public class E_GuildChat : ModuleEvent
{
    public long uuid;
    public string name;
    public string iconpath;
    public E_GuildChat(long uuid, string name, string iconpath) : base(null)
    {
        this.uuid = uuid;
        this.name = name;
        this.iconpath = iconpath;
    }
}

/// <summary>
/// Same fields as E_GroupChat and E_GuildChat; only the type marks this as a team chat.
/// </summary>
public class E_TeamChat : ModuleEvent
{
    public long uuid;
    public string name;
    public string iconpath;
    public E_TeamChat(long uuid, string name, string iconpath) : base(null)
    {
        this.uuid = uuid;
        this.name = name;
        this.iconpath = iconpath;
    }
}

public class E_EnterChatGroup : ModuleEvent
{
    /// <summary>
    /// Holds the caller's RoleChatGroupData reference, so changes the caller makes to that object
    /// later are seen by anyone reading this field.
    /// </summary>
    public RoleChatGroupData data;
    public E_EnterChatGroup(RoleChatGroupData data) : base(null)
    {
        this.data = data;
    }
}

public class E_InviteJoinGroup : ModuleEvent
{
    public ChatGroupInviteData data;
    public E_InviteJoinGroup(ChatGroupInviteData data) : base(null)
    {
        this.data = data;
    }
}

public class E_ApplyJoinGroup : ModuleEvent
{
    public ChatGroupApplyData data;
    public E_ApplyJoinGroup(ChatGroupApplyData data) : base(null)
    {
        this.data = data;
    }
}

public class E_SetGroupInfo : ModuleEvent
{
    public ChatGroupData data;
    public E_SetGroupInfo(ChatGroupData data) : base(null)
    {
        this.data = data;
    }
}

public class E_ShowGroupMemberList : ModuleEvent
{
    /// <summary>
    /// groupUuid is copied unchanged, and E_ShowGroupManager below carries the same single field,
    /// so handlers tell the two apart only by type.
    /// </summary>
    public long groupUuid;
    public E_ShowGroupMemberList(long groupUuid) : base(null)
    {
        this.groupUuid = groupUuid;
    }
}

public class E_ShowGroupManager : ModuleEvent
{
    public long groupUuid;
    public E_ShowGroupManager(long groupUuid) : base(null)
    {
        this.groupUuid = groupUuid;
    }
}

public class E_BounceStartJump : ModuleEvent
{
    /// <summary>
    /// The 0 initializer never survives construction, because the only constructor always
    /// overwrites force with its argument.
    /// </summary>
    public float force = 0;
    public E_BounceStartJump(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_BallEliminateForceChanged : ModuleEvent
{
    public float force = 0;
    public E_BallEliminateForceChanged(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_OnBallEliminateHit : ModuleEvent
{
    public float force = 0;
    public E_OnBallEliminateHit(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_BasketBallLevelStart : ModuleEvent
{
    /// <summary>
    /// The false initializer is replaced in the only constructor, so startGame is false only when
    /// the caller passes false.
    /// </summary>
    public bool startGame = false;
    public E_BasketBallLevelStart(bool startGame) : base(null)
    {
        this.startGame = startGame;
    }
}

public class E_BasketBallForceChanged : ModuleEvent
{
    public float force = 0;
    public E_BasketBallForceChanged(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_BasketBallStartShoot : ModuleEvent
{
    public float force = 0;
    public E_BasketBallStartShoot(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_BounceCombatLevelStart : ModuleEvent
{
    public bool startGame = false;
    public E_BounceCombatLevelStart(bool startGame) : base(null)
    {
        this.startGame = startGame;
    }
}

public class E_BounceCombatJumpForceChanged : ModuleEvent
{
    public float force = 0;
    public E_BounceCombatJumpForceChanged(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_BounceCombatJumpDirectionChanged : ModuleEvent
{
    public float direction = 0;
    public E_BounceCombatJumpDirectionChanged(float direction) : base(null)
    {
        this.direction = direction;
    }
}

public class E_BounceCombatShootForceChanged : ModuleEvent
{
    public float force = 0;
    public E_BounceCombatShootForceChanged(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_BounceCombatShootDirectionChanged : ModuleEvent
{
    public float direction = 0;
    public E_BounceCombatShootDirectionChanged(float direction) : base(null)
    {
        this.direction = direction;
    }
}

public class E_BounceCombatShoot : ModuleEvent
{
    public float force = 0;
    public float direction = 0;
    /// <summary>
    /// Both parameters are float, so a call that swaps force and direction still compiles; the
    /// order is force first, then direction.
    /// </summary>
    public E_BounceCombatShoot(float force,float direction) : base(null)
    {
        this.force = force;
        this.direction = direction;
    }
}

public class E_TowerDefenseLevelStart : ModuleEvent
{
    public bool startGame = false;
    public E_TowerDefenseLevelStart(bool startGame) : base(null)
    {
        this.startGame = startGame;
    }
}

public class E_FastBounceLevelStart : ModuleEvent
{
    public bool startGame = false;
    /// <summary>
    /// The three lists are stored by reference, not copied, and nothing here checks that they are
    /// non-null or have equal counts.
    /// </summary>
    public System.Collections.Generic.List<float> boxSizes;
    public System.Collections.Generic.List<float> boxPosX;
    public System.Collections.Generic.List<float> boxPosY;
    /// <summary>
    /// startGame comes last in the argument list although it is the first field, so callers pass
    /// the three lists before the flag, for example new E_FastBounceLevelStart(sizes, xs, ys,
    /// true).
    /// </summary>
    public E_FastBounceLevelStart(System.Collections.Generic.List<float> boxSizes,
        System.Collections.Generic.List<float> boxPosX,
        System.Collections.Generic.List<float> boxPosY,
        bool startGame) : base(null)
    {
        this.startGame = startGame;
        this.boxSizes = boxSizes;
        this.boxPosX = boxPosX;
        this.boxPosY = boxPosY;
    }
}

public class E_FastBounceForceChanged : ModuleEvent
{
    public float force = 0;
    public E_FastBounceForceChanged(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_FastBounceStartJump : ModuleEvent
{
    public float force = 0;
    public E_FastBounceStartJump(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_CarRaceStartMove : ModuleEvent
{
    /// <summary>
    /// dir is an int here, unlike the float direction fields of the other minigame events, and any
    /// int value is accepted without range checks.
    /// </summary>
    public int dir = 0;
    public E_CarRaceStartMove(int dir) : base(null)
    {
        this.dir = dir;
    }
}

public class E_FootBallLevelStart : ModuleEvent
{
    public bool startGame = false;
    public E_FootBallLevelStart(bool startGame) : base(null)
    {
        this.startGame = startGame;
    }
}

public class E_FootBallForceChanged : ModuleEvent
{
    public float force = 0;
    public E_FootBallForceChanged(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_FootBallDirectionChanged : ModuleEvent
{
    public float direction = 0;
    public E_FootBallDirectionChanged(float direction) : base(null)
    {
        this.direction = direction;
    }
}

public class E_FootBallStartShoot : ModuleEvent
{
    public float force = 0;
    public E_FootBallStartShoot(float force) : base(null)
    {
        this.force = force;
    }
}

public class E_OnBilliardsRotateStick : ModuleEvent
{
    /// <summary>
    /// E_OnBilliardsRotateStick carries a delta while E_OnBilliardsSetStickDirection below carries
    /// a dir; both are raw floats copied without clamping, so a negative value reaches readers
    /// unchanged.
    /// </summary>
    public float delta = 0;
    public E_OnBilliardsRotateStick(float delta) : base(null)
    {
        this.delta = delta;
    }
}

public class E_OnBilliardsSetStickDirection : ModuleEvent
{
    public float dir = 0;
    public E_OnBilliardsSetStickDirection(float dir) : base(null)
    {
        this.dir = dir;
    }
}

public class E_OnBilliardsHit : ModuleEvent
{
    public float force = 0;
    public E_OnBilliardsHit(float force) : base(null)
    {
        this.force = force;
    }
}


public class E_ShowSetRoomIngamePanel : ModuleEvent
{
    /// <summary>
    /// ingameId is copied unchanged; any int, including zero or a negative value, is accepted.
    /// </summary>
    public int ingameId;
    public E_ShowSetRoomIngamePanel(int ingameId) : base(null)
    {
        this.ingameId = ingameId;
    }
}

public class E_DeleteMedia : ModuleEvent
{
    /// <summary>
    /// Stores the MediaData reference as given; a null argument is accepted and kept.
    /// </summary>
    public MediaData mediaData;
    public E_DeleteMedia(MediaData mediaData) : base(null)
    {
        this.mediaData = mediaData;
    }
}
