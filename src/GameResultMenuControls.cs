/*
 * Plays the results screen as one coroutine: a mission heading, a counted line for each enemy
 * statistic, the level score counted into the total, and then the rank and next-level controls.
 * Each count is a DoNumberAnim coroutine that the main coroutine waits on through the shared
 * isCountCompleted flag, so counts run one at a time and in order. Pauses use real time since
 * startup.
 */
using UnityEngine;
using System.Collections;

public class GameResultMenuControls : MonoBehaviour
{
    /// <summary>
    /// Cleared at the start of each DoNumberAnim and set at its end. StartCoroutine runs the new
    /// coroutine up to its first yield before returning, so the caller's wait loop never sees a
    /// stale true.
    /// </summary>
    bool isCountCompleted;
    public Material[] enemyTypeIcons;
    public Texture2D[] rankIcons;
    public GameObject scoreItem;
    public GameObject endlessScoreBtn;

    public void SetGameResultMenuActivity(bool isSuccess, bool isUnlockedNewLevel = false)
    {
        gameObject.SetActive(true);
        StartCoroutine(GameResultAnimCoroutine(isSuccess, isUnlockedNewLevel));
    }

    IEnumerator GameResultAnimCoroutine(bool isSuccess, bool isUnlockedNewLevel = false)
    {
        GUIManager.instance.CurrentActiveMenu = GUIManager.MENU.GameResult;
        Transform rankIconTransform = null;
        GameObject instGO = null;
        int enemyTypeCount = 0;
        float anchorY = 260;

        string missionStatus;
        // Level 11 is treated as endless: it gets its own heading, shows the endless score button,
        // and later gets no next-level button.
        if (GameUserModel.currentLevelNum == 11)
            missionStatus = ": Endless";
        else
            missionStatus = isSuccess ? "completed !" : "Failed !";
        transform.FindChild("MissionStatusText").GetComponent<GUITextController>().SetText("MISSION " + missionStatus);

        endlessScoreBtn.SetActive(GameUserModel.currentLevelNum == 11);

        //Enemy Statistic Items
        foreach (GameManager.EnemyStatistic enemyStatistic in GameManager.instance.enemyStatistics)
        {
            // Types with a null icon are skipped and do not advance the column counter.
            if (enemyTypeIcons[(int)enemyStatistic.enemyType] != null)
            {
                // Even items go in the left column at x 2200 and odd ones at 2350. anchorY drops
                // 30 after each pair, so items 2 and 3 sit at y 230.
                Vector3 pos = new Vector3(enemyTypeCount % 2 == 0 ? 2200 : 2350, anchorY, -2.0f);
                instGO = (GameObject)Object.Instantiate(scoreItem, pos, Quaternion.identity);
                instGO.transform.FindChild("EnemyTypeIcon").renderer.material = enemyTypeIcons[(int)enemyStatistic.enemyType];

                GUITextController destroyedCountText = instGO.transform.FindChild("DestroyedCountText").GetComponent<GUITextController>();
                if (enemyTypeCount % 2 == 1)
                {
                    destroyedCountText.SetAnchor(GUITextController.ANCHOR.MiddleLeft);
                    Vector3 position = destroyedCountText.transform.localPosition;
                    destroyedCountText.transform.localPosition = new Vector3(-65, position.y, position.z);

                    anchorY -= 30;
                }

                // Left-column counts read " x12" and right-column counts read "12 x"; each item
                // waits for its count and then 0.3 more seconds.
                StartCoroutine(DoNumberAnim(destroyedCountText, enemyStatistic.DestroyedCount, 0, 0.05f,enemyTypeCount%2==0," x"));
                while (!isCountCompleted) yield return 0;
                float waitTime = Time.realtimeSinceStartup + 0.3f;
                while (Time.realtimeSinceStartup < waitTime) yield return 0;
                enemyTypeCount++;
            }
        }

        //Current Level Score
        anchorY = instGO.transform.position.y;
        anchorY -= 20;
        Transform currentLevelScore = transform.FindChild("CurrentLevelScoreText");
        currentLevelScore.renderer.enabled = true;
        currentLevelScore.position = new Vector3(currentLevelScore.position.x, anchorY, currentLevelScore.position.z);

        StartCoroutine(DoNumberAnim(currentLevelScore.GetComponent<GUITextController>(), GameManager.instance.currentScore, 0, 0.05f, true,"SCORE: "));
        while (!isCountCompleted) yield return 0;

        float scoreWaitTime = Time.realtimeSinceStartup + 1f;
        while (Time.realtimeSinceStartup < scoreWaitTime) yield return 0;


        //Total Score
        anchorY -= 20;
        Transform totalScoreText = transform.FindChild("TotalScoreText");
        totalScoreText.renderer.enabled = true;
        totalScoreText.position = new Vector3(totalScoreText.position.x, anchorY, totalScoreText.position.z);

        totalScoreText.GetComponent<GUITextController>().SetText("Total Score :" + GameManager.instance.startTotalScore);
        float totalWaitTime = Time.realtimeSinceStartup + 1f;
        while (Time.realtimeSinceStartup < totalWaitTime) yield return 0;

        // The level score line is passed as the decreasing text, so it counts down to zero while
        // the total rises by the same steps.
        StartCoroutine(DoNumberAnim(totalScoreText.GetComponent<GUITextController>(), GameManager.instance.currentScore, GameManager.instance.startTotalScore, 0.05f, true, "Total SCORE : ", currentLevelScore.GetComponent<GUITextController>()));
        while (!isCountCompleted) yield return 0;

        
        AudioControls.instance.PlayOneShootAudio("ScoreTotal", 100f);
        
        //Rank
        rankIconTransform = transform.FindChild("RankIcon").transform;
        if (isSuccess)
        {
            // A rank of 0 hides the icon; a positive rank animates the icon and uses
            // rankIcons[rank - 1].
            int rank = GameManager.instance.GetRankPoint();

            rankIconTransform.gameObject.SetActive(rank != 0);

            if (rank > 0)
            {
                rankIconTransform.GetComponent<EVREBEXAnimationManager>().PlayAnimation("animGameResultRank", WrapMode.Once);
                rankIconTransform.renderer.material.mainTexture = rankIcons[rank - 1];
            }

            //set next level btn activity
            transform.FindChild("NextLevelBtn").gameObject.SetActive(GameUserModel.currentLevelNum < 11);

            if (isUnlockedNewLevel)
            {
                Transform unlockNewLevel = transform.FindChild("UnlockNewLevelText");
                unlockNewLevel.GetComponent<GUITextController>().SetText("Unlocked New \nLevel " + (GameUserModel.currentLevelNum + 1) + " ! ");
                unlockNewLevel.gameObject.SetActive(true);
            }
        }
        else
            transform.FindChild("NextLevelBtn").gameObject.SetActive(false);

    }

    /// <summary>
    /// Counts decreaseCount down to zero while the increasing text shows increaseStartCount plus
    /// the amount removed so far, one step per numberAnimTimeInterval of real time. Each step
    /// removes the leading power of ten: 345 goes to 245, 145 and 45, then by tens to 5, then by
    /// ones to 0, twelve steps in all. A value of zero or less skips the loop and shows the start
    /// value.
    /// </summary>
    IEnumerator DoNumberAnim(GUITextController increaserTextController, int decreaseCount,int increaseStartCount, float numberAnimTimeInterval, bool isLeftString, string text,GUITextController decreaserTextController=null)
    {
        isCountCompleted = false;

        int increaseCounter = 0;

        AudioControls.instance.PlayOrStopScoreCountAudio(true);

        while (decreaseCount > 0)
        {
            // The step is 10 to the power of the digit count minus one, so 9 gives 1 and 45 gives
            // 10.
            int decreaseLevel = decreaseCount.ToString().Length > 1 ? (int)System.Math.Pow(10, decreaseCount.ToString().Length - 1) : 1;
            if (decreaseCount - decreaseLevel < 0)
                decreaseLevel--;

            decreaseCount -= decreaseLevel;
            increaseCounter += decreaseLevel;

            increaserTextController.SetText(isLeftString ? text + (increaseStartCount + increaseCounter) : (increaseStartCount + increaseCounter) + text);

            if (decreaserTextController != null)
                decreaserTextController.SetText("Score : " + decreaseCount);

            float waitTime = Time.realtimeSinceStartup + numberAnimTimeInterval;
            while (Time.realtimeSinceStartup < waitTime) yield return 0;
        }
        //stop audio
        AudioControls.instance.PlayOrStopScoreCountAudio(false);
        increaserTextController.SetText(isLeftString ? text + (increaseStartCount + increaseCounter) : (increaseStartCount + increaseCounter) + text);
        isCountCompleted = true;

    }
}
