/// <summary>
/// Assigns fixed integer codes to the game's network messages, item subtypes, item custom-data
/// kinds, player body or attachment slots and media kinds. MessageId mixes explicit values with
/// implicit ones: each unassigned member is one more than the member written before it, so groups
/// are pinned with explicit values and members are placed out of numeric order. Apart from the two
/// IDMSG aliases, no two MessageId members share a value. Because the codes are plain integers,
/// changing any value or inserting a member inside an implicit run renumbers everything after it in
/// that run.
/// </summary>
public enum MessageId
{
	MID_NONE = 0,
    //sync attr
    MID_MsgSyncAttrs,
	/// <summary>
	/// Alias of MID_MsgSyncAttrs, so both equal 1; the next member then counts on from 1, giving
	/// MID_MsgSyncAttrsDB 2 through MID_MsgIncHp 5.
	/// </summary>
	IDMSGSYNCATTRS = MID_MsgSyncAttrs,
	MID_MsgSyncAttrsDB,
	MID_MsgSyncAttrToSimulation,
	MID_MsgAvatarChange,
	MID_MsgIncHp,
	/// <summary>
	/// Pinned to 154, so MID_MsgQueryAttrInfoRet becomes 155, keeping each request next to its Ret.
	/// </summary>
	MID_MsgQueryAttrInfo = 154,
	MID_MsgQueryAttrInfoRet,
	MID_MsgQueryCombatInfo =173,
	MID_MsgQueryCombatInfoRet,
	/// <summary>
	/// Alias equal to MID_MsgQueryCombatInfoRet (174); a switch with case labels for both members
	/// will not compile, since the constants are equal.
	/// </summary>
	IDMSGQUERYCOMBATINFORET = MID_MsgQueryCombatInfoRet,

    //move
	MID_MsgCreateVehicle = 7,
	MID_MsgFly,
	MID_MsgUnFly,

	MID_MsgInviteMount,
	MID_MsgResponseInviteMount,
	MID_MsgMount,
	MID_MsgUnMount,

	MID_MsgObjectAppear,
	MID_MsgObjectDisappear,
	MID_MsgHandleCmd,
	MID_MsgHandleCmdRet,

	MID_MsgMove,
	MID_MsgStopMove,
    /// <summary>
    /// Pinned to 273 so it takes no slot in the 20-based run, which the next member pins
    /// explicitly.
    /// </summary>
    MID_MsgPauseMove=273,
    
	/// <summary>
	/// Runs from 20 through MID_MsgLeaveCombat at 31, directly below the scene group's 32.
	/// </summary>
	MID_MsgSyncCanMoveState = 20,
    MID_MsgSyncTransform,
    MID_MsgSyncDirection,
    MID_MsgRefixPosition,
    MID_MsgSetToEntryPosition,

    MID_MsgPlayEffect,
    MID_MsgPlayLightingChainEffect,
    MID_MsgStopEffect,
    
	MID_MsgTeleMove,
	MID_MsgStopTeleMove,

    MID_MsgEnterCombat,
    MID_MsgLeaveCombat,


	//Scene
	MID_MsgResponseEnterScene = 32,
	MID_MsgPlayerEnterScene,
	/// <summary>
	/// Pinned to 151, so the next member must re-pin to 34; without that it would become 152 and
	/// PlayerEnterSceneOk would leave the scene run.
	/// </summary>
	MID_MsgPetEnterScene = 151,
	MID_MsgPlayerEnterSceneOk = 34,
	MID_MsgLeaveCopyScene,
	MID_MsgChangeScene,
	MID_MsgOpenCopyScene, //奴役系统服务器notify场景服务器给玩家开启场景副本消息
	MID_MsgCreateCopyScene,
	MID_MsgCreateCityScene,
    MID_MsgCreateHomeScene, 
    MID_MsgCreateRoomScene,
    MID_MsgCreateIngameScene,
    MID_MsgQueryHomeScene,
    MID_MsgQueryRoomScene,

    MID_MsgRoomSceneInfo,
    MID_MsgQueryIngameScene,
    MID_MsgRequestOpenCopyScene,		//玩家发起打开副本
	MID_MsgLeaveSceneCountDown,

	MID_MsgOpenMagicTowerScene = 133,
    MID_MsgLeaveMagicTowerScene,
    MID_MsgCreateMagicTowerScene,

    MID_MsgCombatObjectEnterScene= 253,

	//Skill
	MID_MsgUseSkill = 49,
	MID_MsgUseSkillRet,
	MID_MsgNotifyUseSkill,
	MID_MsgBreakCurSkill,
	MID_MsgNotifySkillBreaked,
	MID_MsgSyncCanUseSkillState,
	MID_MsgAttackFly,
	MID_MsgDamageBordInfo,

	MID_MsgSkillLevelUp,
	MID_MsgAddSkill,
	MID_MsgRemoveSkill,
	MID_MsgSyncSkillData = 148,
    MID_MsgSkillEnhance = 164,
	
	//Home
	MID_MsgCheckPutFitment = 60,
	MID_MsgCheckPutFitmentRet,
	MID_MsgPlaceFitment,
	MID_MsgUnPlaceFitment,
	MID_MsgSyncHomeData,

	//Item
	MID_MsgCheckUseItem = 136,
	MID_MsgCheckUseItemRet,
	/// <summary>
	/// 65 follows MID_MsgSyncHomeData (64); MID_MsgAddItem is pinned to 67, so 66 has no member.
	/// </summary>
	MID_MsgUseItem = 65,
	MID_MsgCheckUseSceneItem = 157,
	MID_MsgCheckUseSceneItemRet,
	MID_MsgUseSceneItem,
	MID_MsgAddItem = 67,
	MID_MsgAddItemList,
	MID_MsgRemoveItemList = 176,
	MID_MsgRemoveItemListRet,

	MID_MsgAddMoney = 275,

	/// <summary>
	/// Starts at 69 and counts on through the unpinned interact and action members to
	/// MID_MsgSyncSceneCommonData at 83.
	/// </summary>
	MID_MsgNotice = 69,
	MID_MsgNoticeFailed,
	
	//Interact
	MID_MsgInteractReq,
	MID_MsgInteractRet,
	MID_MsgStopInteractReq,
	MID_MsgStopInteractRet,
	
	MID_MsgPlaySingleAction,
	MID_MsgPlaySingleActionRet,
	MID_MsgStopSingleAction,
	
	MID_MsgPlayDoubleAction,
	MID_MsgPlayDoubleActionRequest,
	MID_MsgPlayDoubleActionResponse,
	MID_MsgPlayDoubleActionRet,
	MID_MsgStopDoubleAction,

	MID_MsgSyncSceneCommonData,

	MID_MsgLevelUp = 153, 

	MID_MsgEnterState = 178,
	MID_MsgLeaveState,

	MID_MsgSyncGuildData = 182,

	//Pet
	MID_MsgCarryPet = 149,
	MID_MsgUnCarryPet = 150,

	MID_MsgCheckUsePetItem = 160,
	MID_MsgCheckUsePetItemRet,
	MID_MsgUsePetItem,

	MID_MsgRelive = 172,
	MID_MsgPetOperation = 258,

    //Weapon
    MID_MsgAddWeapon = 166,
	MID_MsgRemoveWeapon,
    MID_MsgWeaponEnhance = 165,

	//RoomIngame

	MID_MsgRoomSetReady = 86,
	MID_MsgRoomStartGame,
	MID_MsgSetRoomInfo,
	MID_MsgSyncRoomInfo,
	MID_MsgSetRoomFitmentVideo,
	MID_MsgSyncRoomFitmentVideo,
	MID_MsgPlayerEnterRoom,
	MID_MsgPlayerLeaveRoom,
	MID_MsgRoomLeaderChange,
	MID_MsgRoomChat,
	MID_MsgKickoutRoom = 181,

	MID_MsgEnterIngame = 96,
	MID_MsgRequestLeaveIngame,
	MID_MsgLeaveIngame,

	MID_MsgRhythmIngameStartGame,
	MID_MsgRhythmIngameJudgeResult,
    /// <summary>
    /// Pinned to 180, so the next member re-pins 101 to continue after
    /// MID_MsgRhythmIngameJudgeResult (100).
    /// </summary>
    MID_MsgRhythmIngameOccupyNode =180,
	MID_MsgRhythmIngameSyncAllScores = 101,
	MID_MsgRhythmIngameResult,

	/// <summary>
	/// Counts on from 103: devil card 103–112, billiards 113–128, eliminate 129–132, stopping just
	/// below MID_MsgOpenMagicTowerScene (133).
	/// </summary>
	MID_MsgDevilCardStartGame,
	MID_MsgDevilCardRecvCard,
	MID_MsgDevilCardBidCard,
	MID_MsgDevilCardViewRaceResult,
	MID_MsgDevilCardPlayerDiscard,
	MID_MsgDevilCardUseCard,
	MID_MsgDevilCardPublicRace,
	MID_MsgDevilCardIngameResult,
	MID_MsgDevilCardPlayerUnForbid,
	MID_MsgDevilCardEndShowRaces,

	MID_MsgBilliardsStartGame,
	MID_MsgBilliardsTakeTurn,
	MID_MsgBilliardsPlayerUnForbid,
	MID_MsgBilliardsHitBall,
	MID_MsgBilliardsHitBallNotify,
	MID_MsgBilliardsSetForce,
	MID_MsgBilliardsSetForceNotify,
	MID_MsgBilliardsSetStickDirection,
	MID_MsgBilliardsSetStickDirectionNotify,
	MID_MsgBilliardsSyncAllBalls,
	MID_MsgBilliardsSyncAllBallsNotify,
	MID_MsgBilliardsBallEnterHole,
	MID_MsgBilliardsBallEnterHoleNotify,
	MID_MsgBilliardsHitEnd,
	MID_MsgBilliardsHitEndNotify,
	MID_MsgBilliardsIngameResult,

	MID_MsgEliminateStartGame,
	MID_MsgEliminateChooseCell,
	MID_MsgEliminateChooseCellNotify,
	MID_MsgEliminateIngameResult,

	MID_MsgThreeChessStartGame=183,
	MID_MsgThreeChessMove,
	MID_MsgThreeChessMoveNotify,
	MID_MsgThreeChessIngameResult,

	MID_MsgFiveChessStartGame,
	MID_MsgFiveChessPut,
	MID_MsgFiveChessPutNotify,
	MID_MsgFiveChessIngameResult,
	MID_MsgFiveChessPlayerLeave,
	
	MID_MsgBounceStartGame,
	MID_MsgBounceSetForce,
	/// <summary>
	/// Bounce values are out of order: StartGame 192 and SetForce 193 are implicit, then the pinned
	/// members take 194–200 in a different sequence from how they are written.
	/// </summary>
	MID_MsgBounceSetForceNotify = 196,
	MID_MsgBounceJump = 194,
	MID_MsgBounceJumpNotify = 197,
	MID_MsgBounceJumpToLast = 198,
	MID_MsgBounceFailedNotify = 199,
	MID_MsgBounceJumpFalied = 200,
	MID_MsgBounceIngameResult = 195,
    MID_MsgBounceGainCoin =274,

	MID_MsgBasketBallStartGame = 201,
	MID_MsgBasketBallTakeTurn,
	MID_MsgBasketBallShoot,
	MID_MsgBasketBallShootNotify,
	MID_MsgBasketBallSetForce,
	MID_MsgBasketBallSetForceNotify,
	MID_MsgBasketBallSetDirection,
	MID_MsgBasketBallSetDirectionNotify,
	MID_MsgBasketBallShootResult,
	MID_MsgBasketBallShootResultNotify,
	MID_MsgBasketBallIngameResult,
	
	/// <summary>
	/// Counts on from 212 (after MID_MsgBasketBallIngameResult 211) to
	/// MID_MsgBounceCombatSetShootForceNotify at 233.
	/// </summary>
	MID_MsgBounceCombatStartGame,
	MID_MsgBounceCombatJump,
	MID_MsgBounceCombatJumpNotify,
	MID_MsgBounceCombatShoot,
	MID_MsgBounceCombatShootNotify,
	MID_MsgBounceCombatDamage,
	MID_MsgBounceCombatPlayerRelive,
	MID_MsgBounceCombatPlayerReliveNotify,
	MID_MsgBounceCombatShootAtTarget,
	MID_MsgBounceCombatShootAtTargetNotify,
	MID_MsgBounceCombatGenerateTools,
	MID_MsgBounceCombatGainTool,
	MID_MsgBounceCombatGainToolNotify,
	MID_MsgBounceCombatKillEnemyNotify,
	MID_MsgBounceCombatIngameResult,
	MID_MsgBounceCombatBeDamaged,
	MID_MsgBounceCombatDestroyedNotify,
	MID_MsgBounceCombatGenerateShootTool,
	MID_MsgBounceCombatGainShootTool,
	MID_MsgBounceCombatGainShootToolNotify,
	MID_MsgBounceCombatSetShootForce,
	MID_MsgBounceCombatSetShootForceNotify,

	MID_MsgFastBounceStartGame,
	MID_MsgFastBounceSetForce,
	MID_MsgFastBounceSetForceNotify,
	MID_MsgFastBounceJump,
	MID_MsgFastBounceJumpNotify,
    MID_MsgFastBounceGainCoin=271,
    MID_MsgFastBounceSyncCoinCount = 276,
	/// <summary>
	/// Pinned to 239 to follow MID_MsgFastBounceJumpNotify (238), after the two pinned coin
	/// members.
	/// </summary>
	MID_MsgFastBounceJumpToLast = 239,
	MID_MsgFastBounceJumpFalied,
	MID_MsgFastBounceFailedNotify,
	MID_MsgFastBounceIngameResult,
	
	
	/// <summary>
	/// Counts on from 243 (after MID_MsgFastBounceIngameResult 242) to MID_MsgRunFailedNotify 248;
	/// the result is pinned to 249.
	/// </summary>
	MID_MsgRunStartGame,
	MID_MsgRunMove,
	MID_MsgRunMoveNotify,
	MID_MsgRunToLast,
	MID_MsgRunFalied,
	MID_MsgRunFailedNotify,
    MID_MsgRunGainCoin=272,
    MID_MsgRunSyncCoinCount=277,
	MID_MsgRunIngameResult = 249,

	/// <summary>
	/// Every car race member is pinned; 261, 262 and 269 have no member.
	/// </summary>
	MID_MsgCarRaceStartGame=260,
    MID_MsgCarRaceSyncCarPos=268,
    MID_MsgCarRaceSyncCarPosNotify=270,
	MID_MsgCarRaceToLast=263,
	MID_MsgCarRaceToLastNotify=267,
	MID_MsgCarRaceFalied=264,
	MID_MsgCarRaceFailedNotify=265,
	MID_MsgCarRaceIngameResult=266,

	// 魔塔玩法

	MID_MsgPlayerEnterMagicTower = 139,
	MID_MsgMagicTowerPlayerMove,
	MID_MsgMagicTowerHitMonster,
	MID_MsgMagicTowerQueryMonsterInfo,
	MID_MsgMagicTowerQueryMonsterInfoRet,
	MID_MsgMagicTowerCombat,
	MID_MsgMagicTowerExploreNode,
	
	MID_MsgSyncRoleMagicTowerData,
	MID_MsgMagicTowerGainItem,

	MID_MsgMagicTowerTransfer = 163,    //魔塔传送指令
	MID_MsgMagicTowerRelive = 168,      //魔塔玩家复活
	MID_MsgMagicTowerEnterCopy = 250,   //进入副本
	MID_MsgMagicTowerChallenge = 251,   //挑战
	MID_MsgMagicTowerFightRank = 252,   //挑战排行
    MID_MsgMagicTowerFightRankResult = 257,
	MID_MsgMagicTowerReset = 259,   //重置层数
}

//道具子类型
public enum ItemSubType
{
    /// <summary>
    /// Numbering starts at 1, so the default value 0 has no named member.
    /// </summary>
    IST_tool = 1,
    IST_cloth = 2,
    IST_skill = 3,
    IST_vehicle = 4,
    IST_fitment = 5,
    IST_chatface = 6,
    IST_weapon = 7,
    IST_firework = 8,
    IST_singleAction = 9,
    IST_doubleAction = 10,
    IST_title = 11,
    IST_customTitle = 12,
    IST_pet = 13,
    IST_chatBubble = 14,
    IST_passiveSkill=15//被动技能
};

public enum ItemCustomDataType
{
    ParamData,      //0 自定义数据类型： 参数类型       
    FitmentData,    //1 自定义数据类型： 装修
    SkillData,          //2 技能数据
    WeaponData,         //3 武器数据
    PictureClothData,   //4 图纸贴图服装数据
    ColorClothData,     //5 改色服装数据

    PictureFitmentData, //6 图标贴图装饰物
    ColorFitmentData,    //7改色装饰物
    CustomTitleData,     //8自定义称号
    PaintData,  //9绘画板道具
    VideoFitmentData,   //10 视频装饰物
    /// <summary>
    /// Implicit values continue the count, giving PetData 11 and CarData 12.
    /// </summary>
    PetData,        //宠物数据
    CarData,        //载具
};

public enum PlayerPartType
{
	NULL = 0,
	HairPartBip = 1,
	FootEffect,
	FacePartBip,
	ChestMedal,
	DressPartBip,
	PantPartBip,
	ShoesPartBip,
	LeftWristEffect,
	RightWristEffect,
	LeftShoulderEffect,
	TailPart,
	WingPart,
	LeftStick,
	RightStick,
	LeftThighEffect,
	LeftCalfEffect,
	RightThighEffect,
	RightCalfEffect,
	RightShoulderEffect,
	SkinPart,
	VehiclePart,
	TitlePart,
	/// <summary>
	/// NULL through TitlePart take 0–22, so TOTAL_COUNT is 23, the number of members before it.
	/// </summary>
	TOTAL_COUNT,
};
public enum MediaType
{
    Photo = 0,                  //照片
    Video = 1,                  //视频
    Audio = 2,                   //音频
    BeatAudio = 3,                  //音乐节奏音频
    ClothPicture = 4,               //服装贴图
    FitmentPicture1 = 5,            //装饰物贴图
    FitmentPicture2 = 6,
    BackgroundPicture = 7,
    ChatFace = 8,
    CustomTitle = 9,                    //自定义称号
    ClothBrush = 10,                    //笔刷
    ClothPaint = 11,                    //画
    BillboardPicture= 12,               //宣传版图片
    BillboardVideo=13,                  //宣传版视频
    SmallChatFace = 14,                  //小聊天表情
    CheckHeadPhoto =15,         //验证头像
    BeatVideo=16,
    Other=17,
    BeatMedia=18,       //节奏视频或音频

    /// <summary>
    /// Takes 19, one past BeatMedia, which equals the count of members 0–18.
    /// </summary>
    TotalNumber
};
