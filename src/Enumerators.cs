/// <summary>
/// Declares the enumerations and XML loader callback types that the game scripts share: rope setup,
/// time formats, game and character states, mission steps, weather, items, vehicles and team
/// members. None of them holds logic. What matters is the integer behind each member wherever a
/// value is stored or compared as a number. Unity serializes enum fields by that integer, so
/// inserting a member into an implicitly numbered enum shifts every later value, while enums with
/// explicit numbers keep theirs.
/// </summary>
public enum BasicRopeTypes
{
    NONE,
    Line,
    Prefab,
    Mesh,
    Cloth,
}
public enum ConvertTimeType
{
    hmsc,
    hms,
    hm,
    msc,
    ms,
    sc,
    s
}

/// <summary>
/// preparing is -1, so notStarted, the first implicit member, is 0 and each later state equals its
/// position; canPlay, for example, is 5.
/// </summary>
public enum GameState
{
    preparing = -1,
    notStarted,
    newGame,
    continueGame,
    savingGame,
    loadingGame,
    canPlay,
    paused,
    quitting,
    deletingProfile
}

public enum GuiSideType
{
    width,
    height
}
public enum RopeAttachmentJointType
{
	Fixed,
	Hinge,
}
public enum RopeColliderType
{
	DEFAULT,
	Sphere,
	Capsule,
}
public enum RopeConstraint
{
    NONE,
    X_Y,
    Y_Z,
    Z_X,
}
/// <summary>
/// Every value is written out, so reordering the members does not change the number a response maps
/// to.
/// </summary>
public enum WbSerialServerResponse
{
    OK=0,
    NoError=0,
    TooManyRegistrations=1,
    InvalidSerial=2,
    InternalError=3
}
/// <summary>
/// Both callbacks receive the XmlNodeList from a finished load, and because they share one
/// signature a single method can serve either.
/// </summary>
public delegate void XmlLoaderComplete			(System.Xml.XmlNodeList list);
public delegate void XmlLoaderLocalComplete		(System.Xml.XmlNodeList list);

public enum _AspectRatio
{
    aspect5_4,
    aspect4_3,
    aspect3_2,
    aspect16_10,
    aspect16_9,
}
public enum _CharacterAction
{
    onFoot,
    vehicleDriving,
    vehiclePassenger,
    rescuing,
    chatting,
    exitingVehicle,
    preparingToDrive
}
/// <summary>
/// This enum, _FogCondition and _WindCondition each have seven steps, so the ordinals 0 to 6 line
/// up across all three.
/// </summary>
public enum _ClimateCondition
{
    noSnow,
    snow20,
    snow40,
    snow50,
    snow60,
    snow80,
    snow100
}
public enum _DayTime
{
    sunrise,
    morning,
    day,
    afternoon,
    night,
    midnight
}
public enum _DogAction
{
    nothing,
    bark,
    sniffing,
    digging
}
public enum _DogCommand
{
    nothing,
    following,
    stop,
    search
}
public enum _FogCondition
{
    noFog,
    fog20,
    fog40,
    fog50,
    fog60,
    fog80,
    fog100
}
public enum _HitTypes
{
    grass,
    dirt,
    stone,
    water,
    snow,
    glass,
    concrete,
    wood
}
/// <summary>
/// Numbering starts at 1, so a zero-initialised field holds no named member.
/// </summary>
public enum _InjuredAnimationType
{
    layingDown = 1,
    beenCarried = 2,
    up_down2=3,
    brokenHand_01=4,
    brokenHand_02=5,
    brokenLeg_01=6,
    brokenLeg_02 = 7,
    innerInjuries = 8,
    bounce = 9,
    lost = 10,
    heartAttack = 11,
    unconscious=12,
    trapped = 13,
    sitOnWinch = 14,
	exhausted=15,
    exhausted_2=16
}
public enum _ItemType
{
    handsFree,
    NONE = handsFree,
    knife,
    signalPistol,
    searchingTool,
    painkillerSyringe,
    splint,
    bandages,
    lamp,
	defibrilator,
	rope,
	radio,
	binoculars
}
/// <summary>
/// Values are implicit, so useItem0 to useItem12 are 8 to 20 and useItemN equals 8 + N;
/// FINISH_SUCCESS and FINISH_FAILURE are 41 and 42, in the middle of the list, so they do not mark
/// its end.
/// </summary>
public enum _MissionActions
{
    reachLocation_byFoot,
    getEquipmentFromCabinet,
    teamMate_boardInBackSeat,
    dog1_Following,
    dog1_StopFollowing,
    dog2_Following,
    dog2_StopFollowing,
    dogSearchNpc,
    useItem0,
    useItem1,
    useItem2,
    useItem3,
    useItem4,
    useItem5,
    useItem6,
    useItem7,
    useItem8,
    useItem9,
    useItem10,
    useItem11,
    useItem12,
    waitForDogSearch,
    vehicleATV_enterAsDriver,
    vehicleATV_enterBackSeat1,
    vehicleSnowMobile_enterAsDriver,
    vehicleSnowMobile_enterBackSeat1,
    vehicleTracked_enterAsDriver,
    vehicleTracked_enterBackSeat1,
    vehicleTracked_enterBackSeat2,
    vehicleChopper_enterAsDriver,
    vehicleChopper_enterBackSeat1,
    vehicleChopper_enterBackSeat2,
    reachLocation_byATV,
    reachLocation_bySnowMobile,
    reachLocation_byTracked,
    reachLocation_byChopper,
    vehicle_getOut,
    vehicle_stoping,
    waitForCutScene,
    connectStretcherTo_ATV,
    connectStretcherTo_SnowMobile,
    FINISH_SUCCESS,
    FINISH_FAILURE,
    automaticEquipGear,
    disconnectStretcher_FromATV,
    disconnectStretcher_FromSnowMobile,
    putNpc_onATVStretcher,
    putNpc_onSnowMobileStretcher,
    putNpc_onTeamMateStretcher,
    putNpc_onChopper,
    putNpc_onTracked,
    chopperEstabilize,
    vehicleChopper_openSideDoor,
    vehicleChopper_winchTurnON,
    vehicleChopper_winchTurnOFF,
    vehicleChopper_winchAtMax,
    vehicleChopper_winchAtMin,
    vehicleChopper_closeSideDoor,
    goTo_simple = reachLocation_byFoot,
}
/// <summary>
/// Members come in groups of three (skier, climber, wanderer), so value / 3 gives the injury group
/// and value % 3 the position within it; brokenLeg_climber is 7, which gives 2 and 1.
/// </summary>
public enum _MissionRnd_InjuryType
{
    bounce_skier,
    bounce_climber,
    bounce_wanderer,
    brokenHand_skier,
    brokenHand_climber,
    brokenHand_wanderer,
    brokenLeg_skier,
    brokenLeg_climber,
    brokenLeg_wanderer,
    innerInjuries_skier,
    innerInjuries_climber,
    innerInjuries_wanderer,
    heartAttack_skier,
    heartAttack_climber,
    heartAttack_wanderer
}

public enum _PlayerCamMode
{
    fps,
    tps
}
/// <summary>
/// This is not a Flags enum and it starts at 1, so each value is a separate code; 3 is
/// cannotUseVehicles, not cannotMove combined with cannotGetOutOfVehicle.
/// </summary>
public enum _PlayerProhibitedActions
{
    cannotMove  = 1,
    cannotGetOutOfVehicle =2,
    cannotUseVehicles =3,
    cannotInteractAtAll = 4,
    cannotUseATV =5,
    cannotUseSnowMobile =6,
    cannotUseTracked = 7,
    cannotUseChopper=8,
    cannotUseStretcher_ATV=9,
    cannotUseStretcher_SnowMobile=10
}
public enum _SoundEvent
{
    musicPlaying,
    musicStoped,
    sfxPlaying,
    sfxPaused,
    musicVolumeChanged,
    sfxVolumeChanged
} 
/// <summary>
/// Ids run from 0 to 21 with no gaps; teamMate2_KarlSit is 21, well apart from teamMate2_Karl at 1.
/// </summary>
public enum _TeamMateID
{
    teamMate1_Maria = 0,
    teamMate1_Vasu = teamMate1_Maria,
    teamMate1_Peter = teamMate1_Maria,
    mission3_Woman = teamMate1_Maria,
    teamMate2_Karl=1,
    teamMate3_Sepp=2,
    dog1=3,
    dog2=4,
    player=5,
    nobody=6,
    strecherOnScene=7,
    fakePlayerForCutScene=8,
    atv=9,
    atvCart=10,
    snowMobile=11,
    snowMobileCart=12,
    tracker=13,
    chopper=14,
    fakeChopper=15,
    localTarget=16,
    mainCamera=17,
    injuredNpc  =18,
    chopperInjuredNpcPos = 19,
    chopperRopeWinchDown = 20,
    teamMate2_KarlSit = 21
}
    public enum _Toogle
{
    off,
    on
} 
/// <summary>
/// noAnimation is 0, so a default-initialised field means no vehicle animation.
/// </summary>
public enum _VehicleAnimationType
{
    noAnimation,
    atvDriving,
    cartBackSeat,
    snowMobileDriving,
    snowCartSeat,
    chopperPilot,
    chopperPassenger,
    trackedDriver,
    trackedBackSeat,
    chopperOutRePos0,
    chopperWinchOFF,
    chopperWinchON,
    chopperHookOnWinch,
    chopperForceFrontPassenger,
    chopperFakePosAsPilot,
    chopperReleasingWinch
}
/// <summary>
/// noVehicle is 5, so the default value 0 is atv, not noVehicle.
/// </summary>
public enum _VehicleType
{
    atv,
    aTV = atv,
    atvCart,
    snowMobile,
    tracked,
    chopper,
    noVehicle,
    snowMobileCart,
    chopperAsPassenger,
    trackedAsPassenger,
    choperFake
}
public enum _WindCondition
{
    noWind,
    wind20,
    wind40,
    wind50,
    wind60,
    wind80,
    wind100
}
