/*
 * Lets the player choose a difficulty, saves it, highlights the chosen button and then opens the
 * level menu.
 */
using UnityEngine;

public class GameDifficultyMenuControls : BaseMenu
{
    public Transform[] difficultyBtns;


    public void OnEnable()
    {
        SetBtnStatus();
    }

    public void GameDifficultyBtnClicked(int difficultyInt)
    {
        GameUserModel.gameDifficulty  = (GameManager.GameDifficulty)difficultyInt;
        DatabaseManager.SaveGameDifficulty(GameUserModel.gameDifficulty);
        SetBtnStatus();
        MenuControls.instance.SetMenuActivity( MenuControls.Menus.LevelMenu, true, MenuControls.Menus.None);
    }

    void SetBtnStatus()
    {
        // A button's index must match the difficulty's enum value; the matching button is tinted
        // and the rest are white.
        for (int i = 0; i < difficultyBtns.Length; i++)
            difficultyBtns[i].renderer.material.color = i == (int)GameUserModel.gameDifficulty ? new UnityEngine.Color(0.25f, 0.82f, 0.87f, 1) : new UnityEngine.Color(1, 1, 1, 1);
    }
}
