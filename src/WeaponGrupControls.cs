/*
 * Counts the weapons under a boss weapon group. When the count reaches zero, it raises the parent
 * Boss's weapon level if a sibling for the next level exists. In level 11 it also scales the
 * health of every Enemy under the group.
 */
using UnityEngine;

public class WeaponGrupControls : MonoBehaviour {
	public int weaponCount;
	public void Start(){
		// Counts direct children only.
		weaponCount = transform.childCount;
		EndlessModeSetHealth();
	}
	public void DecreaseWeaponCount(){
		weaponCount--;
		if(weaponCount <= 0){
			for(int i = 0 ; i < transform.parent.childCount ; i ++){
				// With weaponLevel 1, this looks for a sibling whose name contains "WeaponLevel2".
				// If none exists, the level stays unchanged.
				if(transform.parent.GetChild(i).name.Contains("WeaponLevel" + (gameObject.transform.parent.gameObject.GetComponent<Boss>().weaponLevel+1))){
					gameObject.transform.parent.gameObject.GetComponent<Boss>().IncreaseWeaponLevel(1);
					break;
				}
			}
		}
	}
	//endlessmode boss setting
	public void EndlessModeSetHealth(){
		if(GameUserModel.currentLevelNum!=11)
			return;
		Enemy[] endlessBosses = gameObject.transform.GetComponentsInChildren<Enemy>();
		foreach (Enemy bossParts in endlessBosses) {
			// Multiplies health by 1 + strongOfEndless; for example, 0.5 turns 100 into 150.
			bossParts.health += LevelManager.instance.strongOfEndless * bossParts.health;
		}
	}
}
