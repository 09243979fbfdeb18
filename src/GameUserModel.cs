/// <summary>
/// The player's values in memory. DatabaseManager loads them on Awake and saves them.
/// </summary>
public static class GameUserModel
{
    // Not saved; the level menu and the next level button change it.
    public static int currentLevelNum = 1;
    public static int maxOpenLevelNum;
    public static int specialPoints;

    public static int speedStep;
    public static int weaponUpgradeStep;
    public static bool shieldStatus;
    public static int sateliteCount;
    public static int rocketCount;
    public static int multiLaserCount;
    public static int laserCount;
    public static int guideRocketCount;
    public static int explodeAllCount;

    public static bool IsSoundOn;
    public static bool IsMusicOn;
    public static InputControl.PlayerControlTypes playerInputType;
    public static MainPlayerControls.MAINPLAYER_TYPE mainPlayerType;
    public static GameManager.GameDifficulty gameDifficulty;

    // Null while not logged in to Facebook or not registered on the score server.
    public static FacebookModel facebookModel;
    public static UserKeyModel userKey;
}
