/*
 * Reads and writes the player's state as PlayerPrefs keys, and several setters also update the
 * matching GameUserModel or GameControlModel field so memory and storage agree. Awake fills both
 * models from the keys the Save methods write, falling back to built-in defaults for keys never
 * written. Booleans are stored as 1 or 0 and enums as their integers. The score and server flags
 * are separate keys: the save methods reset them to 0, and the Set or Saved methods raise them to
 * 1.
 */
using UnityEngine;

/// <summary>
/// Keeps the player's state in PlayerPrefs. On Awake the saved values, or the first-run defaults,
/// are copied into GameUserModel and GameControlModel; the setters keep GameUserModel in step.
/// </summary>
public class DatabaseManager : MonoBehaviour
{
    /// <summary>
    /// Awake runs when the component is added to an active object, as GameScene.Build does first,
    /// so the models hold the saved state before other scene objects wake. A key never written
    /// reads as 0, so counts start at zero and flags at false.
    /// </summary>
    void Awake()
    {
        GameUserModel.specialPoints = PlayerPrefs.GetInt("SpecialPoints");
        GameUserModel.speedStep = PlayerPrefs.GetInt("SpeedStep");
        GameUserModel.weaponUpgradeStep = PlayerPrefs.GetInt("WeaponUpgradeStep");
        // Booleans are stored as 1 for true, and any other stored value reads as false.
        GameUserModel.shieldStatus = PlayerPrefs.GetInt("ShieldStatus") == 1;
        GameUserModel.sateliteCount = PlayerPrefs.GetInt("SateliteCount");
        GameUserModel.rocketCount = PlayerPrefs.GetInt("RocketCount");
        GameUserModel.multiLaserCount = PlayerPrefs.GetInt("MultiLaserCount");
        GameUserModel.laserCount = PlayerPrefs.GetInt("LaserCount");
        GameUserModel.guideRocketCount = PlayerPrefs.GetInt("GuideRocketCount");
        GameUserModel.explodeAllCount = PlayerPrefs.GetInt("ExplodeAllCount");

        // First run: level 1 open, sound and music on, joystick, red ship, Easy (the zero values).
        GameUserModel.maxOpenLevelNum = PlayerPrefs.GetInt("MaxOpenLevelNum", 1);
        // With the default of 1, sound and music are on until the player saves otherwise.
        GameUserModel.IsSoundOn = PlayerPrefs.GetInt("IsSoundOn", 1) == 1;
        GameUserModel.IsMusicOn = PlayerPrefs.GetInt("IsMusicOn", 1) == 1;
        GameUserModel.playerInputType = (InputControl.PlayerControlTypes)PlayerPrefs.GetInt("PlayerInputType");
        GameUserModel.mainPlayerType = (MainPlayerControls.MAINPLAYER_TYPE)GetMainPlayerType();
        GameUserModel.gameDifficulty = (GameManager.GameDifficulty)PlayerPrefs.GetInt("GameDifficulty");

        // A model is built only when the stored token is non-empty. Otherwise the field is null
        // and the user id key is never read.
        GameUserModel.facebookModel = string.IsNullOrEmpty(PlayerPrefs.GetString("FacebookAccessToken")) ? null
            : new FacebookModel { AccessToken = PlayerPrefs.GetString("FacebookAccessToken"), UserID = PlayerPrefs.GetString("FacebookUserID") };
        // The same rule holds here: an empty or missing GameKey leaves userKey null, whatever
        // UserId holds.
        GameUserModel.userKey = string.IsNullOrEmpty(PlayerPrefs.GetString("GameKey")) ? null
            : new UserKeyModel { Id = PlayerPrefs.GetInt("UserId"), GameKey = PlayerPrefs.GetString("GameKey") };

        // The flag becomes 1 only through SaveShowedFirstGame, so a fresh store makes isFirstGame
        // true. GameScene.Build assigns isFirstGame again right after this Awake.
        GameControlModel.isFirstGame = PlayerPrefs.GetInt("IsFirstGameShowed") == 0;

        // Phones and ARM tablets have touch only, desktops keyboard and mouse, Windows Store PCs both.
        RuntimePlatform platform = Application.platform;
        // For example, an x86 Windows Store build is not mobile, so it gets both keyboard and
        // mouse and touch, while Android gets touch only.
        bool isMobile = platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer
            || platform == RuntimePlatform.WP8Player || platform == RuntimePlatform.MetroPlayerARM;
        GameControlModel.isKeyboardAndMouseSupport = !isMobile;
        GameControlModel.isTouchSupport = isMobile || platform == RuntimePlatform.MetroPlayerX86 || platform == RuntimePlatform.MetroPlayerX64;
    }

    #region Score

    public static int GetScore()
    {
        return PlayerPrefs.GetInt("Score");
    }

    /// <summary>
    /// The new score is not yet on the server, so the score menu sends it.
    /// </summary>
    public static void SaveScore(int score)
    {
        // Both score saves clear the same IsScoreUpdated flag, so saving either marks the score as
        // not yet sent until SetScoreUpdated raises the flag again.
        PlayerPrefs.SetInt("Score", score);
        PlayerPrefs.SetInt("IsScoreUpdated", 0);
    }

    public static int GetEndlessScore()
    {
        return PlayerPrefs.GetInt("EndlessScore");
    }

    public static void SaveEndlessScore(int score)
    {
        PlayerPrefs.SetInt("EndlessScore", score);
        PlayerPrefs.SetInt("IsScoreUpdated", 0);
    }

    public static void SetScoreUpdated()
    {
        PlayerPrefs.SetInt("IsScoreUpdated", 1);
    }

    public static bool IsScoreUpdated()
    {
        return PlayerPrefs.GetInt("IsScoreUpdated") == 1;
    }

    #endregion

    #region Points, bonuses and levels

    public static void SaveSpecialPoints()
    {
        // This writes whatever GameUserModel holds, so callers must change the model first; unlike
        // SetMaxOpenLevelNum, it takes no value.
        PlayerPrefs.SetInt("SpecialPoints", GameUserModel.specialPoints);
    }

    public static void SaveBonusCounts()
    {
        // These are the keys Awake reads, so a save followed by a fresh load restores the same
        // counts. The shield is written as 1 or 0 to match Awake's == 1 test.
        PlayerPrefs.SetInt("SpeedStep", GameUserModel.speedStep);
        PlayerPrefs.SetInt("WeaponUpgradeStep", GameUserModel.weaponUpgradeStep);
        PlayerPrefs.SetInt("ShieldStatus", GameUserModel.shieldStatus ? 1 : 0);
        PlayerPrefs.SetInt("SateliteCount", GameUserModel.sateliteCount);
        PlayerPrefs.SetInt("RocketCount", GameUserModel.rocketCount);
        PlayerPrefs.SetInt("MultiLaserCount", GameUserModel.multiLaserCount);
        PlayerPrefs.SetInt("LaserCount", GameUserModel.laserCount);
        PlayerPrefs.SetInt("GuideRocketCount", GameUserModel.guideRocketCount);
        PlayerPrefs.SetInt("ExplodeAllCount", GameUserModel.explodeAllCount);
    }

    /// <summary>
    /// 0 means no rank yet.
    /// </summary>
    public static void SetRankStatus(int levelNum, int rank)
    {
        // The key is Rank followed by the number, for example Rank1 for level 1. GetRankStatus
        // returns 0 for a level never ranked.
        PlayerPrefs.SetInt("Rank" + levelNum, rank);
    }

    public static int GetRankStatus(int levelNum)
    {
        return PlayerPrefs.GetInt("Rank" + levelNum);
    }

    public static void SetMaxOpenLevelNum(int levelNum)
    {
        GameUserModel.maxOpenLevelNum = levelNum;
        PlayerPrefs.SetInt("MaxOpenLevelNum", levelNum);
    }

    public static void SaveShowedFirstGame()
    {
        // The model flag is cleared at once, so a scene built after this call without a reload
        // sees false.
        GameControlModel.isFirstGame = false;
        PlayerPrefs.SetInt("IsFirstGameShowed", 1);
    }

    #endregion

    #region Options

    public static void SaveGameDifficulty(GameManager.GameDifficulty gameDifficulty)
    {
        GameUserModel.gameDifficulty = gameDifficulty;
        // The enum is stored as its integer and Awake casts it back, so reordering the enum
        // changes what existing saved values mean.
        PlayerPrefs.SetInt("GameDifficulty", (int)gameDifficulty);
    }

    public static void SaveSoundStatus()
    {
        // This writes the model's current value, so GameUserModel.IsSoundOn must be changed before
        // the call.
        PlayerPrefs.SetInt("IsSoundOn", GameUserModel.IsSoundOn ? 1 : 0);
    }

    public static void SaveMusicStatus()
    {
        PlayerPrefs.SetInt("IsMusicOn", GameUserModel.IsMusicOn ? 1 : 0);
    }

    public static void SaveGameInputStyle()
    {
        PlayerPrefs.SetInt("PlayerInputType", (int)GameUserModel.playerInputType);
    }

    public static int GetMainPlayerType()
    {
        return PlayerPrefs.GetInt("MainPlayerType");
    }

    /// <summary>
    /// Unlike the other option setters, this is an instance method, so a caller needs the
    /// DatabaseManager component.
    /// </summary>
    public void SetMainPlayerType(MainPlayerControls.MAINPLAYER_TYPE mainPlayerType)
    {
        GameUserModel.mainPlayerType = mainPlayerType;
        PlayerPrefs.SetInt("MainPlayerType", (int)mainPlayerType);
    }

    /// <summary>
    /// Reads the key KeyboardOptionsControl saved under the slot's name; KeyCode.None if unset.
    /// </summary>
    public static KeyCode GetKeyboardKey(KeyboardOptionsControl.ChangeableKeys changeableKey)
    {
        // The key is the enum member's name, so renaming a member loses its saved binding.
        return (KeyCode)PlayerPrefs.GetInt(changeableKey.ToString());
    }

    public static float GetGyroscopeSensivity()
    {
        // Unset keys fall back to the default constants in GyroscopeMenuControls.
        return PlayerPrefs.GetFloat("GyroscopeSensivity", GyroscopeMenuControls.gryscopeSensivityDefault);
    }

    public static float GetGyroscopeCalibration()
    {
        return PlayerPrefs.GetFloat("GyroscopeCalibration", GyroscopeMenuControls.gryscopeCalibrationDefault);
    }

    public static void SetGyroscopeSensivity(float sensivity)
    {
        PlayerPrefs.SetFloat("GyroscopeSensivity", sensivity);
    }

    public static void SetGyroscopeCalibration(float calibration)
    {
        PlayerPrefs.SetFloat("GyroscopeCalibration", calibration);
    }

    #endregion

    #region User, server and Facebook

    public void SaveUserInfo(UserInfoModel userInfo)
    {
        PlayerPrefs.SetString("UserName", userInfo.Name);
        PlayerPrefs.SetString("UserEmail", userInfo.Email);
    }

    public static UserInfoModel GetUserInfo()
    {
        return new UserInfoModel { Name = PlayerPrefs.GetString("UserName"), Email = PlayerPrefs.GetString("UserEmail") };
    }

    public bool IsUserInfoSaved()
    {
        UserInfoModel userInfo = GetUserInfo();
        // The check requires both the name and the email to be non-empty.
        return !string.IsNullOrEmpty(userInfo.Name) && !string.IsNullOrEmpty(userInfo.Email);
    }

    public void SaveUserSecretKeys(UserKeyModel userKey)
    {
        GameUserModel.userKey = userKey;
        PlayerPrefs.SetInt("UserId", userKey.Id);
        PlayerPrefs.SetString("GameKey", userKey.GameKey);
    }

    /// <summary>
    /// A newly saved Facebook id is not yet on the server.
    /// </summary>
    public static void SaveFacebookTokens(FacebookModel facebookModel)
    {
        GameUserModel.facebookModel = facebookModel;
        PlayerPrefs.SetString("FacebookAccessToken", facebookModel.AccessToken);
        PlayerPrefs.SetString("FacebookUserID", facebookModel.UserID);
        // Saving new tokens resets IsFacebookIdSavedOnServer to 0, and FacebookIdSavedOnServer
        // sets it back to 1.
        PlayerPrefs.SetInt("IsFacebookIdSavedOnServer", 0);
    }

    public static void DeleteFacebookTokens()
    {
        GameUserModel.facebookModel = null;
        // Only the two token keys are removed. With no token stored, the next Awake leaves the
        // model null.
        PlayerPrefs.DeleteKey("FacebookAccessToken");
        PlayerPrefs.DeleteKey("FacebookUserID");
    }

    public static void FacebookIdSavedOnServer()
    {
        PlayerPrefs.SetInt("IsFacebookIdSavedOnServer", 1);
    }

    public static bool IsFacebookIdSavedOnServer()
    {
        return PlayerPrefs.GetInt("IsFacebookIdSavedOnServer") == 1;
    }

    #endregion
}
