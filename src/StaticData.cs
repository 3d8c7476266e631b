using UnityEngine;

/// <summary>
/// Ad slot ids; the numbers are not contiguous, so treat each as a fixed value rather than an
/// index.
/// </summary>
public static class AdViewIDConstants
{
    public const int Win = 2;
    public const int Hint = 3;
    public const int GetDiamonds = 4;
    public const int Double = 7;
    public const int BoxShop = 9;
    public const int ScratchCard = 31;
}

public enum BallType
{
    Ball1,
    Ball2,
    Ball3,
    Ball4,
    Ball5,
    Ball6,
    Ball7,
    Ball8,
    Ball9,
    Ball10,
    Ball11,
    Ball12,
    Ball13,
    Ball14,
    Ball15,
    Ball16,
    Ball17,
    Ball18,
    Ball19,
    Ball20,
    Ball21,
    Ball22,
    Ball23,
    Ball,
    Ball_Fire,
    Ball_Fire_Purple,

    /// <summary>
    /// Range markers that share values with real members: BallTypeStart equals Ball1 (0) and
    /// BallTypeEnd equals Ball_Fire_Purple (25), so a loop from Start to End inclusive covers all
    /// 26 balls.
    /// </summary>
    BallTypeStart = 0,
    BallTypeEnd = Ball_Fire_Purple,
}

/// <summary>
/// The numbers in the comments are the implicit values; inserting a member anywhere but the end
/// shifts every value after it.
/// </summary>
public enum BoardCellType
{
    Blank,  //0
    Obstacle,   //1
    Player, //2
    Portal, //3
    One_Way_H, //4
    One_Way_V, //5
    Auto_Turn_Left, //6
    Auto_Turn_Right,    //7
    Auto_Turn_Up,   //8
    Auto_Turn_Down, //9
    Target, //10
}

/// <summary>
/// Starts at 1, unlike Direction where UP is 1 only because NONE takes 0; the two enums' values
/// line up, but each is its own type and needs an explicit cast.
/// </summary>
public enum BoardMoveStep
{
    Up = 1,//上
    Down = 2,//下
    Left = 3,//左
    Right = 4,//右
}

public enum Direction
{
    NONE,
    UP,
    DOWN,
    LEFT,
    RIGHT
}

/// <summary>
/// Event names that are sent as analytics data; renaming a value splits the reporting history of
/// that event.
/// </summary>
public static class FireBaseEventName
{
    public const string EVENT_LEVEL_FINISH_TEST = "lf";//微创新测试

    public const string EVENT_USER_BEHAVIOR = "user_behavior";//用户行为
    public const string PARAMS_CLICK_PURCHASE = "click_purchase";//点击购买道具时触发
    public const string PARAMS_PAY_SUCCESS = "pay_success";//支付成功时触发

    public const string PARAMS_CLICK_AD_NEXT = "click_ad_next";//广告后点击下一关触发
    public const string PARAMS_LEVEL_UNDONE = "level_undone";//关卡未完成
    public const string PARAMS_HINT_PLAY = "hint_play";//播放hint

    public const string PARAMS_BOOST = "boost_btn";//点击boostbtn

    public const string PARAMS_UPGRADE_ITEM = "upgrade_item";//升级道具
    public const string PARAMS_UPGRADE_STICKMAN = "upgrade_stickman";//升级玩家
    public const string PARAMS_NEXT_STAGE = "next_stage";//跳转到下一阶段

    public const string PARAMS_SKIP_SHOW = "skip_show";//跳过关卡界面
    public const string PARAMS_SKIP_CLICK = "skip_click";//跳过关卡按钮
    public const string PARAMS_FLOAT_PIG_SHOW = "float_pig_show";//显示浮游小猪
    public const string PARAMS_FLOAT_PIG_CLICK = "float_pig_click";//点击浮游小猪
}

/// <summary>
/// Parameter keys that go with the event names above; the values, not the constant names, are what
/// the reports see.
/// </summary>
public static class FireBaseParamsName
{
    public const string PARAMS_LEVEL_NAME = "level_name";//关卡名称
    public const string PARAMS_INK_USED = "ink_used";//过关消耗墨水量
    public const string PARAMS_LINE_LENGTH = "line_length";//过关线长（墨水长度）
    public const string PARAMS_TOTAL_INK_USED = "total_ink_used";//总消耗墨水量
    public const string PARAMS_RETRY_TIMES = "retry_times";//重试次数
    public const string PARAMS_COIN_VOLUME = "coin_volume";//所拥有 coin 数量
    public const string PARAMS_STAR_LEVEL = "star_level";//3星评级
    public const string PARAMS_USE_HINT_COUNT = "use_hint_count";//关卡hint数量
    public const string PARAMS_PASS_COUNT = "pass_count";//永久性pass数量
    public const string PARAMS_PASS_TOTAL_INK = "pass_total_ink";//加速ink总量
    public const string PARAMS_SCORE = "score";//学校分数
    public const string PARAMS_REWARD_TYPE = "reward_type";//奖励类型(coin，ink，第二代道具…)
    /// <summary>
    /// The constant name says NTIME but the value sent is "consume_time".
    /// </summary>
    public const string PARAMS_LEVEL_CONSUME_NTIME = "consume_time";//过关耗时
    public const string PARAMS_ITEM_UPGRADE_LEVEL = "item_upgrade_level";//道具的升级等级
    public const string PARAMS_STICKMAN_UPGRADE_LEVEL = "stickman_upgrade_level";//玩家的升级等级
    public const string PARAMS_STAGE_LEVEL = "stage_level";//阶段等级
    public const string PARAMS_MAX_PASSED_LEVEL = "max_passed_level";//该用户过关的最高等级
    public const string PARAMS_ORDER_ID = "order_id";//订单 ID（付费成功时才有）
    public const string PARAMS_VIEW_ID = "view_id"; //广告位
    public const string PARAMS_SKIP_FREE = "skip_free"; //是否免费
    public const string PARAMS_PAGE = "page";       //界面
    public const string PARAMS_CLICK_NAME = "click_name";   //点击按钮
    public const string PARAMS_LEVEL_INFO = "level_info";   //关卡信息
    public const string PARAMS_HINT_TEST = "hint_test"; //hint情况
}

enum GameBoardState
{
    NotReady,
    Ready,
    Paused,
    LastTile,
    GameOver,
}

public enum GestureEnum
{
    DOWN,
    MOVING,
    RELEASE
}

/// <summary>
/// Values from Coin_150_250 onward count up from 1; add new kinds only at the end so stored or sent
/// values keep their meaning.
/// </summary>
public enum GiftType
{
    /// <summary>
    /// None
    /// </summary>
    None = 0,

    /// <summary>
    /// 每日免费 coin 150 ~ 250
    /// </summary>
    Coin_150_250 = 1,

    /// <summary>
    ///  关卡 情景2 coin 弹框
    /// </summary>
    Coin_250_400,

    /// <summary>
    /// 过关获得的 coin 200 ~ 300
    /// </summary>
    Coin_200_300,

    /// <summary>
    /// 中间 金币出场奖励 300 ~ 500
    /// </summary>
    Coin_300_500,

    /// <summary>
    /// 中间 小猪大转盘奖励 240
    /// </summary>
    Coin_240,

    /// <summary>
    /// 转盘奖励
    /// </summary>
    SpinReward,

    /// <summary>
    /// 宝箱 云滚动奖励
    /// </summary>
    SpinReward_Box,

    /// <summary>
    /// Hint
    /// </summary>
    Hint,

    /// <summary>
    /// 颜色
    /// </summary>
    InkColor,

    /// <summary>
    /// 刮刮卡
    /// </summary>
    ScratchCard,

    /// <summary>
    /// 宝箱 level1
    /// </summary>
    Box1,

    /// <summary>
    /// 宝箱
    /// </summary>
    Box3,

    /// <summary>
    /// 稀有宝箱
    /// </summary>
    RareBox,

    /// <summary>
    /// 免广告
    /// </summary>
    NoAd,

    /// <summary>
    /// 转盘奖励：随机攻击
    /// </summary>
    RandomAttack,

    /// <summary>
    /// 转盘奖励：油
    /// </summary>
    Oil
}

public enum InkColorType
{
    Black,
    Red,
    Blue,
    Orange,
    Green,
    Purple,

    /// <summary>
    /// Range markers for looping over colors: Start is Black (0) and End is Purple (5), six colors
    /// in all.
    /// </summary>
    InkColorTypeStart = Black,
    InkColorTypeEnd = Purple
}

public static class PageEventName
{
    public const string EVENT_TAP_START = "tap_start";//点击StartButton
    public const string EVENT_CHALLENGE = "challenge_entry";//点击挑战按钮
    public const string EVENT_SHOP = "shop";//点击商店按钮
    public const string EVENT_COIN_SHOP = "coin_shop";//点击coin商店按钮
    public const string EVENT_NO_ADS = "no_ads";//点击无广告按钮
    public const string EVENT_COIN_GIFT = "coin_gift";//点击每日免费金币
    public const string EVENT_SETTING = "setting";//点击设置
    public const string EVENT_SKIP = "skip";//点击跳过按钮
    public const string EVENT_PAUSE = "pause";//点击暂停按钮
    public const string EVENT_RECORD_ON = "record_on";//录像开关
    public const string EVENT_RECORD_OFF = "record_off";//录像开关
    public const string EVENT_HINT = "hint";//hint
    public const string EVENT_RETRY = "retry";//过关页面-重试
    public const string EVENT_BACK = "back";//过关页面-返回
    public const string EVENT_NEXT = "next";//过关页面-下一关
    public const string EVENT_REWARD_BTN = "reward_btn";//点击奖励按钮
    public const string EVENT_RATEUS = "rateus";//点击评分按钮
    public const string EVENT_WIN_CHALLENGE = "win_challenge";// 挑战赛结算
    public const string EVENT_WIN_SUPER_BUNDLE = "win_super_bundle";// 超级礼包
    public const string EVENT_MORE_SOLUTION = "more_solution"; //更多操作
    public const string EVENT_UPLOAD_VIDEO = "upload_video"; //上传视频按钮
    public const string EVENT_PLAY_BACK = "play_back"; //播放撤销

    public const string EVENT_WATCH_VIDEO = "watch_video";//观看视频按钮
    public const string EVENT_CONTINUE_VIDEO = "continue_video";//继续游戏
    public const string EVENT_CONTINUE_NO_THXS = "continue_no_thxs";//放弃继续游戏

    public const string EVENT_LEVEL = "level";    //关卡界面
    public const string EVENT_PAUSE_PLAY = "pause_play";   //开始
    public const string EVENT_BACK_HOME = "back_home"; //返回主页
    public const string EVENT_RING_ON = "ring_on"; //打开音效
    public const string EVENT_RING_OFF = "ring_off"; //关闭音效
    public const string EVENT_CLOSE = "pause_close"; //关闭
    public const string EVENT_BACK_CHALLENGE = "back_challenge";//页面返回 挑战赛
    /// <summary>
    /// The value is spelled "earser"; keep that spelling so the event stays matched with data
    /// already recorded.
    /// </summary>
    public const string EVENT_ERASER = "earser";//页面分享-橡皮擦
    /// <summary>
    /// The constant name says NORAML while the value sent is "back_normal".
    /// </summary>
    public const string EVENT_BACK_NORAML = "back_normal";//页面返回 剩余挑战关卡
    public const string EVENT_YES = "yes";//页面分享-yes
    public const string EVENT_NO = "no";//页面分享-No thanks
}

public static class PageName
{
    public const string PAGE_HOME = "home";//主页
    public const string PAGE_GAME = "game";//游戏中
    public const string PAGE_WIN = "win";//过关
    public const string PAGE_CONTINUE = "continue";//继续过关
    /// <summary>
    /// Challenge pages are sent under the short prefix "cl".
    /// </summary>
    public const string PAGE_CHALLENGE = "cl";//挑战赛
    public const string PAGE_CHALLENGE_CONTINUE = "cl_continue";//挑战继续界面
    public const string PAGE_PAUSE = "pause"; //暂停
    public const string PAGE_CL_PAUSE = "cl_pause"; //cl暂停
}

public enum ParticleMoveType
{
    LeftUp,
    Circle
}
