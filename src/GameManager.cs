/*
 * Keeps one level's bookkeeping and runs its ending. Awake resets the time scale, publishes the
 * static instance, loads the saved total score and may switch to the tutorial. During play, enemy
 * creation and kills fill per-type statistics, while AddScore and IncreaseFakeSpecialPoint build
 * the level's earnings on top of saved values. FinishGame acts once: it adds the all-killed bonus
 * on success, saves points and score, disables input colliders and starts a coroutine that ends
 * with time frozen and a result screen. Level 11 is treated as the endless level.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour
{
    public enum GameDifficulty : int
    {
        Easy,
        Normal,
        Hard
    }

    public enum EXPLOSIONS : int
    {
        OnceExplosion1,
        OnceExplosion2,
        OnceExplosion3,
        OnceExplosion4,
        OnceExplosion5,
        OnceExplosion6,
        TripleExplosion,
        OnceExplosion7,
        OnceExplosion8,
        SplitExplodeObject
    }

    public enum GAME_STATUS
    {
        Game,
        Pause
    }

    /// <summary>
    /// One row per enemy type; the constructor starts CreateCount at 1 because a row is made for
    /// the first enemy of that type created.
    /// </summary>
    [System.Serializable]
    public class EnemyStatistic
    {
        public EnemyGenerator.EnemyType enemyType;
        public int CreateCount;
        public int DestroyedCount;

        public EnemyStatistic(EnemyGenerator.EnemyType eType)
        {
            enemyType = eType;
            CreateCount = 1;
        }
    }

    GAME_STATUS gameStatus;
    public static GameManager instance;
    public GameObject explodeObject;
    public GameObject[] explosions;
    public GameObject bossDamageVisionEffect;
    /// <summary>
    /// Special points earned this level, kept apart from GameUserModel.specialPoints: the label
    /// shows their sum and FinishGame folds them in.
    /// </summary>
    [System.NonSerialized]
    public int fakeSpecialPoint;
    public int currentScore;
    /// <summary>
    /// Saved total read in Awake; the score label shows it plus currentScore, so the level's gain
    /// appears as a running total.
    /// </summary>
    [System.NonSerialized]
    public int startTotalScore;
    [System.NonSerialized]
    public bool isGameFinish;
    public GameObject tutorialGO;
    public TutorialControls tutorialControls;
    public Texture2D[] flareEffects;
    public Transform gameInputs;
    public GameResultMenuControls gameResultMenu;
    public List<EnemyStatistic> enemyStatistics = new List<EnemyStatistic>();
    public EnemyGenerator.EnemyType[] enemyStatisticDisableEnemyTypes;

    /// <summary>
    /// Every assignment raises OnGameStatusChange, even when the value does not change.
    /// </summary>
    public GAME_STATUS GameStatus
    {
        set
        {
            gameStatus = value;
            if (OnGameStatusChange != null)
            {
                OnGameStatusChange(gameStatus);
            }
        }
        get
        {
            return gameStatus;
        }
    }
    public delegate void GameStatusChange(GAME_STATUS gameStatus);
    public event GameStatusChange OnGameStatusChange;

    public void Awake()
    {
        // The finish coroutines set the global timeScale to 0, so a new level must reset it.
        Time.timeScale = 1;
        instance = this;
        startTotalScore = DatabaseManager.GetScore();
        CheckIsFirstGame();
    }

    /// <summary>
    /// Counts into every row matching eType. A new row is added only for a type not yet listed and
    /// not in enemyStatisticDisableEnemyTypes, so disabled types never count toward the bonus or
    /// the rank.
    /// </summary>
    public void IncreaseCreatedEnemyCount(EnemyGenerator.EnemyType eType)
    {
        bool isFound = false;
        foreach (EnemyStatistic es in enemyStatistics)
        {
            if (es.enemyType == eType)
            {
                es.CreateCount++;
                isFound = true;
            }
        }

        if (!isFound)
        {
            foreach (EnemyGenerator.EnemyType eTemp in enemyStatisticDisableEnemyTypes)
            {
                if (eTemp == eType)
                {
                    return;
                }
            }
            enemyStatistics.Add(new EnemyStatistic(eType));
        }
    }

    /// <summary>
    /// Kills of types with no row are not counted.
    /// </summary>
    public void IncreaseDestroyedEnemyCount(EnemyGenerator.EnemyType eType)
    {
        foreach (EnemyStatistic es in enemyStatistics)
        {
            if (es.enemyType == eType)
            {
                es.DestroyedCount++;
            }
        }
    }

    public void IncreaseFakeSpecialPoint(int changeAmount)
    {
        fakeSpecialPoint += changeAmount;
        GUIManager.instance.UpdateSpecialPointText((GameUserModel.specialPoints + fakeSpecialPoint).ToString());
    }
    /// <summary>
    /// Negative totals are clamped to zero: 5 points with a change of -8 leaves 0.
    /// </summary>
    public static void IncOrDecSpecialPoint(int changeAmount)
    {
        GameUserModel.specialPoints += changeAmount;
        if (GameUserModel.specialPoints < 0)
        {
            GameUserModel.specialPoints = 0;
        }
    }

    public void BossDead()
    {
        // On level 11 a boss kill does not end the game; it picks another random level and music.
        // On any other level it finishes with success.
        if (GameUserModel.currentLevelNum == 11)
        {
            LevelManager.instance.isBossOnEndless = false;
            LevelManager.instance.SetRandomLevelNumForEndlessGame();
            AudioControls.instance.SetGameBackgroundMusic();
        }
        else
        {
            GameManager.instance.FinishGame(true);
        }
    }

    /// <summary>
    /// The isGameFinish flag makes any later call a no-op, win or loss. The bonus is added before
    /// saving so it is included, and fake special points are committed on failure too.
    /// </summary>
    public void FinishGame(bool isSuccess)
    {
        if (!isGameFinish)
        {
            isGameFinish = true;

            if (isSuccess)
            {
                AddBonusScore();
            }

            IncOrDecSpecialPoint(fakeSpecialPoint);
            DatabaseManager.SaveScore(DatabaseManager.GetScore() + currentScore);
            DatabaseManager.SaveSpecialPoints();
            DatabaseManager.SaveBonusCounts();

            if (GameUserModel.currentLevelNum == 11)
            {
                DatabaseManager.SaveEndlessScore(currentScore);
            }

            // During the ending, the on-screen controls under gameInputs stop receiving raycast
            // hits.
            Collider[] gameInputChilds = gameInputs.GetComponentsInChildren<Collider>();
            foreach (Collider c in gameInputChilds)
            {
                c.enabled = false;
            }

            StartCoroutine(isSuccess ? StartSuccessFinishGame() : StartFailedFinishGame());
        }
    }

    IEnumerator StartSuccessFinishGame()
    {
        AudioControls.instance.ChangeBackgroundAudio("ScoreSuccess", 0.04f);
        AudioControls.instance.SetCurrentAudioScourceNotLoop();

        bool isUnlockedNewLevel = false;
        DatabaseManager.SetRankStatus(GameUserModel.currentLevelNum, GetRankPoint());
        // Unlocks only past the current maximum and never beyond 11: level 4 with max 4 opens 5,
        // while level 11 opens nothing.
        if (GameUserModel.currentLevelNum + 1 > GameUserModel.maxOpenLevelNum && GameUserModel.currentLevelNum + 1 <= 11)
        {
            DatabaseManager.SetMaxOpenLevelNum(GameUserModel.currentLevelNum + 1);
            isUnlockedNewLevel = true;
        }

        yield return new WaitForSeconds(3);
        MainPlayerControls.instance.isFire = false;
        MainPlayerControls.instance.SetRotationNormal();
        GameObject.Find("InputControl").GetComponent<InputControl>().StopInputControl();
        yield return new WaitForSeconds(2);

        float moveSpeed = 0;
        // Flies the ship off to the right with growing speed: moveSpeed rises by 0.4 each frame
        // and is scaled by deltaTime until x reaches 320. This has to run before timeScale becomes
        // 0, since deltaTime would then be 0 and the loop would never end.
        while (MainPlayerControls.instance.transform.position.x < 320)
        {
            moveSpeed += 0.4f;
            MainPlayerControls.instance.transform.position += new Vector3(moveSpeed, 0, 0) * Time.deltaTime;
            yield return 0;
        }

        Time.timeScale = 0;
        GUIManager.instance.SetMenuActivity("Game", false);
        GUIManager.instance.SetMenuActivity("PauseButton", false);

        // After level 10 the final screen is shown instead of the result menu.
        if (GameUserModel.currentLevelNum == 10)
        {
            GUIManager.instance.SetGameFinishScreen();
        }
        else
        {
            gameResultMenu.SetGameResultMenuActivity(true, isUnlockedNewLevel);
        }
    }

    IEnumerator StartFailedFinishGame()
    {
        AudioControls.instance.ChangeBackgroundAudio("ScoreFailed", 0.04f);
        BonusManager.instance.ClearBonus();
        // timeScale is still 1 here, so this scaled wait lasts two seconds.
        yield return new WaitForSeconds(2);
        Time.timeScale = 0;
        gameResultMenu.SetGameResultMenuActivity(false, false);
        GUIManager.instance.SetMenuActivity("Game", false);
        GUIManager.instance.SetMenuActivity("PauseButton", false);
    }

    public void AddScore(int addAmount)
    {
        // Points scale with difficulty (Easy 1, Normal 2, Hard 3), so 100 on Hard adds 300.
        currentScore += addAmount * ((int)GameUserModel.gameDifficulty + 1);
        GUIManager.instance.UpdateScoreText((startTotalScore + currentScore).ToString());
    }

    /// <summary>
    /// Each type whose created enemies were all destroyed gives 1000, which AddScore then
    /// multiplies by difficulty.
    /// </summary>
    void AddBonusScore()
    {
        foreach (EnemyStatistic es in enemyStatistics)
        {
            if (es.CreateCount == es.DestroyedCount)
            {
                AddScore(1000);
            }
        }
    }

    public int GetScore()
    {
        return startTotalScore + currentScore;
    }

    /// <summary>
    /// Rank runs from 0 to 3: one point for losing under 200 health in total, one for destroying
    /// more than 80% of created enemies, and one more for more than 90%. With 50 created, 46
    /// destroyed passes both checks (40 and 45 are below 46), while 45 passes only the first.
    /// </summary>
    public int GetRankPoint()
    {
        int point = 0;
        int createCount = 0;
        int destroyedCount = 0;
        foreach (EnemyStatistic es in enemyStatistics)
        {
            createCount += es.CreateCount;
            destroyedCount += es.DestroyedCount;
        }

        if (MainPlayerControls.instance.totalLoseHealth < 200)
        {
            point++;
        }
        if (createCount * 0.8f < destroyedCount)
        {
            point++;
        }
        if (createCount * 0.9f < destroyedCount)
        {
            point++;
        }

        return point;
    }

    void CheckIsFirstGame()
    {
        // On the first game the level manager object, found by name, is switched off and the
        // tutorial objects are switched on.
        if (GameControlModel.isFirstGame)
        {
            GameObject.Find("LevelManager").SetActive(false);
            tutorialGO.SetActive(true);
            tutorialControls.gameObject.SetActive(true);
        }
    }
}
