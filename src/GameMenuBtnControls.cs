/*
 * Handles in-game buttons and the Escape key, routing each press by GUIManager's
 * CurrentActiveMenu. Pausing toggles time scale, audio, HUD panels and the pause icon together,
 * while drop-down mode lets the player drag input controls and is left through the ready action,
 * which saves their positions. Scene changes store the target submenu in MenuControls.currentMenu
 * before loading, and bonus presses raise BonusClickEvent before BonusManager applies the bonus.
 */
using UnityEngine;

public class GameMenuBtnControls : MonoBehaviour 
{
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			EscapeBtnClicked();
		}
	}

	private void EscapeBtnClicked()
	{
		// Escape maps Game to pause, Pause and GameResult to the level menu, and DropDown to
		// saving the layout; other states are ignored.
		switch (GUIManager.instance.CurrentActiveMenu) 
		{
		case GUIManager.MENU.Game:
			PauseBtnClicked();
			break;
		case GUIManager.MENU.GameResult:
			MainMenuBtnClicked();
			break;
		case GUIManager.MENU.DropDown:
			DropDownLocationReadyBtnClicked();
			break;
		case GUIManager.MENU.Pause:
			MainMenuBtnClicked();
			break;
		}
	}
	
	public void TabToContinueBtnClicked()
	{
		gameResultMenuControls.SetGameResultMenuActivity(true, false);
	}
	
	public void SetInputLocationsBtnClicked()
	{
		GUIManager.instance.CurrentActiveMenu = GUIManager.MENU.DropDown;
		SetDropDownItemsUsage(true);
	}
	
	public void PauseBtnClicked()
	{	
		// Pausing is blocked while results are shown, so the result screen stays.
		if(GUIManager.instance.CurrentActiveMenu == GUIManager.MENU.GameResult)
			return ;
		
		isGamePaused = !isGamePaused;
		
		// Skipped during the first game; resuming passes string.Empty as the track name.
		if(!GameControlModel.isFirstGame)
			AudioControls.instance.ChangeBackgroundAudio(isGamePaused ? "PauseMenuBackground" : string.Empty, 0.15f);
		
		GUIManager.instance.CurrentActiveMenu = isGamePaused ? GUIManager.MENU.Pause : GUIManager.MENU.Game;
		GameManager.instance.GameStatus = isGamePaused ? GameManager.GAME_STATUS.Pause : GameManager.GAME_STATUS.Game;
		// Scale 0 freezes scaled time while paused; 1 restores it.
		Time.timeScale = isGamePaused ? 0 : 1;
		notEditableUI.gameObject.SetActive(!isGamePaused);
		GUIManager.instance.levelNameText.renderer.enabled = !isGamePaused;
		GUIManager.instance.SetMenuActivity("Game", !isGamePaused);
		GUIManager.instance.SetMenuActivity("PauseMenu", isGamePaused);
		pauseBtn.renderer.material.mainTexture = isGamePaused ? playTexture : pauseTexture;
	}
	
	private void RetryBtnClicked()
	{
		GUIManager.instance.ShowLoadingScreen();
		// The static menu choice is set before the scene load so the Menu scene can read it; Retry
		// reloads Game instead.
		MenuControls.currentMenu = MenuControls.Menus.MainMenu;
		Application.LoadLevel("Game");
	}
	
	private void QuitBtnClicked()
	{
		GUIManager.instance.ShowLoadingScreen();
		MenuControls.currentMenu = MenuControls.Menus.MainMenu;
		Application.LoadLevel("Menu");
	}
	
	private void MainMenuBtnClicked()
	{
		GUIManager.instance.ShowLoadingScreen();
		MenuControls.currentMenu = MenuControls.Menus.LevelMenu;
		Application.LoadLevel("Menu");
	}
	
	public delegate void BonusBtnClickDelegate(BonusManager.BONUS bonusType);
	public event BonusBtnClickDelegate BonusClickEvent;
	
	public void BonusesBtnClicked(int bonusTypeInt)
	{
		// Subscribers hear the bonus type before it is applied. The int is cast straight to the
		// enum, so it must match a BONUS value's number.
		if(BonusClickEvent != null)
			BonusClickEvent((BonusManager.BONUS)bonusTypeInt);
		
		BonusManager.instance.UseBonus((BonusManager.BONUS)bonusTypeInt);
	}
	
	public void MarketMenuBtnClicked ()
	{
		GUIManager.instance.ShowLoadingScreen();
		MenuControls.currentMenu = MenuControls.Menus.MarketMenu;
		Application.LoadLevel("Menu");
	}
	
	private void NextLevelBtnClicked()
	{
		// Incremented before loading, so the next Game scene's Start loads the following level's
		// background and name.
		GameUserModel.currentLevelNum ++;
		GUIManager.instance.ShowLoadingScreen();
		MenuControls.currentMenu = MenuControls.Menus.MarketMenu;
		Application.LoadLevel("Menu");
	}
	
	private void LevelMenuBtnClicked()
	{
		MenuControls.currentMenu = MenuControls.Menus.LevelMenu;
		Application.LoadLevel("Menu");
	}
	
	public void GlobalScoreBtnClicked ()
	{
		GUIManager.instance.ShowLoadingScreen();
		MenuControls.currentMenu = MenuControls.Menus.ScoreMenu;
		ScoreMenuControls.currentScoreResultType = ScoreMenuControls.SCORE_RESULT_TYPE.Global;
		Application.LoadLevel("Menu");
	}
	
	public void EndlessScoreBtnClicked ()
	{
		GUIManager.instance.ShowLoadingScreen();
		MenuControls.currentMenu = MenuControls.Menus.ScoreMenu;
		ScoreMenuControls.currentScoreResultType = ScoreMenuControls.SCORE_RESULT_TYPE.EndlessScore;
		Application.LoadLevel("Menu");
	}
	
	public Texture2D playTexture,pauseTexture;
	[System.NonSerialized]
	public bool isGamePaused = false;
	public Transform pauseBtn;
	public Transform []dropDownControls;
	public InputControl inputControl;
	public Transform notEditableUI;
	public GameResultMenuControls gameResultMenuControls;
	
	private void DropDownButtonDefaultPosBtnClicked()
	{
		foreach (Transform child in dropDownControls) 
		{
			DropDownControl dropDownControl = child.GetComponent<DropDownControl>();
			if(dropDownControl != null)
				dropDownControl.SetDefaultPos();		
		}		
	}
	
	private void DropDownLocationMirrorBtnClicked()
	{
		foreach (Transform child in dropDownControls) 
		{
			DropDownControl dropDownControl = child.GetComponent<DropDownControl>();
			if(dropDownControl != null)
				dropDownControl.SetMirrorPos();		
		}
	}	
	
	private void DropDownLocationReadyBtnClicked()
	{
		foreach (Transform child in dropDownControls) 
		{
			// Every dropDownControls entry must carry a DropDownControl; here and in
			// SetDropDownItemsUsage it is fetched without a null check.
			child.GetComponent<DropDownControl>().SaveCurrentPos();	
		}
		
		// Runs after the positions are saved, so the joysticks take the saved positions as their
		// start.
		inputControl.SetJoystickStartPositions();
		
		// On the first game the layout step leads to the market menu and records that the first
		// game was shown; otherwise it returns to the pause menu.
		if(GameControlModel.isFirstGame)
		{
			MarketMenuBtnClicked();
			DatabaseManager.SaveShowedFirstGame();
		}else{
			GUIManager.instance.CurrentActiveMenu = GUIManager.MENU.Pause;
			SetDropDownItemsUsage(false);
		}
	}
	
	private void SetDropDownItemsUsage(bool dropDownItemStatus)
	{
		// True hides the pause menu and pause button, turns off input and button handling and
		// makes the controls draggable, and shows the Game and DropDownMenu panels; false reverses
		// each and leaves PauseMenu visible.
		GUIManager.instance.SetMenuActivity("PauseMenu", !dropDownItemStatus);		
		inputControl.enabled = !dropDownItemStatus;
		pauseBtn.gameObject.SetActive(!dropDownItemStatus);
		
		foreach (Transform child in dropDownControls) 
		{
			ButtonControls buttonControls = child.GetComponent<ButtonControls>();
			if(buttonControls != null)
				buttonControls.enabled = !dropDownItemStatus;
			
			child.GetComponent<DropDownControl>().enabled = dropDownItemStatus;
		}
		
		GUIManager.instance.SetMenuActivity("Game", dropDownItemStatus);
		GUIManager.instance.SetMenuActivity("DropDownMenu", dropDownItemStatus);
	}
}
