/*
 * Declares the enumerations shared across the client for store purchases, platform game services,
 * dialogs, ads, music playback, and the client's own games, logins, scenes and tournaments. The
 * file holds no logic. What each member means is the integer it maps to, so any code that casts
 * stored or received integers to these types depends on the values staying as written. A member
 * without an explicit value is one more than the member before it, so inserting or reordering
 * members shifts every later value. A zero-initialized field of any of these types holds the
 * member that equals 0.
 */
using UnityEngine;
using System;

public enum GooglePurchaseState
{
    /// <summary>
    /// Because PURCHASED is 0, a field left at its default reads as PURCHASED.
    /// </summary>
    PURCHASED = 0,
    CANCELED = 1,
    REFUNDED = 2
}

public enum GoogleGender
{
    Unknown = 0,
    Male = 1,
    Female = 2
}

public enum GoogleAnalyticsHitType
{
    PAGEVIEW = 0,
    APPVIEW = 1,
    EVENT = 2,
    TRANSACTION = 3,
    ITEM = 4,
    SOCIAL = 5,
    EXCEPTION = 6,
    TIMING = 7,
    SCREENVIEW = 8
}

public enum InAppPurchaseState
{
    Purchased = 0,
    Failed = 1,
    Deferred = 2,
    Restored = 3
}

public enum GPGameRequestType
{
    TYPE_GIFT = 1,
    TYPE_WISH = 2
}

public enum GP_AppStateStatusCodes
{
    STATUS_OK,
    STATUS_INTERNAL_ERROR,
    STATUS_CLIENT_RECONNECT_REQUIRED,
    STATUS_NETWORK_ERROR_STALE_DATA,
    STATUS_NETWORK_ERROR_NO_DATA,
    STATUS_NETWORK_ERROR_OPERATION_DEFERRED,
    STATUS_NETWORK_ERROR_OPERATION_FAILED,
    STATUS_DEVELOPER_ERROR,
    /// <summary>
    /// The explicit 14 restarts the count, so STATUS_TIMEOUT is 15, while the members above run
    /// from 0 to 7.
    /// </summary>
    STATUS_INTERRUPTED = 14,
    STATUS_TIMEOUT,
    /// <summary>
    /// This starts a separate run of values: 2000 here, then 2001, 2002 and 2003 for the three
    /// members after it.
    /// </summary>
    STATUS_WRITE_OUT_OF_DATE_VERSION = 2000,
    STATUS_WRITE_SIZE_EXCEEDED,
    STATUS_STATE_KEY_NOT_FOUND,
    STATUS_STATE_KEY_LIMIT_EXCEEDED
}

public enum GP_GamesActivityResultCodes
{
    /// <summary>
    /// Success is -1 and cancel is 0, so a zeroed value reads as RESULT_CANCELED rather than
    /// RESULT_OK. The members are also not in numeric order, so their declaration order says
    /// nothing about their values.
    /// </summary>
    RESULT_OK = -1,
    RESULT_CANCELED = 0,
    RESULT_APP_MISCONFIGURED = 10004,
    RESULT_FIRST_USER = 1,
    RESULT_INVALID_ROOM = 10008,
    RESULT_LEFT_ROOM = 10005,
    RESULT_LICENSE_FAILED = 10003,
    RESULT_NETWORK_FAILURE = 10006,
    RESULT_RECONNECT_REQUIRED = 10001,
    RESULT_SEND_REQUEST_FAILED = 10007,
    RESULT_SIGN_IN_FAILED = 10002
}

public enum GP_InvitationType
{
    INVITATION_TYPE_REAL_TIME,
    INVITATION_TYPE_TURN_BASED
}

public enum GP_PlayServicesStatus
{
    SERVICE_DISABLED = 3,
    SERVICE_INVALID = 9,
    SERVICE_MISSING = 1,
    SERVICE_UPDATING = 18,
    SERVICE_VERSION_UPDATE_REQUIRED = 2,
    SUCCESS = 0
}

public enum GP_QuestSortOrder
{
    SORT_ORDER_RECENTLY_UPDATED_FIRST,
    SORT_ORDER_ENDING_SOON_FIRST
}

public enum GP_QuestState
{
    STATE_UPCOMING = 1,
    STATE_OPEN = 2,
    STATE_ACCEPTED = 3,
    STATE_COMPLETED = 4,
    STATE_EXPIRED = 5,
    STATE_FAILED = 6
}

public enum GP_RTM_MessageType
{
    Reliable = 0,
    Unreliable = 1
}

public enum GP_RTM_PackageType
{
    RELIABLE = 0,
    UNRELIABLE = 1
}

public enum GP_RTM_ParticipantStatus
{
    STATUS_NOT_INVITED_YET,
    STATUS_INVITED,
    STATUS_JOINED,
    STATUS_DECLINED,
    STATUS_LEFT,
    STATUS_FINISHED,
    STATUS_UNRESPONSIVE
}

public enum GP_RTM_RoomStatus
{
    /// <summary>
    /// Because -1 comes first, ROOM_STATUS_INVITING is 0 and ROOM_STATUS_ACTIVE is 3.
    /// </summary>
    ROOM_VARIANT_DEFAULT = -1,
    ROOM_STATUS_INVITING,
    ROOM_STATUS_AUTO_MATCHING,
    ROOM_STATUS_CONNECTING,
    ROOM_STATUS_ACTIVE
}

public enum GP_TBM_MatchesSortOrder
{
    SORT_ORDER_MOST_RECENT_FIRST,
    SORT_ORDER_SOCIAL_AGGREGATION
}

public enum GP_TBM_MatchStatus
{
    MATCH_STATUS_AUTO_MATCHING,
    MATCH_STATUS_ACTIVE,
    MATCH_STATUS_COMPLETE,
    MATCH_STATUS_EXPIRED,
    MATCH_STATUS_CANCELED
}

public enum GP_TBM_MatchTurnStatus
{
    MATCH_TURN_STATUS_INVITED,
    MATCH_TURN_STATUS_MY_TURN,
    MATCH_TURN_STATUS_THEIR_TURN,
    MATCH_TURN_STATUS_COMPLETE
}

public enum GP_TBM_ParticipantResult
{
    /// <summary>
    /// WIN is 0, so a field that is never assigned reads as MATCH_RESULT_WIN, not
    /// MATCH_RESULT_UNINITIALIZED.
    /// </summary>
    MATCH_RESULT_UNINITIALIZED = -1,
    MATCH_RESULT_DISAGREED = 5,
    MATCH_RESULT_DISCONNECT = 4,
    MATCH_RESULT_LOSS = 1,
    MATCH_RESULT_NONE = 3,
    MATCH_RESULT_TIE = 2,
    MATCH_RESULT_WIN = 0
}

public enum GPCollectionType
{
    GLOBAL,
    FRIENDS
}

public enum GPLogLevel
{
    VERBOSE,
    INFO,
    WARNING,
    ERROR
}

public enum IOSDialogResult
{
    YES = 0,
    NO = 1,
    RATED = 2,
    REMIND = 3,
    DECLINED = 4
}

public enum IOSGalleryLoadImageFormat
{
    PNG,
    JPEG
}

public enum ISD_PlistValueTypes
{
    Array = 4,
    Boolean = 3,
    Dictionary = 5,
    Float = 2,
    Integer = 1,
    String = 0
}

/// <summary>
/// Yes is 0 and No is 1, the reverse of the usual true = 1 convention, so convert to and from bool
/// by name, never by number.
/// </summary>
public enum ISN_Bool
{
    Yes,
    No
}


public enum ISN_ImageSource
{
    Album = 1,
    Camera = 2,
    Library = 0
}

public enum ISN_InAppType
{
    Consumable,
    NonConsumable
}

public enum ISN_InterfaceIdiom
{
    Phone = 0,
    Pad = 1,
    /// <summary>
    /// Undefined is -1, so a default Phone value of 0 is a real idiom, not an unset one.
    /// </summary>
    Undefined = -1
}

public enum ISN_SoomlaAction
{
    UPDATE_STATUS = 0,
    UPDATE_STORY = 1,
    UPLOAD_IMAGE = 2,
    GET_CONTACTS = 3,
    GET_FEED = 4
}

public enum ISN_SoomlaEvent
{
    STARTED = 1,
    FINISHED = 2,
    CANCELLED = 3,
    FAILED = 4
}

public enum IOSDateTimePickerMode
{
    Time = 1,
    Date = 2,
    DateAndTime = 3,
    CountdownTimer = 4,
}

public enum MNDialogResult
{
    YES = 0,
    NO = 1,
    RATED = 2,
    REMIND = 3,
    DECLINED = 4,
    CLOSED = 5
}

public enum MNT_ConnectionType
{
    Bluetooth = 0,
    WiFi = 1
}

public enum MNT_DataType
{
    Reliable = 0,
    Unreliable = 1
}

public enum MNT_PeerType
{
    Client = 1,
    NotDefined = 0,
    Server = 2
}


public enum MNT_PlayerState
{
    Connected = 1,
    Connecting = 0,
    Disconnected = 2
}


public enum MNT_RoomState
{
    CLOSED = 4,
    CONNECTED = 2,
    CREATED = 1,
    EMPTY = 0,
    GAME_STARTED = 3
}

public enum MP_MusicPlaybackState
{
    MPMInterrupted = 3,
    Paused = 2,
    Playing = 1,
    SeekingBackward = 5,
    SeekingForward = 4,
    Stopped = 0
}

public enum MP_MusicRepeatMode
{
    All = 3,
    Default = 0,
    None = 1,
    One = 2
}

public enum MP_MusicShuffleMode
{
    Albums = 3,
    Default = 0,
    Off = 1,
    Songs = 2
}

public enum UM_WP8AdEngineOprions
{
    GoogleMobileAd = 0,
}

/// <summary>
/// The members fill a three-by-three grid in reading order, with value = row * 3 + column. For
/// example, LowerMiddle is row 2, column 1, so 2 * 3 + 1 = 7.
/// </summary>
public enum   ScreenPosition
{ 
    UpperLeft     = 0,
    UpperMiddle   = 1, 
    UpperRight    = 2,
    Left          = 3,        
    Middle        = 4, 
    Right         = 5,            
    LowerLeft     = 6,
    LowerMiddle   = 7, 
    LowerRight    = 8,            
}

public enum UM_TimeSpan
{
    TODAY,
    WEEK,
    ALL_TIME
}

namespace ConstXT
{
    /// <summary>
    /// XTAction sits in namespace ConstXT, so callers need that qualifier or a using directive. Its
    /// implicit values run from Call = 0 to Check = 7.
    /// </summary>
    public enum XTAction { Call, Raise, RaiseMulti2, RaisePart4, RaisePart2, RaiseAll, Fold, Check }
}

public enum WP8ConsumeCodes
{
    Succeeded,
    NothingToFulfill,
    PurchasePending,
    PurchaseReverted,
    ServerError,
}

public enum WP8PurchaseCodes
{
    Succeeded,
    AlreadyPurchased,
    NotFulfilled,
    NotPurchased,
}

public enum WP8PurchaseProductType
{
    Consumable,
    Durable,
}

public enum WP8DialogResult
{
    YES = 0,
    NO = 1,
    RATED = 2,
    REMIND = 3,
    DECLINED = 4,
}

public enum TLMNImediateWinType
{
    FOUR_2, DRAGON_STRAIGHT, SIX_PAIR, FIVE_PAIR_SEQUENCE, SAME_COLOR
}

public enum LoginType
{
    /// <summary>
    /// NonLoginYet is -1, so a zero-initialized LoginType reads as GameAccount, not as logged out.
    /// </summary>
    NonLoginYet = -1,
    GameAccount,
    Facebook,
    QuickLogin
}

/// <summary>
/// Values are implicit from 0 to 11 in declaration order, so any integer stored for a scene breaks
/// if members are reordered.
/// </summary>
public enum GameScene //Các loại Scene trừ GamePlay
{
    LoginScene,
    HomeSceneV2,
    WaitingRoom,
    TLMNScene,
    MBScene,
    XTScene,
    PhomScene,
    TaiXiuScene,
    DuaNguaScence,
    BaiCaoScence,
    BauCuaScene,
    BoiToanScene
}

public enum GameKind //Mã game
{
    None = -1,
    All = 0,
    TLMN = 1,
    MB = 2,
    XT = 3,
    Phom = 4,
    TaiXiu = 5,
    TLDL = 6
}

/// <summary>
/// These numbers do not line up with GameKind. MB, Phom and TLDL match at 2, 4 and 6. XT, TaiXiu
/// and TLMN do not: XT is 3 in GameKind but XT_Tournament is 1. Map between the two types by name,
/// not by casting.
/// </summary>
public enum TournamentStatus
{
    None = -1,
    XT_Tournament = 1,
    MB_Tournament = 2,
    TaiXiu_Tournament = 3,
    Phom_Tournament = 4,
    TLMN_Tournament = 5,
    TLDL_Tournament = 6
}

public enum TournamentType
{
    WinCount = 1,
    MoneyWin = 2
}

public enum UM_ConnectionState
{
    UNDEFINED,
    CONNECTING,
    CONNECTED,
    DISCONNECTED
}

public enum UM_CollectionType
{
	FRIENDS,
	GLOBAL
}

public enum UM_IOSAdEngineOprions
{
	iAdAppNetwork,  
	GoogleMobileAd
}

public enum UM_TBM_MatchStatus
{
    Unknown,
    Active,
    Ended,
    Matching
}

public enum UM_TBM_ParticipantStatus
{
    Unknown,
    Invited,
    Declined,
    /// <summary>
    /// Active = 4 skips 3, so Done becomes 5. No member of this type equals 3.
    /// </summary>
    Active = 4,
    Done
}

public enum UM_TBM_Outcome
{
    None = 0,
    Won,
    Lost,
    Tied,
    Disconnected
}

public enum GPConnectionState
{
    STATE_UNCONFIGURED,
    STATE_DISCONNECTED,
    STATE_CONNECTING,
    STATE_CONNECTED
}

public enum GPAchievementState
{
    STATE_UNLOCKED,
    STATE_REVEALED,
    STATE_HIDDEN
}

public enum GPAchievementType
{
    TYPE_STANDARD,
    TYPE_INCREMENTAL
}

public enum GPBoardTimeSpan
{
    TODAY,
    WEEK,
    ALL_TIME
}

public enum GK_PlayerConnectionState
{
    Unknown,
    Connected,
    Disconnected
}

public enum GK_TimeSpan
{
    TODAY,
    WEEK,
    ALL_TIME
}

public enum GK_TurnBasedMatchStatus
{
    Unknown,
    Open,
    Ended,
    Matching
}

public enum GK_TurnBasedParticipantStatus
{
    Unknown,
    Invited,
    Declined,
    Matching,
    Active,
    Done
}

public enum iAdGravity
{
    TOP = 0,
    BOTTOM = 1
}
