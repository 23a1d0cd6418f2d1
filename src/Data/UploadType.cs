using hcore;
using hEngine;


/// <summary>
/// 上传文件时使用的类型标识
/// </summary>
public enum UploadType {
    /// <summary>
    /// 玩家头像
    /// </summary>
    UploadType_HeadIcon = 0,

    /// <summary>
    /// 聊天语音
    /// </summary>
    UploadType_ChatVoice = 1,

    /// <summary>
    /// 相册照片
    /// </summary>
    UploadType_Photos = 2,

    /// <summary>
    /// 相册视屏
    /// </summary>
    UploadType_Videos = 3,

    /// <summary>
    /// 相册音频
    /// </summary>
    UploadType_Audios = 4,

    /// <summary>
    /// 上传图片（头像，背景）
    /// </summary>
    UploadType_BeatMediaAudio = 5,

    /// <summary>
    /// 上传视频（视频做头像）
    /// </summary>
    UploadType_BeatMediaVideo = 6,

    /// <summary>
    /// 组队图标
    /// </summary>
    UploadType_GroupIcon = 7,

    /// <summary>
	/// 衣橱布料图片
    /// </summary>
    UploadType_ClothPicture = 8,

    /// <summary>
    /// 衣橱家具图片
    /// </summary>
    UploadType_FitmentPicture = 9,

    /// <summary>
    /// 衣橱背景图片
    /// </summary>
    UploadType_BackgroundPicture = 10,

    /// <summary>
    /// 聊天自定义表情
    /// </summary>
    UploadType_ChatFace = 11,

    /// <summary>
    /// 聊天图片
    /// </summary>
    UploadType_ChatPicture = 12,

    /// <summary>
    /// 聊天视频
    /// </summary>
    UploadType_ChatVideo = 13,

    /// <summary>
    /// 自定义称号
    /// </summary>
    UploadType_CustomTitle = 14,

    /// <summary>
	/// 衣橱布料画笔
    /// </summary>
    UploadType_ClothBrush = 15,

    /// <summary>
    /// 衣橱布料调色板
    /// </summary>
    UploadType_ClothPaint = 16,

    /// <summary>
    /// 宣传栏视频
    /// </summary>
    UploadType_BillboardVideo = 17,

    /// <summary>
    /// 宣传栏图片
    /// </summary>
    UploadType_BillboardPicture = 18,

    /// <summary>
    /// 大聊天框聊天自定义表情
    /// </summary>
    UploadType_SmallChatFace = 19,

    /// <summary>
    /// 实名认证照上传
    /// </summary>
    UploadType_CheckHeadPhoto = 20,

    /// <summary>
	/// 公会图标
    /// </summary>
    UploadType_GuildIcon = 21,

    /// <summary>
    /// 头像上传
    /// </summary>
    UploadType_HeadPhoto = 22,
    
    /// <summary>
	/// 战队图标
    /// </summary>
    UploadType_TeamIcon = 23,
    
}
