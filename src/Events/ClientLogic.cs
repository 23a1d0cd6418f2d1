/*
 * Defines payload classes for module events, mostly derived from ModuleEvent and each passing null
 * to its base constructor. Most carry one reference or id captured in the constructor and held in
 * a public field, so whoever receives the event reads that field directly. Check events carry a
 * bool that starts true, so the answer stays yes unless some receiver sets it to false before the
 * sender reads it back. The pop-up confirm event derives from E_PopUpBase and adds an OK callback
 * to the cancel callback and text that it hands to that base.
 */
using UnityEngine;
using System;
using Pathfinding;
using LogicModule;

/// <summary>
/// 请求的音乐
/// </summary>
public class E_OnRequestMusic : ModuleEvent
{
	public RequestSongData data;

	/// <summary>
	/// The stored data is the event's only payload, because null goes to the ModuleEvent base here
	/// as in every class below.
	/// </summary>
	public E_OnRequestMusic(RequestSongData data) : base(null)
	{
		this.data = data;
	}
}


/// <summary>
/// 更新人物属性
/// </summary>
public class E_UpdateRole : ModuleEvent
{
	public RoleData roleData;

	public E_UpdateRole(RoleData roleData) : base(null)
	{
		this.roleData = roleData;
	}
}

/// <summary>
/// 是否可以改变手动目标点
/// </summary>
public class E_CheckPlayerMoveToController : ModuleEvent
{
    /// <summary>
    /// Query field: the sender raises the event and then reads this flag, so any receiver can veto
    /// the change by setting it to false; with no receiver the result is true.
    /// </summary>
    public bool result = true;

    public E_CheckPlayerMoveToController()
    : base(null)
    {
    }
}

/// <summary>
/// 检查是否有自定义相机
/// </summary>
public class E_CheckPlayerCameraController : ModuleEvent
{
    /// <summary>
    /// Same veto pattern as the move-to check: true unless a receiver clears it.
    /// </summary>
    public bool result = true;

    public E_CheckPlayerCameraController()
        : base(null)
    {
    }
}

/// <summary>
/// 飞行
/// </summary>
public class E_Fly : ModuleEvent
{
	public long objId;

	/// <summary>
	/// Omitting the argument stores -1L, so E_Fly() and E_Fly(-1L) carry the same payload.
	/// </summary>
	public E_Fly(long objId = -1L) : base(null)
	{
		this.objId = objId;
	}
}

/// <summary>
/// 检查是否可以飞行
/// </summary>
public class E_CheckCanFly : ModuleEvent
{
	/// <summary>
	/// Starts true, so flying is allowed unless a receiver sets this to false.
	/// </summary>
	public bool result = true;

	public E_CheckCanFly() :base(null)
	{
	}
}

/// <summary>
/// 取消飞行 开始取消
/// </summary>
public class E_UnFly : ModuleEvent
{
	public long objId;

	/// <summary>
	/// Same -1L default as E_Fly, so the fly and unfly events can be raised without an id in the
	/// same way.
	/// </summary>
	public E_UnFly(long objId = -1L) : base(null)
	{
		this.objId = objId;
	}
}

/// <summary>
/// 检查是否可以取消飞行
/// </summary>
public class E_CheckCanUnFly : ModuleEvent
{
	/// <summary>
	/// Starts true, so cancelling flight is allowed unless a receiver clears it.
	/// </summary>
	public bool result = true;

	public E_CheckCanUnFly() :base(null)
	{
	}
}


/// <summary>
/// 取消飞行完成
/// </summary>
public class E_FinishUnFly : ModuleEvent
{
	public long objId;

	/// <summary>
	/// Raised for the end of cancelling flight, separately from E_UnFly, and takes the same
	/// optional id with the same -1L default.
	/// </summary>
	public E_FinishUnFly(long objId = -1L) : base(null)
	{
		this.objId = objId;
	}
}

public class E_FriendRemoved : ModuleEvent
{
	public long uuid;
	public E_FriendRemoved(long uuid) :base(null)
	{
		this.uuid = uuid;
	}
}

public class E_ShowGuildInfoCard : ModuleEvent
{
	public GuildInfo guildData;
	public E_ShowGuildInfoCard(GuildInfo guildData) : base(null)
	{
		this.guildData = guildData;
	}
}

public class E_EndEditFitment : ModuleEvent
{
	public LogicObject obj;

	public E_EndEditFitment(LogicObject obj):base(null)
	{
		this.obj = obj;
	}
}

public class E_ShowSetFitmentColorWnd:ModuleEvent
{
	public Item fitmentItem;
	public E_ShowSetFitmentColorWnd(Item fitmentItem) :base(null)
	{
		this.fitmentItem = fitmentItem;
	}
}

public class E_ShowSetFitmentVideoWnd : ModuleEvent
{
	public Item fitmentItem;
	public E_ShowSetFitmentVideoWnd(Item fitmentItem) : base(null)
	{
		this.fitmentItem = fitmentItem;
	}
}

public class E_ShowFitmentVideoWnd : ModuleEvent
{
	public Item fitmentItem;
	public E_ShowFitmentVideoWnd(Item fitmentItem) : base(null)
	{
		this.fitmentItem = fitmentItem;
	}
}

public class E_ItemRemoved:ModuleEvent
{
	/// <summary>
	/// 物体被移除
	/// </summary>
	public Item item;
	public E_ItemRemoved(Item item):base(null)
	{
		this.item = item;
	}
}

public class E_GainPet:ModuleEvent
{
	public ItemPet item;

	public E_GainPet(ItemPet item)
		: base(null)
	{
		this.item = item;
	}
}

public class E_GainSkill : ModuleEvent
{
	public ItemSkill item;

	public E_GainSkill(ItemSkill item)
		: base(null)
	{
		this.item = item;
	}
}

public class E_GainWeapon : ModuleEvent
{
	public ItemWeapon item;

	public E_GainWeapon(ItemWeapon item)
		: base(null)
	{
		this.item = item;
	}
}

public class E_GainItem : ModuleEvent
{
	/// <summary>
	/// 获得物品
	/// </summary>
	public Item item;
	public E_GainItem(Item item)
		: base(null)
	{
		this.item = item;
	}
}

// 通天塔

/// <summary>
/// 显示通天塔中央信息
/// </summary>
public class E_MagicTowerCenterNotice : ModuleEvent
{
	public string Content;

	public E_MagicTowerCenterNotice(string content)
		: base(null)
	{
		Content = content;
	}
}

public class E_ShowMagicTowerPopMenu  : ModuleEvent
{
	public Vector3 destPos;
	/// <summary>
	/// Written with its full namespace because only System, not System.Collections.Generic, is
	/// imported here.
	/// </summary>
	public System.Collections.Generic.List<PopMenuItemInfo> allMenus;
	public int id;
	/// <summary>
	/// The initializer is always overwritten by the constructor argument, which also defaults to
	/// true.
	/// </summary>
	public bool worldPos = true;

	public E_ShowMagicTowerPopMenu(Vector3 destPos, System.Collections.Generic.List<PopMenuItemInfo> allMenus, int id = 1, bool worldPos = true)
		: base(null)
	{
		this.destPos = destPos;
		this.allMenus = allMenus;
		this.id = id;
		this.worldPos = worldPos;
	}
}

public class E_ShowMagicTowerHelpBox : ModuleEvent
{
	public string Title;
	public string Content;

	public E_ShowMagicTowerHelpBox(string title,string content)
		: base(null)
	{
		Title = title;
		Content = content;
	}
}

public class E_ShowProtocalWnd : ModuleEvent
{
	public string Content;

	public E_ShowProtocalWnd(string content)
		: base(null)
	{
		Content = content;
	}
}

/// <summary>
/// 消息提示框(优先级类型)  有抛出即弹出  immediately控制是否马上显示
/// </summary>
public class E_MagicTowerPopUpConfirm : E_PopUpBase
{
	public Action OnOk;

	/// <summary>
	/// Passes null as the cancel callback to E_PopUpBase, so this form only supplies an OK action.
	/// </summary>
	public E_MagicTowerPopUpConfirm(string content, Action ok = null, bool immediately = true)
		: base(immediately, null, content)
	{
		OnOk = ok;
	}

	/// <summary>
	/// With cancel not optional, a call with one Action picks the first constructor, and a call
	/// with two Actions picks this one.
	/// </summary>
	public E_MagicTowerPopUpConfirm(string content, Action ok, Action cancel, bool immediately = true)
		: base(immediately, cancel, content)
	{
		OnOk = ok;
	}
}

public class E_ShowNoticeWnd:ModuleEvent
{
	public string Title;
	public string Content;

	public E_ShowNoticeWnd(string title, string content)
		: base(null)
	{
		Title = title;
		Content = content;
	}
}

/// <summary>
/// 检查主界面是否show
/// </summary>
public class E_CheckShowMainWnd : ModuleEvent 
{
    /// <summary>
    /// Starts true, so the main window shows unless a receiver sets this to false.
    /// </summary>
    public bool show = true;

    public E_CheckShowMainWnd()
        : base(null)
    {
        
    }
}


public class E_CheckCanSelectObject : ModuleEvent
{
	/// <summary>
	/// Starts true, so selection is allowed unless a receiver vetoes it.
	/// </summary>
	public bool can = true;

	public E_CheckCanSelectObject() : base(null)
	{
		
	}
}

/// <summary>
/// 请求修改选择
/// </summary>
public class E_RefixSelectObject : ModuleEvent
{
	public LogicObject obj;

	public E_RefixSelectObject(LogicObject obj):base(null)
	{
		this.obj = obj;
	}
}

public class E_CheckCameraRock:ModuleEvent
{
	public bool can = true;

	public E_CheckCameraRock() : base(null)
	{
		
	}
}

public class E_IsObjectShow : ModuleEvent
{
	public bool show = true;

	public E_IsObjectShow():base(null)
	{
		
	}
}

public class E_CheckShowMountBar:ModuleEvent
{
	/// <summary>
	/// Same default-true flag: the mount bar shows unless a receiver clears it.
	/// </summary>
	public bool result = true;
	public E_CheckShowMountBar() :base(null)
	{
		
	}
}


public class E_Equip : ModuleEvent
{
	public EquipItem item;
	public E_Equip(EquipItem item)
		: base(null)
	{
		this.item = item;
	}
}

/// <summary>
/// Same field and constructor as E_Equip, so only the class type tells the two events apart.
/// </summary>
public class E_Equip1 : ModuleEvent
{
	public EquipItem item;
	public E_Equip1(EquipItem item)
		: base(null)
	{
		this.item = item;
	}
}

public class E_UnEquip : ModuleEvent
{
	public EquipItem item;
	public E_UnEquip(EquipItem item)
		: base(null)
	{
		this.item = item;
	}
}
/// <summary>
/// Mirrors E_UnEquip exactly and differs from it only in class type, as E_Equip1 does from E_Equip.
/// </summary>
public class E_UnEquip1 : ModuleEvent
{
	public EquipItem item;
	public E_UnEquip1(EquipItem item)
		: base(null)
	{
		this.item = item;
	}
}
