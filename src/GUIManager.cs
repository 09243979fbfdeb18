/*
 * Runs the in-game HUD: Start spawns the level's background prefab and fills the level name,
 * special-point and score labels, and other scripts then push values through the setters to scale
 * bars, light LED rows and restyle bonus buttons. The static instance and CurrentActiveMenu are
 * shared state that other scripts use to reach the HUD and route input. The finish screen chains
 * two coroutines: a background fade-in, then an endlessly blinking prompt.
 */
using UnityEngine;
using System.Collections;

public class GUIManager : MonoBehaviour
{
	public enum MENU
	{
		Game,
		Pause,
		DropDown,
		GameResult,
		GameFinishScreen,
	}

	private MENU currentActiveMenu;
	public MENU CurrentActiveMenu
	{
		get {return currentActiveMenu;}
		set {currentActiveMenu = value;}
	}
	
	public GUITextController specialPointText;
	public GUITextController scoreText;
	public Transform pivotHealthBarFilled, pivotBonusCollectorBarFilled;
	public Transform bonusSpeedBar;
	public Transform bonusWeaponUpgradeBar;
	private GameObject gameFinishScreen;
	
	public GUITextController levelNameText;

	public Transform guiParent;

	public static GUIManager instance;
	
	public Transform bonusesBtns;

	public void Awake()
	{
		// Set in Awake so other scripts' Start methods can already reach the HUD through instance.
		instance = this;
	}
	
	// Use this for initialization
	public void Start ()
	{
		SetGameBackground();
		SetLevelNameText();
		
		UpdateSpecialPointText(GameUserModel.specialPoints.ToString());
		UpdateScoreText(GameManager.instance.GetScore().ToString());
	}
	
	public void UpdateScoreText(string score)
	{
		scoreText.SetText(score);
	}
	
	public void SetLevelNameText()
	{
		levelNameText.transform.animation.Play("animLevelNameText");
		// Level numbers are 1-based: level 1 reads levels[0].
		levelNameText.SetText(LevelManager.instance.levels[GameUserModel.currentLevelNum-1].levelName);
	}
	
	public void SetMenuActivity(string menuName, bool activityStatus)
	{
		// Matches only direct children of guiParent, by exact name.
		guiParent.FindChild(menuName).gameObject.SetActive(activityStatus);
	}
	
	private void SetGameBackground()
	{
		// Level 3 loads Prefab/GameBackgrounds/GameBackground3; a missing prefab only logs a
		// warning and leaves no background.
		GameObject background = Resources.Load("Prefab/GameBackgrounds/GameBackground" + GameUserModel.currentLevelNum, typeof(GameObject)) as GameObject;
		if(background ==  null)
		{
			Debug.LogWarning("Background " + GameUserModel.currentLevelNum + " Not Found");
			return;
		}
		
		Instantiate(background);
	}

	public void SetMainPlayerHealthBar(float currentHealth, float maxHealth)
	{
		SetHealthBar(pivotHealthBarFilled, currentHealth, maxHealth);
	}

	public void SetHealthBar(Transform healthBar, float currentHealth, float maxHealth)
	{
		// Clamped to 0..maxHealth. Example: 30 of 120 gives an x scale of 0.25 and a fill colour
		// of Lerp(green, red, 0.75), mostly red.
		if(currentHealth < 0.0f)
		{
			currentHealth = 0.0f;
		}else if(currentHealth > maxHealth)
		{
			currentHealth = maxHealth;
		}

		healthBar.localScale = new Vector3(currentHealth/maxHealth, healthBar.localScale.y, healthBar.localScale.z);		
		healthBar.GetChild(0).renderer.material.color = Color.Lerp(Color.green, Color.red, 1 - healthBar.localScale.x);
	}

	public void SetBonusCollectorBar(float currentHasActiveTime, float maxBonusActiveTime)
	{
		pivotBonusCollectorBarFilled.localScale = new Vector3(currentHasActiveTime/maxBonusActiveTime, pivotHealthBarFilled.localScale.y, pivotHealthBarFilled.localScale.z);
	}
	
	public void SetSpeedBar(int speedStep)
	{
		int count = 0;
		// Lights BonusSpeedLedOn0 up to BonusSpeedLedOn(speedStep-1) and skips missing children;
		// it never switches an LED off.
		for (int i = 0; i < speedStep; i++) 
		{
			Transform barItem = bonusSpeedBar.FindChild("BonusSpeedLedOn" + i);
			if(barItem != null && count < speedStep)
			{
				barItem.gameObject.SetActive(true);
				count++;
			}
		}
	}
	
	public void SetWeaponUpgradeBar(int weaponUpgradeStep)
	{
		int count = 0;
		for (int i = 0; i < weaponUpgradeStep; i++) 
		{
			Transform barItem = bonusWeaponUpgradeBar.FindChild("BonusWeaponUpgradeLedOn" + i);
			if(barItem != null && count < weaponUpgradeStep)
			{
				barItem.gameObject.SetActive(true);
				count++;
			}
		}
	}
	
	public void UpdateSpecialPointText(string score)
	{
		specialPointText.SetText(score);
	}
	
	public void UpdateBonusCountText(string bonusBtnName, int count)
	{
		Transform btn = bonusesBtns.Find(bonusBtnName).transform;		
		Transform bonusText = btn.GetChild(0);
		
		// A zero count dims both label and button to 0.2 alpha; otherwise the label sits at 0.7
		// and the button is opaque.
		if(count == 0)
		{
			bonusText.renderer.material.color = new Color(1,1,1,0.2f);
			btn.renderer.material.color = new Color(1,1,1,0.2f);
		}
		else
		{
			bonusText.renderer.material.color = new Color(1,1,1,0.7f);
			btn.renderer.material.color = new Color(1,1,1,1f);
		}
		
		GUITextController bonusTextController = bonusText.GetComponent<GUITextController>();		
		bonusTextController.SetText("x" + count);
	}
	
	public void ShowLoadingScreen()
	 {
		GameObject loadingScreen = Instantiate(Resources.Load ("Prefab/LoadingScreen", typeof(GameObject)) as GameObject, new Vector3(2410, 305 ,1), Quaternion.identity) as GameObject;
		loadingScreen.transform.FindChild("LodingText").GetComponent<GUITextController>().UpdateText();
	}
	
	public void SetGameFinishScreen()
	{
		// GameMenuBtnControls has no Escape case for GameFinishScreen, so Escape does nothing on
		// this screen.
		CurrentActiveMenu = MENU.GameFinishScreen;
		gameFinishScreen = Instantiate(Resources.Load ("Prefab/GameFinishScreen", typeof(GameObject)) as GameObject) as GameObject;
		StartCoroutine(AnimGameFinishBackground());
	}
	
	public IEnumerator AnimGameFinishBackground()
	{
		Material matGameFinishBackground = gameFinishScreen.transform.FindChild("GameFinishBackground").renderer.material ;
		// Adds 0.05 alpha per frame, so from 0 the fade takes 20 frames before the prompt starts.
		while (matGameFinishBackground.color.a < 1) 
		{
			matGameFinishBackground.color += new Color(0,0,0,0.05f);
			yield return 0;
		}
		
		Transform tabToContinue = gameFinishScreen.transform.FindChild("GameFinishTabToContinue");
		tabToContinue.GetComponent<GUITextController>().UpdateText();
		StartCoroutine(TabToContinue(tabToContinue));
	}
	
	public IEnumerator TabToContinue(Transform tabToContinue)
	{
		tabToContinue.GetComponent<GUITextController>().UpdateText();
		// Enabled only now, so the prompt cannot be tapped before the background is opaque.
		tabToContinue.collider.enabled = true;
		Material gameFinishTabToContinueMaterial = tabToContinue.renderer.material;
		// Fade direction, ±1: starting at -1 fades an opaque prompt out first, and each alpha
		// bound flips it, blinking at 0.03 per frame until the coroutine stops.
		float controller = -1;

		while (true) 
		{
			gameFinishTabToContinueMaterial.color += new Color(0,0,0,0.03f * controller);
			
			if(gameFinishTabToContinueMaterial.color.a >= 1)
				controller = -1;
			else if(gameFinishTabToContinueMaterial.color.a <= 0)
				controller = 1;
			
			yield return 0;
		}
	}
	
	
}
