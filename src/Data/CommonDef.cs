/// <summary>
/// Values skip 2 and 3. Keep each number as written.
/// </summary>
public enum CommonFlagType
{
	FirstLogined	= 1,//是否第一次登陆,bool
	ChangeName      = 4,//改过名字了,bool
}

/// <summary>
/// Values jump from 5 to 10.
/// </summary>
public enum CommonDataType
{
	SignedDays	= 1,	//签到天数
	VipExp		= 2,	//VIP经验
	Exp			= 3,	//经验
	UITransparent = 4,//UI透明度
	PublicChatCountToday = 5, //当天聊天次数
	GuildSignedDays = 10,//公会签到天数
}
