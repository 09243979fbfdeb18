/*
 * Runs a step-by-step in-game tutorial as a state machine keyed by the string tutorialStatus,
 * which TutorialCoroutine reads once per frame. Each step highlights a configured TutorialItem
 * with an arrow and explanation text, spawns a bonus for the player to collect, or waits for a
 * touch or a bonus-button click. The code that finishes a step sets tutorialStatus to the next
 * key, often taken from nextTutorialStatus. Callbacks from outside the coroutine (BonusCollected,
 * SendBonusAgain, OnBonusesBtnClicked) move the machine on while it idles in the default case. On
 * finishing or on destruction, the bonus counters are zeroed and the special points saved in Awake
 * are restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialControls : MonoBehaviour {

	[System.Serializable]
	public class TutorialItem{
		public Transform target;
		public Vector3 targetOffset;
		public Transform[] targetItems;
		public string explanationText;
		/// <summary>
		/// Applied as explanationText's localPosition, with z set to 0.
		/// </summary>
		public Vector2 textPosition;
		/// <summary>
		/// Filled by SetTutorialSettings and read back by ClearTutorialSettings; it is not
		/// serialized, so it stays null until that item has been shown once.
		/// </summary>
		[System.NonSerialized]
		public Color[] targetStartColor;
	}

	public TutorialItem[] tutorialItems;
	public Transform explanationText;
	public Transform arrow;
	public Color targetItemColor;
	public Transform tutorailStatusText;
	/// <summary>
	/// Index of the item last shown, which ClearTutorialSettings uses to know whose colors to
	/// restore.
	/// </summary>
	private int	currentTutorialItemIndex;
	public Camera viewCamera;
	/// <summary>
	/// Starting step. Keys the switch does not match, such as WaitTouch and None, make the
	/// coroutine idle until something else changes the value.
	/// </summary>
	public string tutorialStatus = "JoystickInfo";
	/// <summary>
	/// Step to enter once the current wait for a touch or a bonus click is satisfied.
	/// </summary>
	private string nextTutorialStatus = string.Empty;
	private Transform mainPlayer;
	private Vector3 mainPlayerStartPos;
	private MainPlayerControls mainPlayerControls;
	/// <summary>
	/// Special points from before the tutorial, written back by ClearAllTutorialBonuses.
	/// </summary>
	private int playerSpecialPoints;
	/// <summary>
	/// Last bonus spawned by CreateBonus; its enum name doubles as a tutorialStatus key.
	/// </summary>
	private BonusManager.BONUS currentBonus;
	public GameMenuBtnControls gameMenuBtnControls;
	/// <summary>
	/// Bonus type whose button press ends the current WaitTouch step.
	/// </summary>
	private BonusManager.BONUS currentClickableBonus;
	public GameObject tutorialGO;
	public GUITextController skipBtnTextController;

	public void  Awake  (){
		GameObject.Find("LevelNameText").SetActive(false);
		mainPlayer = GameObject.Find("MainPlayer").transform;
		mainPlayerControls = mainPlayer.GetComponent<MainPlayerControls>();
		// The player takes no self-damage and cannot fire until the WeaponUpgrade step turns
		// firing on.
		mainPlayerControls.isReadyDamageMyself = false;
		mainPlayerControls.isFire = false;
		// Reference point for the MoveWithJoystick distance check.
		mainPlayerStartPos = mainPlayer.position;
		playerSpecialPoints = GameUserModel.specialPoints;
		gameMenuBtnControls.BonusClickEvent+=OnBonusesBtnClicked;
		if(GameUserModel.playerInputType==InputControl.PlayerControlTypes.Mouse){
			skipBtnTextController.SetText("Skip Tutorial \nPress \"End\" Key");
		}
	}

	public void  Start  (){
		StartCoroutine(TutorialCoroutine());
	}

	public void  Update  (){
		if(Input.GetKeyDown(KeyCode.End)) SkipTutorialBtnClicked();
	}

	void OnDestroy(){
		ClearAllTutorialBonuses();
	}

	IEnumerator TutorialCoroutine(){
		// Mouse and gyroscope players skip the joystick steps: the arrow and text are hidden and
		// the tour starts at SpecialPoint after 2 seconds.
		if(GameUserModel.playerInputType==InputControl.PlayerControlTypes.Mouse || GameUserModel.playerInputType==InputControl.PlayerControlTypes.Gyroscope){
			explanationText.gameObject.SetActive(false);
			arrow.gameObject.SetActive(false);
			yield return new WaitForSeconds(2f);
			tutorialStatus = "SpecialPoint";
		}

		while(enabled){
			switch(tutorialStatus){
				case "JoystickInfo":
					SetTutorialSettings(0);
					tutorialStatus = "Joystick";
				break;
				case "Joystick":
					nextTutorialStatus = "MoveWithJoystick";
					// StartCoroutine runs ClickAndUseControl up to its first yield at once, so it
					// has already set tutorialStatus to WaitTouch before this loop comes round
					// again, and only one copy is started.
					StartCoroutine(ClickAndUseControl(0, 0f, ButtonControls.INPUT_PHASE.Down));
				break;
				case "MoveWithJoystick":
					// Advances once the player is more than 5 units from the spawn point.
					if(Vector3.Distance(mainPlayerStartPos, mainPlayer.position)>5f){
						tutorialStatus = "SpecialPoint";
						ClearTutorialSettings();
						FadeOutTutorialText("Perfect !");
						yield return new WaitForSeconds(3f);
					}

				break;
				case "SpecialPoint":
					CreateBonus(BonusManager.BONUS.SpecialPoint, "Collect Special \n Crystal ");
				break;
				case "SpecialPointInfo":
					// Real time is used, so this 1.5 second pause does not depend on
					// Time.timeScale.
					float start = Time.realtimeSinceStartup;
					while (Time.realtimeSinceStartup < start+1.5f){
	                    yield return 0;
					}
					SetTutorialSettings(4);
					tutorialStatus = "ScoreInfo";
				break;
				case "ScoreInfo":
					yield return new WaitForSeconds(1.5f);
					ClearTutorialSettings();
					SetTutorialSettings(11);
					tutorialStatus = "HealthBarInfo";
				break;
				case "HealthBarInfo":
					yield return new WaitForSeconds(1.5f);
					ClearTutorialSettings();
					SetTutorialSettings(3);
					yield return new WaitForSeconds(1.5f);
					ClearTutorialSettings();
					SetTutorialSettings(12);
					tutorialStatus = "PullBonusBar";
				break;
				case "PullBonusBar":
					ShowTutorialText(GameUserModel.playerInputType==InputControl.PlayerControlTypes.Mouse ? string.Format("Press : \"{0}\" Key on Keyboard\n2 seconds ",DatabaseManager.GetKeyboardKey(KeyboardOptionsControl.ChangeableKeys.BonusCollector).ToString()) : "Touch Screen \nand Pull Bonus 2 seconds");
					float timer = 0f;
					float bonusCreateTime = 0f;
					// The timer grows only while the collector is held and drops to 0 on release,
					// so 1.2 seconds of continuous holding are needed.
					while(timer<1.2f){
						if(BonusManager.instance.bonusCollecter){
							timer+=Time.deltaTime;
						}else{
							timer = 0;
						}

						// bonusCreateTime starts at 0, so a batch of four BonusScore2 bonuses
						// appears at once, then another batch every 7 seconds until the step ends.
						if(bonusCreateTime<Time.time){
							bonusCreateTime = 7+Time.time;
							for(int i = 0; i<4; i++){
								BonusManager.instance.GenerateBonus(BonusManager.BONUS.BonusScore2, new Vector3(250f, 0, 20f));
							}
						}
						yield return 0;
					}
					FadeOutTutorialText("Perfect !");
					ClearTutorialSettings();
					tutorialStatus = "Speed";
				break;
				case "Speed":
					yield return new WaitForSeconds(3f);
					CreateBonus(BonusManager.BONUS.Speed, "Collect Speed \n Upgrade ");
				break;
				case "SpeedInfo":
					yield return new WaitForSeconds(0.5f);
					SetTutorialSettings(1);
					tutorialStatus = "WeaponUpgrade";
				break;
				case "WeaponUpgrade":
					yield return new WaitForSeconds(2f);
					ClearTutorialSettings();
					// Firing is allowed only between this step and WeaponUpgradeInfo.
					mainPlayerControls.isFire = true;
					CreateBonus(BonusManager.BONUS.WeaponUpgrade, "Collect Weapon \n Upgrade ");
				break;
				case "WeaponUpgradeInfo":
					yield return new WaitForSeconds(2f);
					SetTutorialSettings(2);
					tutorialStatus = "GuideRocket";
					mainPlayerControls.isFire = false;
				break;
				case "GuideRocket":
					yield return new WaitForSeconds(2f);
					ClearTutorialSettings();
					CreateBonus(BonusManager.BONUS.GuideRocket, "Collect Guide  \n Rocket ");
				break;
				case "GuideRocketInfo":
					// Each of these Info steps shows its item, arms currentClickableBonus and
					// waits in WaitTouch until OnBonusesBtnClicked sees that bonus's button.
					SetTutorialSettings(5);
					currentClickableBonus = BonusManager.BONUS.GuideRocket;
					tutorialStatus = "WaitTouch";
					nextTutorialStatus = "MultiLaser";
				break;
				case "MultiLaser":
					yield return new WaitForSeconds(2f);
					CreateBonus(BonusManager.BONUS.MultiLaser, "Collect Multi  \n Laser ");
				break;
				case "MultiLaserInfo":
					SetTutorialSettings(6);
					currentClickableBonus = BonusManager.BONUS.MultiLaser;
					tutorialStatus = "WaitTouch";
					nextTutorialStatus = "Rocket";
				break;
				case "Rocket":
					yield return new WaitForSeconds(2f);
					CreateBonus(BonusManager.BONUS.Rocket, "Collect Double  \n Rocket ");
				break;
				case "RocketInfo":
					SetTutorialSettings(7);
					currentClickableBonus = BonusManager.BONUS.Rocket;
					tutorialStatus = "WaitTouch";
					nextTutorialStatus = "Laser";
				break;
				case "Laser":
					yield return new WaitForSeconds(5f);
					CreateBonus(BonusManager.BONUS.Laser, "Collect Laser  \n Gun ");
				break;
				case "LaserInfo":
					SetTutorialSettings(8);
					currentClickableBonus = BonusManager.BONUS.Laser;
					tutorialStatus = "WaitTouch";
					nextTutorialStatus = "Satelite";
				break;
				case "Satelite":
					yield return new WaitForSeconds(2f);
					CreateBonus(BonusManager.BONUS.Satelite, "Collect Satelite  ");
				break;
				case "SateliteInfo":
					SetTutorialSettings(9);
					currentClickableBonus = BonusManager.BONUS.Satelite;
					tutorialStatus = "WaitTouch";
					nextTutorialStatus = "ExplodeAll";
				break;
				case "ExplodeAll":
					yield return new WaitForSeconds(2f);
					// Index 0 needs a satellite to be present, as left by the Satelite step.
					BonusManager.instance.currentOnsatelites[0].collider.enabled = false;
					CreateBonus(BonusManager.BONUS.ExplodeAll, "Collect Explode  \n all ");
				break;
				case "ExplodeAllInfo":
					
					// Two enemies with health set to int.MaxValue are spawned as targets for the
					// ExplodeAll step.
					GameObject enemy = EnemyGenerator.instance.CreateEnemy(new Vector3(120f, 190f, 20f), EnemyGenerator.EnemyType.SpaceShip7, true);
					enemy.GetComponent<MoveWayPointSystemControl>().SetMoveStyle(19, false, true, 1000);
					enemy.GetComponent<Unit>().health = int.MaxValue;
					enemy = EnemyGenerator.instance.CreateEnemy(new Vector3(60f, -190f, 20f), EnemyGenerator.EnemyType.SpaceShip4, true);
					enemy.GetComponent<MoveWayPointSystemControl>().SetMoveStyle(19, true, false, 1000);
					enemy.GetComponent<Unit>().health = int.MaxValue;
					SetTutorialSettings(10);
					currentClickableBonus = BonusManager.BONUS.ExplodeAll;
					tutorialStatus = "WaitTouch";
					nextTutorialStatus = "FinishTutorial";
				break;
				case "FinishTutorial":
					GUIManager.instance.guiParent.FindChild("PauseButton").gameObject.SetActive(false);
					yield return new WaitForSeconds(3f);
					ShowTutorialText("You are ready for Play! \n Now Edit Your  User Interface Positions ");
					yield return new WaitForSeconds(5f);
					// Bonuses are reset before the pause and input-layout menus open; deactivating
					// this GameObject then stops the coroutine.
					ClearAllTutorialBonuses();
					gameMenuBtnControls.PauseBtnClicked();
					gameMenuBtnControls.SetInputLocationsBtnClicked();
					tutorialGO.SetActive(false);
					gameObject.SetActive(false);
				break;
				default:
				break;
			}
			// One frame passes per loop, so idle states cost one switch per frame.
			yield return 0;
		}
	}

	/// <summary>
	/// Also called from OnDestroy, so leaving the tutorial any way resets the same values. Both
	/// difficulty branches give back the player's own special points, kept in Awake.
	/// </summary>
	void ClearAllTutorialBonuses(){
		GameUserModel.rocketCount = 0;
		GameUserModel.explodeAllCount = 0;
		GameUserModel.laserCount = 0;
		GameUserModel.guideRocketCount = 0;
		GameUserModel.multiLaserCount = 0;
		GameUserModel.speedStep = 0;
		GameUserModel.weaponUpgradeStep = 0;
		GameUserModel.sateliteCount = 0;
		BonusManager.currentOnSateliteCount = 0;
		switch (GameUserModel.gameDifficulty){
			case GameManager.GameDifficulty.Easy:  
				GameUserModel.specialPoints = playerSpecialPoints;
			break;
			default:
				GameUserModel.specialPoints = playerSpecialPoints;
			break;
		}
		DatabaseManager.SaveSpecialPoints();
		GameManager.instance.currentScore = 0;
	}

	/// <summary>
	/// Waits until a touch hits the collider of tutorialItems[tutorialItemIndex].target, then moves
	/// to nextTutorialStatus, clears the highlight and waits nextTutorialWaitTime. With
	/// INPUT_PHASE.Down the first began touch on the target counts; with Up the finger that began
	/// on the target must also end or be canceled over it, and a release anywhere else forgets that
	/// finger.
	/// </summary>
	IEnumerator ClickAndUseControl(int tutorialItemIndex, float nextTutorialWaitTime, ButtonControls.INPUT_PHASE inputPhase){
		bool isCompleted = false;
		// Set before the first yield, so the main loop idles while this runs.
		tutorialStatus = "WaitTouch";
		int fingerId = -1;
		while(!isCompleted){
			if(Input.touchCount>0){
					for(int i = 0; i<Input.touchCount; i++){
                    if (Input.GetTouch(i).phase == TouchPhase.Began){
						Ray ray = viewCamera.ScreenPointToRay(Input.GetTouch(i).position);
		                RaycastHit hit;
		                if (Physics.Raycast(ray, out hit, 10000)){
							// The comparison is by Transform, so the ray must hit a collider on
							// the target itself, not on a child.
							if(hit.collider.transform==(tutorialItems[tutorialItemIndex].target)){
								fingerId = Input.GetTouch(i).fingerId;
								if(inputPhase==ButtonControls.INPUT_PHASE.Down){
									tutorialStatus = nextTutorialStatus;
									ClearTutorialSettings();
									FadeOutTutorialText("Perfect !");
									isCompleted = true;
									yield return new WaitForSeconds(nextTutorialWaitTime);
								}
							}
						}
					}

					if((Input.GetTouch(i).phase == TouchPhase.Ended || Input.GetTouch(i).phase == TouchPhase.Canceled) && inputPhase==ButtonControls.INPUT_PHASE.Up ){
						if(fingerId==Input.GetTouch(i).fingerId){
							Ray ray = viewCamera.ScreenPointToRay(Input.GetTouch(i).position);
							RaycastHit hit;
							if (Physics.Raycast(ray, out hit, 10000)){
								if(hit.collider.transform==(tutorialItems[tutorialItemIndex].target)){
									tutorialStatus = nextTutorialStatus;
									ClearTutorialSettings();
									FadeOutTutorialText("Perfect !");
									isCompleted = true;
									yield return new WaitForSeconds(nextTutorialWaitTime);
								}else{
									fingerId = -1;
								}
							}else{
								fingerId = -1;
							}
						}
					}
				}
			}
			yield return 0;
		}
	}

	/// <summary>
	/// Puts the last bonus's name back as the status, so the main switch runs its CreateBonus case
	/// again and spawns a fresh one.
	/// </summary>
	public void SendBonusAgain(){
		tutorialStatus = currentBonus.ToString();
	}

	/// <summary>
	/// Spawns the bonus at (250, 0, 20) with a TutorialColliderControl that points back here, and
	/// parks the machine in None until BonusCollected or SendBonusAgain changes the status.
	/// </summary>
	void CreateBonus(BonusManager.BONUS bonus, string text){
		ShowTutorialText(text);
		GameObject go = BonusManager.instance.GenerateBonus(bonus, new Vector3(250f, 0, 20f));
		go.gameObject.AddComponent<TutorialColliderControl>().tutorialControls = this;
		tutorialStatus = "None";
		currentBonus = bonus;
	}

	public void BonusCollected(){
		FadeOutTutorialText("Perfect !");
		// For example, after CreateBonus with Speed the status becomes SpeedInfo, the case that
		// follows Speed in the switch.
		tutorialStatus = currentBonus.ToString()+"Info";
	}

	/// <summary>
	/// Leaves the text to the animFadeOut clip; ShowTutorialText later forces the alpha back to 1.
	/// </summary>
	void FadeOutTutorialText(string text){
		tutorailStatusText.GetComponent<GUITextController>().SetText(text);
		tutorailStatusText.animation.Play("animFadeOut");
	}

	void ShowTutorialText(string text){
		tutorailStatusText.GetComponent<GUITextController>().SetText(text);
		Color startColor = tutorailStatusText.renderer.material.color;
		tutorailStatusText.renderer.material.color = new Color(startColor.r, startColor.g, startColor.b, 1f);
	}

	/// <summary>
	/// Must run before ClearTutorialSettings for the same index, because it fills targetStartColor.
	/// The three-argument Color gives the tint full alpha. The arrow sits at the midpoint of the
	/// text and the target plus offset: target (10, 0, 0), text (0, 0, 0) and offset (0, 2, 0) give
	/// (5, 1, 0). It is turned around z by the angle Mathematics.BetweenPointsToDegree2 returns for
	/// the text and target positions.
	/// </summary>
	void SetTutorialSettings(int tutorialItemIndex){
		currentTutorialItemIndex = tutorialItemIndex;
		explanationText.gameObject.SetActive(true);
		arrow.gameObject.SetActive(true);
		tutorialItems[tutorialItemIndex].targetStartColor = new Color[tutorialItems[tutorialItemIndex].targetItems.Length];
		for(int i = 0; i<tutorialItems[tutorialItemIndex].targetItems.Length;i++){
			tutorialItems[tutorialItemIndex].targetStartColor[i] = tutorialItems[tutorialItemIndex].targetItems[i].renderer.material.color;
			tutorialItems[tutorialItemIndex].targetItems[i].renderer.material.color = new Color(targetItemColor.r, targetItemColor.g, targetItemColor.b);
		}
		explanationText.localPosition = tutorialItems[tutorialItemIndex].textPosition;
		explanationText.GetComponent<GUITextController>().SetText(tutorialItems[tutorialItemIndex].explanationText);
		arrow.position = (tutorialItems[tutorialItemIndex].target.position+explanationText.position+tutorialItems[tutorialItemIndex].targetOffset)/2;
		arrow.eulerAngles = new Vector3(arrow.eulerAngles.x, arrow.eulerAngles.y, (float)Mathematics.BetweenPointsToDegree2(explanationText.position, tutorialItems[tutorialItemIndex].target.position));
	}

	/// <summary>
	/// Works on currentTutorialItemIndex, the item last passed to SetTutorialSettings.
	/// </summary>
	void ClearTutorialSettings(){
		for(int i = 0; i<tutorialItems[currentTutorialItemIndex].targetItems.Length;i++){
			tutorialItems[currentTutorialItemIndex].targetItems[i].renderer.material.color = tutorialItems[currentTutorialItemIndex].targetStartColor[i];
		}
		explanationText.gameObject.SetActive(false);
		arrow.gameObject.SetActive(false);
	}

	/// <summary>
	/// Also called from Update on the End key; it opens the market menu and saves that the first
	/// game was shown.
	/// </summary>
	public void SkipTutorialBtnClicked(){
		gameMenuBtnControls.MarketMenuBtnClicked();
		DatabaseManager.SaveShowedFirstGame();
	}

	/// <summary>
	/// Subscribed in Awake. Clicks for any other bonus are ignored, and switching
	/// currentClickableBonus to Health afterwards means a second click on the same button does not
	/// advance again.
	/// </summary>
	public void OnBonusesBtnClicked(BonusManager.BONUS bonusType){
		if(currentClickableBonus!=bonusType){
			return;
		}
		currentClickableBonus = BonusManager.BONUS.Health;
		tutorialStatus = nextTutorialStatus;
		ClearTutorialSettings();
		FadeOutTutorialText("Perfect !");
	}
}
