/*
 * Runs the level select screen. On each enable it marks every level as locked or open and shows
 * its stored rank, then reveals the first five level buttons in random order. Two pages of buttons
 * sit under one pivot, which the arrow buttons or a horizontal swipe move. isLevelPageLoaded
 * blocks swipes while the intro or a page move is running. Clicking an open level either starts
 * the game or opens the market.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelMenuControls : BaseMenu
{
    public Transform[] levelBtns;
    public Transform levelLeftBtn;
    public Transform levelRightBtn;
    public Transform pivotPageLevelBtn;
    public GameObject buyFullVersionBtn;
    public Texture2D[] rankTextures;
    [System.NonSerialized]
    public bool isLevelPageLoaded = true;
    public float slideSensivity;

    private float clickStartPosX;
    private float way;
    private bool isSlaytReady;

    public void OnEnable()
    {
        StartCoroutine(OnEnableCoroutine());
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            clickStartPosX = Input.mousePosition.x;
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 10000.0f))
            {
                // clickStartPosX is recorded on every press, but only a press on the slider
                // collider starts swipe tracking.
                if (hitInfo.collider.gameObject.name == "LevelMenuSliderCollider")
                    StartCoroutine(ClickControl());
            }
        }
    }

    public IEnumerator OnEnableCoroutine()
    {
        pivotPageLevelBtn.localPosition = Vector3.zero;
        isLevelPageLoaded = false;
        levelLeftBtn.gameObject.SetActive(false);
        levelRightBtn.gameObject.SetActive(false);

       
        for (int levelNum = 1; levelNum <= levelBtns.Length; levelNum++)
        {
            Transform rankTrans = levelBtns[levelNum - 1].FindChild("Rank");
            // Open levels hide their lock icon and show rankTextures[rank - 1] when the stored
            // rank is above 0; locked levels only hide the rank.
            if(levelNum <= GameUserModel.maxOpenLevelNum)
            {
                levelBtns[levelNum - 1].FindChild("LockedIcon").gameObject.SetActive(false);
                int rankValue = DatabaseManager.GetRankStatus(levelNum);
                if (rankValue > 0)
                {
                    rankTrans.gameObject.SetActive(true);
                    rankTrans.renderer.material.mainTexture = rankTextures[rankValue - 1];
                }
                else
                    rankTrans.gameObject.SetActive(false);
            }
            else
            {
                rankTrans.gameObject.SetActive(false);
            }
        }

        List<int> playedAnimList = new List<int>();
        for (int i = 1; i <= 5; i++)
            playedAnimList.Add(i);

        for (int i = 0; i < 5; i++)
            levelBtns[i].transform.localScale=new Vector3(0,0,0);

        // Each pass picks an unused number from 1 to 5 at random, so each of the first five
        // buttons appears once, in shuffled order, 0.2 seconds apart. This needs at least five
        // buttons.
        for (int i = 1; i <= 5; i++)
        {
            int playedAnimIndex = playedAnimList[Random.Range(0, playedAnimList.Count)];
            playedAnimList.Remove(playedAnimIndex);
            levelBtns[playedAnimIndex - 1].gameObject.SetActive(true);
            levelBtns[playedAnimIndex - 1].animation.Play("animLevelButton");
            yield return new WaitForSeconds(0.2f); 
        }
        levelRightBtn.gameObject.SetActive(true);
        isLevelPageLoaded = true;
    }

    public void LevelLeftBtnClicked()
    {
        levelLeftBtn.gameObject.SetActive(false);
        StartCoroutine(ChangeLevelPage(2));
    }

    public void LevelRightBtnClicked()
    {
        levelRightBtn.gameObject.SetActive(false);
        StartCoroutine(ChangeLevelPage(1));
    }

    /// <summary>
    /// Page 1 slides the pivot left at 700 units per second until its local x is below -460, then
    /// shows the left arrow. Page 2 slides it back right until x reaches 0, then shows the right
    /// arrow.
    /// </summary>
    IEnumerator ChangeLevelPage(int activePageNumber)
    {
        isLevelPageLoaded = false;
        float pageChangeSpeed = 700;

        switch (activePageNumber)
        {
            case 1:
                while (pivotPageLevelBtn.localPosition.x >= -460)
                {
                    pivotPageLevelBtn.position += new Vector3(-1, 0, 0) * Time.deltaTime * pageChangeSpeed;
                    yield return 0;
                }
                levelLeftBtn.gameObject.SetActive(true);
                break;
            case 2:
                while (pivotPageLevelBtn.localPosition.x < 0)
                {
                    pivotPageLevelBtn.position += new Vector3(1, 0, 0) * Time.deltaTime * pageChangeSpeed;
                    yield return 0;
                }
                levelRightBtn.gameObject.SetActive(true);
                break;
        }
        isLevelPageLoaded = true;
    }

    IEnumerator ClickControl()
    {
        while (Input.GetMouseButton(0))
        {
            // way is positive when the finger moves left: with slideSensivity 50, a drag from x
            // 400 to 330 gives 70 and moves to page 1.
            way = clickStartPosX - Input.mousePosition.x;
            if (isLevelPageLoaded)
            {
                if (way > slideSensivity)
                    LevelRightBtnClicked();
                else if (way < slideSensivity * -1)
                    LevelLeftBtnClicked();
            }

            yield return 0;

        }
    }

    public void LevelBtnsClicked(int levelNum)
    {
        // Levels above maxOpenLevelNum are ignored.
        if (levelNum <= GameUserModel.maxOpenLevelNum)
        {
            GameUserModel.currentLevelNum = levelNum;
            // On the first game the market is skipped and the game starts directly.
            if (GameControlModel.isFirstGame)
                MenuControls.instance.StartGame(false);
            else
                MenuControls.instance.SetMenuActivity(MenuControls.Menus.MarketMenu, true, MenuControls.Menus.None);
        }
    }
}
