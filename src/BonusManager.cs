/*
 * Spawns bonus pickups, applies them when the player collects them, and fires the stored power-ups
 * on request. Bonus counts and upgrade steps live in static GameUserModel fields, and each
 * IncOrDec…Count method changes a count and refreshes that button's GUI text. Start calls each of
 * them with zero only to show the stored counts. A pickup is made by GenerateBonus, parented under
 * this object, and later passed to CollectBonus, which applies it and destroys it. UseBonus spends
 * counts only while the matching ready flag allows it. The laser and explode-all effects are
 * coroutines that clear their flag while running and set it again when they end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BonusManager : MonoBehaviour {

	/// <summary>
	/// The order of these values does not match the order of the bonuses array, because
	/// GenerateBonus maps each value to a fixed slot (Rocket uses slot 1, Satelite slot 2).
	/// </summary>
	public enum BONUS{
		Health,
		Satelite,
		Speed,
		WeaponUpgrade,
		Rocket,
		SpecialPoint,
		ExplodeAll,
		Laser,
		GuideRocket,
		Shield,
		MultiLaser,
		BonusScore0,
		BonusScore1,
		BonusScore2,
	}
	
	/// <summary>
	/// A pending reward: groupCount members of group groupID must still be counted down before
	/// bonus is dropped.
	/// </summary>
	[System.Serializable]
	public class ActiveBonusGroup{
		public BONUS bonus;
		public int groupCount;
		public int groupID;
		
		public ActiveBonusGroup(BONUS _bonus,int _groupCount,int _groupID){
			bonus=_bonus;
			groupCount=_groupCount;
			groupID=_groupID;
		}
	}
	
	/// <summary>
	/// Assigned in Awake; other classes, such as the satellites, reach this manager through it.
	/// </summary>
	public static BonusManager instance;
	
	public AudioControls audioControls;
	/// <summary>
	/// Pickup prefabs, indexed as GenerateBonus expects, so the array needs fourteen entries.
	/// </summary>
	public GameObject[] bonuses;
	
	public Transform explodeAllBackground;
	public GameObject laserStartEffect;
	
	/// <summary>
	/// This class never sets it. While it is true, the rocket button moves the side rockets already
	/// on the player instead of firing new ones.
	/// </summary>
	[System.NonSerialized]
	public bool isRocketCreated=false;
	
	/// <summary>
	/// Applied once per frame to each enemy the laser ray hits, so the total damage grows with the
	/// frame rate.
	/// </summary>
	public float laserDamagePerFrame;
	
	/// <summary>
	/// Each flag is false while its effect is running, which stops a second use before the first
	/// has finished.
	/// </summary>
	private bool isLaserReady=true;
	private bool isExplodeAllReady=true;
	private bool isMultiLaserReady=true;
	
	
	/// <summary>
	/// Live satellites, kept in step with currentOnSateliteCount by IncOrDecCurrentOnSateliteCount;
	/// list order decides each satellite's orbit angle.
	/// </summary>
	[System.NonSerialized]
	public List<MainPlayerSateliteControls> currentOnsatelites=new List<MainPlayerSateliteControls>();
	/// <summary>
	/// Static, so it outlives this object; Start respawns this many satellites and ClearBonus sets
	/// it to zero.
	/// </summary>
	public static int currentOnSateliteCount;
	public List<ActiveBonusGroup> activebonusGroups=new List<ActiveBonusGroup>();
	
	
	/// <summary>
	/// Flips between 1 and -1 on each guided rocket, so the first one is placed below the player.
	/// </summary>
	private int guideRocketPosChanger=1;
	
	
	
	
	
	#region Optional Variables for Bonus Collector
	
	[System.NonSerialized]
	public bool bonusCollecter=false;
	/// <summary>
	/// Copied in Start from the inspector value of currentBonusCollectorActiveTime, which makes
	/// that value the full charge.
	/// </summary>
	private float maxBonusCollectorActiveTime;
	
	private bool isBonusCollectorReady=true;
	/// <summary>
	/// Seconds of collector use left; the inspector value is also the maximum.
	/// </summary>
	public float currentBonusCollectorActiveTime=5;
	
	#endregion
	
	private void Awake(){
		instance=this;
	}
	
	/// <summary>
	/// SetSpeedStep, SetWeaponUpgradeStep and SetStartSalites use MainPlayerControls.instance and
	/// BulletManager.instance, so both must exist before this Start runs.
	/// </summary>
	void Start () {
		audioControls=AudioControls.instance;
		
		maxBonusCollectorActiveTime=currentBonusCollectorActiveTime;
		
		IncOrDecExplodeAllCount(0);
		IncOrDecLaserCount(0);
		IncOrDecRocketCount(0);
		IncOrDecSateliteCount(0);
		IncOrDecMultiLaserCount(0);
		IncOrDecGuideRocketCount(0);
		
		SetSpeedStep();
		SetWeaponUpgradeStep();
		SetStartSalites();
	}
	
	
	// Update is called once per frame
	void Update () {
	
		CheckBonusCollectorControls();
	}
	
	#region Bonus Collector Options
	/// <summary>
	/// The charge drains at one second per second while the collector is on and refills at half
	/// that rate while it is off. With a maximum of 5, the charge empties after 5 s of use and
	/// takes 10 s to refill from empty.
	/// </summary>
	private void CheckBonusCollectorControls(){
		if(bonusCollecter){
			// Bonuses on screen are pulled to the ship while the collector is on.
			if(MainPlayerControls.instance!=null) foreach(BonusControl bonus in GetComponentsInChildren<BonusControl>()) bonus.GoToMainPlayer();
			// Only pickups parented under this object are pulled, which is why GenerateBonus
			// parents each new one here.
			IncOrDecActiveMaxTime(-Time.deltaTime);
		}
		else{
			if(currentBonusCollectorActiveTime<maxBonusCollectorActiveTime){
				IncOrDecActiveMaxTime(Time.deltaTime/2);
			}
		}
	}
	
	/// <summary>
	/// Keeps the charge within 0 to the maximum. Reaching 0 turns the collector off and blocks it
	/// until the charge is full again, since isBonusCollectorReady is set back to true only at the
	/// maximum.
	/// </summary>
	private void IncOrDecActiveMaxTime(float amount){
		
		currentBonusCollectorActiveTime +=amount;
		if(currentBonusCollectorActiveTime<=0){
			bonusCollecter=false;
			isBonusCollectorReady=false;
			currentBonusCollectorActiveTime=0;
		}
		if(currentBonusCollectorActiveTime>=maxBonusCollectorActiveTime){
			currentBonusCollectorActiveTime=maxBonusCollectorActiveTime;
			isBonusCollectorReady=true;
		}
		GUIManager.instance.SetBonusCollectorBar(currentBonusCollectorActiveTime,maxBonusCollectorActiveTime);
	}
	
	/// <summary>
	/// Returns true only when this call turned the collector on; it returns false when the
	/// collector is already on or still recharging.
	/// </summary>
	public bool ActiveBonusCollector(){
		if(!bonusCollecter && isBonusCollectorReady){
			bonusCollecter=true;
			AudioControls.instance.PlayOneShootAudio("BonusCollect",1);
			return true;
		}
		return false;
	}
	
	public void DeactiveBonusCollector(){
		bonusCollecter=false;
	}
	#endregion

	/// <summary>
	/// Returns the new pickup, or null for an unmapped value. Each pickup has no rotation and
	/// becomes a child of this object.
	/// </summary>
	public GameObject GenerateBonus(BONUS generateBonus,Vector3 generatePos){
		GameObject retGO=null;
		switch(generateBonus){
		case BONUS.Health:
			retGO=(GameObject)Instantiate(bonuses[0],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.Rocket:
			retGO=(GameObject)Instantiate(bonuses[1],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.Satelite:
			retGO=(GameObject)Instantiate(bonuses[2],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.Speed:
			retGO=(GameObject)Instantiate(bonuses[3],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.WeaponUpgrade:
			retGO=(GameObject)Instantiate(bonuses[4],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.Laser:
			retGO=(GameObject)Instantiate(bonuses[5],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.ExplodeAll:
			retGO=(GameObject)Instantiate(bonuses[6],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.SpecialPoint:
			retGO=(GameObject)Instantiate(bonuses[7],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.Shield:
			retGO=(GameObject)Instantiate(bonuses[8],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.GuideRocket:
			retGO=(GameObject)Instantiate(bonuses[9],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.MultiLaser:
			retGO=(GameObject)Instantiate(bonuses[10],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.BonusScore0:
			retGO=(GameObject)Instantiate(bonuses[11],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.BonusScore1:
			retGO=(GameObject)Instantiate(bonuses[12],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		case BONUS.BonusScore2:
			retGO=(GameObject)Instantiate(bonuses[13],generatePos,Quaternion.Euler(new Vector3(0,0,0)));
			break;
		default:
			Debug.Log(generateBonus+" can NOT Find.");
			return null;
		}
		retGO.transform.parent=transform;
		return retGO;
	}
	
	/// <summary>
	/// The transform must carry a BonusControl. That component names the bonus and the audio clip,
	/// which is played from the "TakeBonus/" folder before the pickup is destroyed.
	/// </summary>
	public void CollectBonus(Transform bonusGO){
		BonusControl bc=bonusGO.GetComponent<BonusControl>();
		BONUS collectedBonus=bc.GetBonus();
		string collectedAudioName=bc.takeBonusAudioName;
		
		switch(collectedBonus){
		case BONUS.Health:
			// Adds the player's full starting health.
			MainPlayerControls.instance.IncreaseHealth(MainPlayerControls.instance.startHealth);
			break;
		case BONUS.Rocket:
			IncOrDecRocketCount(1);
			break;
		case BONUS.Satelite:
			IncOrDecSateliteCount(1);
			break;
		case BONUS.ExplodeAll:
			IncOrDecExplodeAllCount(1);
			break;
		case BONUS.Laser:
			IncOrDecLaserCount(1);
			break;
		case BONUS.Speed:
			IncreaseSpeedStep(1);
			break;
		case BONUS.WeaponUpgrade:
			IncreaseWeaponUpgradeStep(1);
			break;
		case BONUS.SpecialPoint:
			GameManager.instance.IncreaseFakeSpecialPoint(200);
			break;
		case BONUS.Shield:
			SetShieldStatus(true);
			MainPlayerControls.instance.ProcessShieldStatus();
			break;
		case BONUS.GuideRocket:
			// One guided-rocket pickup adds four shots, while the other counted pickups add one.
			IncOrDecGuideRocketCount(4);
			break;
		case BONUS.MultiLaser:
			IncOrDecMultiLaserCount(1);
			break;
		case BONUS.BonusScore0:
			GameManager.instance.AddScore(50);
			break;
		case BONUS.BonusScore1:
			GameManager.instance.AddScore(150);
			break;
		case BONUS.BonusScore2:
			GameManager.instance.AddScore(300);
			break;
		}
		
		AudioControls.instance.PlayOneShootAudio("TakeBonus/"+collectedAudioName,1);
		
		Destroy(bonusGO.gameObject);
	}
	
	/// <summary>
	/// Nothing happens when there is no player. Only Guided Rocket, Multi Laser, Rocket, Laser,
	/// Satelite and Explode All do anything here; every other value falls through.
	/// </summary>
	public void UseBonus(BONUS bonus){
		if(MainPlayerControls.instance==null) return;
		
		switch(bonus){
			case BONUS.GuideRocket : {
			
				if(GameUserModel.guideRocketCount>0){
					// The sign flips before it is used, so the shots alternate 10 units below and
					// 10 units above the player.
					guideRocketPosChanger*=-1;
					Vector3 createPos=new Vector3(MainPlayerControls.instance.transform.position.x,MainPlayerControls.instance.transform.position.y+guideRocketPosChanger*10,20);
					BulletManager.instance.PlayerFire(createPos,BulletManager.PlayerBulletType.GuideRocket);
					
					IncOrDecGuideRocketCount(-1);
				}
				break;
			}
			case BONUS.MultiLaser : {
			
				// isMultiLaserReady is only changed from outside this class, through
				// SetMultiLaserReadyStatus.
				if(GameUserModel.multiLaserCount>0 && isMultiLaserReady){
					BulletManager.instance.PlayerFire(MainPlayerControls.instance.transform.position,BulletManager.PlayerBulletType.MultiLaser);
					IncOrDecMultiLaserCount(-1);
				}
				
				break;
			}
			case BONUS.Rocket:{
				if(isRocketCreated){
				
					Transform mainPlayerTransform=MainPlayerControls.instance.transform;
					
					// Walks the player's children from last to first and starts every child whose
					// name contains "BulletSideRocket"; this branch uses no rocket count.
					for(int iTransform=mainPlayerTransform.childCount-1;iTransform>=0;iTransform--){
					
						if(mainPlayerTransform.GetChild(iTransform).name.Contains("BulletSideRocket")){
							
							mainPlayerTransform.GetChild(iTransform).GetComponent<PlayerSideRocketControls>().SetMoveOptions();
						}
					}
				}
				else if(GameUserModel.rocketCount>0){
					BulletManager.instance.PlayerFire(MainPlayerControls.instance.transform.position,BulletManager.PlayerBulletType.SideRocket);
					IncOrDecRocketCount(-1);
				}
				break;
			}
			case BONUS.Laser:{
				if(isLaserReady && GameUserModel.laserCount>0){
					AttackLaser();
					IncOrDecLaserCount(-1);
				}
				break;
			}
			case BONUS.Satelite:{
				// Caps the satellites in play at four.
				if(GameUserModel.sateliteCount>0 && currentOnSateliteCount<4){
					CallSatelite();
					IncOrDecSateliteCount(-1);
				}
				break;
			}
			case BONUS.ExplodeAll:{
				if(isExplodeAllReady && GameUserModel.explodeAllCount>0){
					ExplodeAll();
					IncOrDecExplodeAllCount(-1);
				}
				break;
			}
		}
	}
	
	/// <summary>
	/// Level 1 clears the speed and weapon steps. Later levels lower them by difficulty: Easy by 1,
	/// Normal by 2, and Hard to 0, never below zero. For example, a step of 3 on Normal becomes 1.
	/// These steps are only applied to the player by SetSpeedStep and SetWeaponUpgradeStep, which
	/// Start calls.
	/// </summary>
	public void ClearBonus(){
		
		if(GameUserModel.currentLevelNum==1){
			
			GameUserModel.speedStep=0;
			GameUserModel.weaponUpgradeStep=0;
		}
		else{
			switch(GameUserModel.gameDifficulty){
				case GameManager.GameDifficulty.Easy:{
					GameUserModel.speedStep-=1;
					if(GameUserModel.speedStep<0) GameUserModel.speedStep=0;
					
					GameUserModel.weaponUpgradeStep-=1;
					if(GameUserModel.weaponUpgradeStep<0) GameUserModel.weaponUpgradeStep=0;
					break;
				}
				case GameManager.GameDifficulty.Normal:{
					GameUserModel.speedStep-=2;
					if(GameUserModel.speedStep<0) GameUserModel.speedStep=0;
					
					GameUserModel.weaponUpgradeStep-=2;
					if(GameUserModel.weaponUpgradeStep<0) GameUserModel.weaponUpgradeStep=0;
					break;
				}
				case GameManager.GameDifficulty.Hard:{
					
					GameUserModel.speedStep=0;
					GameUserModel.weaponUpgradeStep=0;
					break;
				}
			}
		}
		// With the count at zero, the next Start spawns no carried-over satellites.
		currentOnSateliteCount=0;
	}
	
	#region GroupBonus Variable And Functions
	/// <summary>
	/// Duplicate IDs are not checked for. Lookups return the first match, so a later group with the
	/// same ID is hidden until the earlier one is removed.
	/// </summary>
	public void SetNewGroupBonus(BONUS bonus,int groupCount,int groupID){
		activebonusGroups.Add(new ActiveBonusGroup(bonus,groupCount,groupID));
	}

	/// <summary>
	/// Returns the list index of the first group with this ID, or -1 when there is none.
	/// </summary>
	public int IsGroupIdExist(int groupID){
		
		for(int i=0;i<activebonusGroups.Count;i++){
			if(activebonusGroups[i].groupID==groupID) 
				return i;
		}
		return -1;
	}

	/// <summary>
	/// An unknown ID is ignored. The bonus drops at _position only when the count reaches exactly
	/// zero: a group of 3 drops on the third call, and a group made with 0 goes to -1 and never
	/// drops.
	/// </summary>
	public void DecreaseGroupCount(Vector3 _position,int groupID){
		int indexOfGroup=IsGroupIdExist(groupID);
		if(indexOfGroup!=-1){
			
			activebonusGroups[indexOfGroup].groupCount--;
			if(activebonusGroups[indexOfGroup].groupCount==0){
				GenerateBonus(activebonusGroups[indexOfGroup].bonus,_position);
				
				RemoveBonusGroup(groupID);
			}
		}
	}
	
	public void RemoveBonusGroup(int groupID){
		int indexOfGroup=IsGroupIdExist(groupID);
		if(indexOfGroup!=-1){
			activebonusGroups.RemoveAt(indexOfGroup);
		}
	}
	#endregion
	
	
	#region Satelite Variables And Functions
	/// <summary>
	/// The count is not clamped; UseBonus checks that it is above zero before passing -1.
	/// </summary>
	public void IncOrDecSateliteCount(int changeAmount){
	
		GameUserModel.sateliteCount+=changeAmount;
		
		GUIManager.instance.UpdateBonusCountText("SateliteButton",GameUserModel.sateliteCount);
	}
	
	/// <summary>
	/// Saves the carried-over count and sets it to zero, then calls that many satellites again.
	/// </summary>
	private void SetStartSalites(){
		int currentStartSateliteCount=currentOnSateliteCount;
		currentOnSateliteCount=0;
		for(int i=0;i<currentStartSateliteCount;i++){
			
			CallSatelite();
		}
	}
	
	/// <summary>
	/// Adds or removes the given satellite, then gives every listed satellite the angle at its list
	/// index from Mathematics.Divide360DegreeEqualAngles for the new list size. The count changes
	/// even if the satellite to remove was not in the list.
	/// </summary>
	public void IncOrDecCurrentOnSateliteCount(int changeAmount,MainPlayerSateliteControls sateliteControls){
		
		if(changeAmount>0) 
			currentOnsatelites.Add(sateliteControls);
		else if(changeAmount<0)
			currentOnsatelites.Remove(sateliteControls);
		currentOnSateliteCount+=changeAmount;

		//Change AngleOfFollowedObj
		float[] equalAngles=Mathematics.Divide360DegreeEqualAngles(currentOnsatelites.Count);
		for(int iSatelite=0;iSatelite<currentOnsatelites.Count;iSatelite++){
			currentOnsatelites[iSatelite].angleOfFollowedObj=equalAngles[iSatelite];
		}
	}
	
	public void CallSatelite(){
	
		// Satellites always appear at this fixed point; each one then glides to its orbit in
		// MainPlayerSateliteControls.Move.
		BulletManager.instance.PlayerFire(new Vector3(-290,10,20),BulletManager.PlayerBulletType.Satelite);
	}
	#endregion
	
	
	#region Speed Upgrade Variables And Functions
	/// <summary>
	/// The upper limit is step 3; there is no lower limit here.
	/// </summary>
	public void IncreaseSpeedStep(int increaseAmount){
		GameUserModel.speedStep+=increaseAmount;
		
		if(GameUserModel.speedStep>3) GameUserModel.speedStep=3;
		SetSpeedStep();
	}
	
	/// <summary>
	/// Steps 0 to 3 give speeds 160, 180, 200 and 220. Any other step leaves the speed as it is but
	/// still updates the speed bar.
	/// </summary>
	public void SetSpeedStep(){
		switch(GameUserModel.speedStep){
			case 0:{
				MainPlayerControls.instance.speed=160;
				break;
			}
			case 1:{
				MainPlayerControls.instance.speed=180;
				break;
			}
			case 2:{
				MainPlayerControls.instance.speed=200;
				break;
			}
			case 3:{
				MainPlayerControls.instance.speed=220;
				break;
			}
		}
		GUIManager.instance.SetSpeedBar(GameUserModel.speedStep);
	}
	#endregion
	
	#region WeaponUpgrade Variables
	/// <summary>
	/// The upper limit is step 4.
	/// </summary>
	public void IncreaseWeaponUpgradeStep(int increaseAmount){
		GameUserModel.weaponUpgradeStep+=increaseAmount;
		if(GameUserModel.weaponUpgradeStep>4) GameUserModel.weaponUpgradeStep=4;
		
		SetWeaponUpgradeStep();
	}
	
	/// <summary>
	/// Steps 0 to 4 give fire models from Simple through QuadAndNormal. Any other step keeps the
	/// current model but still updates the bar.
	/// </summary>
	public void SetWeaponUpgradeStep(){
		switch(GameUserModel.weaponUpgradeStep){
			case 0:{
				MainPlayerControls.instance.ChangeActiveFireModel(BulletManager.PlayerBulletType.Simple);
				break;
			}
			case 1:{
				MainPlayerControls.instance.ChangeActiveFireModel(BulletManager.PlayerBulletType.Normal);
				break;
			}
			case 2:{
				MainPlayerControls.instance.ChangeActiveFireModel(BulletManager.PlayerBulletType.Quad);
				break;
			}
			case 3:{
				MainPlayerControls.instance.ChangeActiveFireModel(BulletManager.PlayerBulletType.QuadAndSimple);
				break;
			}
			case 4:{
				MainPlayerControls.instance.ChangeActiveFireModel(BulletManager.PlayerBulletType.QuadAndNormal);
				break;
			}
		}
		GUIManager.instance.SetWeaponUpgradeBar(GameUserModel.weaponUpgradeStep);
	}
	#endregion
	
	#region Laser Variables And Functions
	public void IncOrDecLaserCount(int changeAmount){
	
		GameUserModel.laserCount+=changeAmount;
		
		GUIManager.instance.UpdateBonusCountText("LaserButton",GameUserModel.laserCount);
	}
	
	public void AttackLaser(){
		StartCoroutine(AttackLaserCoroutine());
	}
	
	/// <summary>
	/// The charge-up effect plays for its animation length plus 0.5 s before the beam fires for 1
	/// s. If there is no player, isLaserReady stays false and the laser cannot be used again; if the
	/// player is destroyed during the charge-up, the beam is not fired and the laser is ready again.
	/// </summary>
	IEnumerator AttackLaserCoroutine(){
		isLaserReady=false;
		if(MainPlayerControls.instance!=null){
			Transform mainPlayer=MainPlayerControls.instance.transform;
		
			GameObject instGO=(GameObject)Instantiate(laserStartEffect,mainPlayer.position+new Vector3(20,0,0),Quaternion.identity);
			instGO.transform.parent=mainPlayer;
			// The charge-up effect is a child of the player, so it moves with the ship.
			yield return new WaitForSeconds(instGO.GetComponent<SpriteAnimaterController>().GetAnimationLength()+0.5f);
			if(mainPlayer==null){
				isLaserReady=true;
				yield break;
			}
			
			// The ray coroutine loops while isLaserReady is false, so damage stops on the frame
			// after the laser is set ready again.
			StartCoroutine(RayAttackLaserCorroutine());
			
			GameObject laser=BulletManager.instance.PlayerFire(mainPlayer.position+new Vector3(20,0,0),BulletManager.PlayerBulletType.Laser);
			yield return new WaitForSeconds(1.0f);
			Destroy(laser);
			isLaserReady=true;
		}
	}
	
	/// <summary>
	/// Each pass waits one frame first, then casts a ray 1000 units along +x from the player. Every
	/// hit on layers 10 or 11 calls DamageMySelf on the General component of the hit rigidbody. At
	/// 60 frames per second, that is about 60 hits during the one-second beam.
	/// </summary>
	IEnumerator RayAttackLaserCorroutine(){
		while(!isLaserReady){
			yield return 0;
			
			if(MainPlayerControls.instance!=null){
				RaycastHit[] hits=Physics.RaycastAll(MainPlayerControls.instance.transform.position,new Vector3(1.0f,0,0),1000);
			
				foreach(RaycastHit hit in hits){
					if(hit.collider.gameObject.layer==10 || hit.collider.gameObject.layer==11){
						hit.rigidbody.transform.GetComponent<General>().DamageMySelf(laserDamagePerFrame,true);
					}
				}
			}
		}
	}
	#endregion
	
	#region Explode All Variable And Functions
	public void IncOrDecExplodeAllCount(int changeAmount){
		GameUserModel.explodeAllCount+=changeAmount;
		GUIManager.instance.UpdateBonusCountText("ExplodeAllButton",GameUserModel.explodeAllCount);
	}
	
	public void ExplodeAll(){
		StartCoroutine(ExplodeAllCoroutine());
	}
	
	/// <summary>
	/// Regular enemies and meteors under EnemyGenerator take damage equal to their current health.
	/// A boss child leads to 2000 damage for every active tagged enemy with a Unit component, and
	/// 2000 to the boss for each object named MainCollider. Enemy bullets (layer 11) are then
	/// exploded, and the bonus is ready again after the background animation ends.
	/// </summary>
	IEnumerator ExplodeAllCoroutine(){
		
		isExplodeAllReady=false;
		
		Transform enemyGenerator=EnemyGenerator.instance.transform;
		
		for(int i=0;i<enemyGenerator.childCount;i++){
			
			if(enemyGenerator.GetChild(i).tag=="Enemy" || enemyGenerator.GetChild(i).tag=="Meteor"){
				
				// Damage equal to the enemy's current health.
				enemyGenerator.GetChild(i).GetComponent<Enemy>().DamageMySelf(enemyGenerator.GetChild(i).GetComponent<Enemy>().health,true);
			}
			else if(enemyGenerator.GetChild(i).tag=="Boss"){
				GameObject[] enemies=GameObject.FindGameObjectsWithTag("Enemy");
				foreach(GameObject go in enemies){
					if(go.GetComponent<Unit>() && go.active){
						go.GetComponent<Unit>().DamageMySelf(2000,true);
					}
					else if(go.name=="MainCollider"){
						enemyGenerator.GetChild(i).GetComponent<Enemy>().DamageMySelf(2000,true);
					}
				}
			}
		}
		
		Transform bulletManager=BulletManager.instance.transform;
		
		for(int i=0;i<bulletManager.childCount;i++){
			
			if(bulletManager.GetChild(i).gameObject.layer==11 && bulletManager.GetChild(i).GetComponent<Bullet>()){
				
				bulletManager.GetChild(i).GetComponent<Bullet>().Explode(true);
			}

		}
		
		explodeAllBackground.animation.Play("animExplodeAllBackground");
		Camera.main.animation.Play("animExplodeAllCamera");

		
		yield return new WaitForSeconds(explodeAllBackground.animation["animExplodeAllBackground"].length);
		
		isExplodeAllReady=true;
	}
	#endregion
	
	#region Rocket Variable And Functions
	public void IncOrDecRocketCount(int changeAmount){
	
		GameUserModel.rocketCount+=changeAmount;
		
		GUIManager.instance.UpdateBonusCountText("RocketButton",GameUserModel.rocketCount);
	}
	#endregion
	
	#region MultiLaser Variable And Functions
	
	public void IncOrDecMultiLaserCount(int changeAmount){
		
		GameUserModel.multiLaserCount+=changeAmount;
		
		GUIManager.instance.UpdateBonusCountText("MultiLaserButton",GameUserModel.multiLaserCount);
	}
	
	public void SetMultiLaserReadyStatus(bool status){
		isMultiLaserReady=status;
	}
	#endregion
	
	#region Shield Variable And Functions
	public void SetShieldStatus(bool status){
		GameUserModel.shieldStatus=status;
	}
	#endregion
	
	#region GuideRocket Variable And Functions
	public void IncOrDecGuideRocketCount(int changeAmount){
	
		GameUserModel.guideRocketCount+=changeAmount;
		GUIManager.instance.UpdateBonusCountText("GuideRocketButton",GameUserModel.guideRocketCount);
	}
	#endregion
}
