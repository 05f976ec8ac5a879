using UnityEngine;

/// <summary>
/// PlayerPrefs key names shared across the game. Changing a value orphans progress already saved
/// under the old name on players' devices.
/// </summary>
public class KeySave 
{
    //Tutorial
    public const string FirstPlay = "FirstPlay";

    //FirstDayPlay
    public const string FirstDayPlay = "FirstDayPlay";
    public const string CurrentDayPlay = "CurrentDayPlay";
    public const string BeforeDayPlay = "BeforeDayPlay";
    public const string NumberDayPlay = "NumberDayPlay";
    public const string DailyDone = "DailyDone";

    //AccountPlayer
    public const string id = "id";
    public const string idDeviceUserName = "idDeviceUserName";
    public const string FullName = "FullName";
    //Star
    public const string TotalStar = "TotalStar";
    public const string TotalLevelUnlock = "TotalLevelUnlock";
    public const string VideoWatchedNum = "VideoWatchedNum";


    /// <summary>
    /// The per-chapter keys below are built elsewhere by string concatenation, such as
    /// "LevelCurrentC" + n in PanelChapter, so the literal text must keep that pattern.
    /// </summary>
    public const string LoadLevelNumber = "LoadLevelNumber";

    /// <summary>
    /// Chapter người chơi đang lựa chọn
    /// </summary>
    public const string ChapterNumber = "ChapterNumber";

    public const string Gold = "Gold";

    //Lưu level hiện tại
    public const string LevelCurrentC1 = "LevelCurrentC1";
    public const string LevelCurrentC2 = "LevelCurrentC2";
    public const string LevelCurrentC3 = "LevelCurrentC3";
    public const string LevelCurrentC4 = "LevelCurrentC4";
    public const string LevelCurrentC5 = "LevelCurrentC5";

    /// <summary>
    /// Số lượt chơi của Chapter 1
    /// </summary>
    public const string NumLevelPlayedC1 = "NumLevelPlayedC1";

    /// <summary>
    /// Số lượt chơi của Chapter 2
    /// </summary>
    public const string NumLevelPlayedC2 = "NumLevelPlayedC2";

    /// <summary>
    /// Số lượt chơi của Chapter 3
    /// </summary>
    public const string NumLevelPlayedC3 = "NumLevelPlayedC3";

    /// <summary>
    /// Số lượt chơi của Chapter 4
    /// </summary>
    public const string NumLevelPlayedC4 = "NumLevelPlayedC4";

    /// <summary>
    /// Số lượt chơi của Chapter 5
    /// </summary>
    public const string NumLevelPlayedC5 = "NumLevelPlayedC5";

    //Skin
    public const string BallSkinCurrent = "BallSkinCurrent";
    public const string BallSkin1 = "BallSkin1";
    public const string BallSkin2 = "BallSkin2";
    public const string BallSkin3 = "BallSkin3";
    public const string BallSkin4 = "BallSkin4";
    public const string BallSkin5 = "BallSkin5";
    public const string BallSkin6 = "BallSkin6";
    public const string BallSkin7 = "BallSkin7";
    public const string BallSkin8 = "BallSkin8";

    //BallStatus
    public const string BallStatus = "BallStatus";

    //Skin
    public const string InkType = "InkType";
    public const string InkType1 = "InkType1";
    public const string InkType2 = "InkType2";
    public const string InkType3 = "InkType3";
    public const string InkType4 = "InkType4";
    public const string InkType5 = "InkType5";
    public const string InkType6 = "InkType6";
    public const string PenType = "PenType";
    public const string PenType1 = "PenType1";
    public const string PenType2 = "PenType2";
    public const string PenType3 = "PenType3";
    public const string PenType4 = "PenType4";
    public const string PenType5 = "PenType5";
    public const string PenType6 = "PenType6";
    public const string PenType7 = "PenType7";
    public const string BGType = "BGType";
    public const string BGType1 = "BGType1";
    public const string BGType2 = "BGType2";
    public const string BGType3 = "BGType3";
    public const string BGType4 = "BGType4";
    public const string BGType5 = "BGType5";
    public const string BGType6 = "BGType6";
    public const string BGType7 = "BGType7";

    //RemoveAds
    public const string RemoveAds = "RemoveAds";

    //Reward
    public const string received1 = "received1";
    public const string received2 = "received2";
    public const string received3 = "received3";
    public const string received4 = "received4";
    public const string received5 = "received5";
    public const string received6 = "received6";
    public const string received7 = "received7";
    public const string DoneReward1 = "DoneReward1";
    public const string DoneReward2 = "DoneReward2";
    public const string DoneReward3 = "DoneReward3";

    //Ads
    /// <summary>
    /// Giá trị AdsTime dùng để tính thời gian chơi game trước khi ads quảng cáo xuất hiện
    /// </summary>
    public const string AdsTime = "AdsTime";

    //Sound
    public const string sound = "sound";
    public const string music = "music";

    /// <summary>
    /// Set hiển thị giới hạn số lượt xem quảng cáo đồng với số lượt xem người chơi đã xem trước đó
    /// </summary>
    public const string showLimit = "showLimit";

    /// <summary>
    /// Đánh dấu ngăn ngừa quảng cáo bị fail (bấm nhiều lần nhưng không có ads)
    /// </summary>
    public const string buyLimitDone = "buyLimitDone";

    /// <summary>
    /// Lưu ngày Bắt đầu đưa ra giới hạn số lượt trả phí
    /// </summary>
    public const string dayLimitStart = "dayLimitStart";

    /// <summary>
    /// Lưu ngày kết thúc của mốc giới hạn
    /// </summary>
    public const string dayLimitEnd = "dayLimitEnd";

    /// <summary>
    /// Per-level keys are named one by one here, whereas star keys are composed at runtime as
    /// "StarLevel" + level + "Chapter" + chapter.
    /// </summary>
    public const string tutorialLV1C1 = "tutorialLV1C1";
    public const string YourBestC1L1 = "YourBestC1L1";
}
