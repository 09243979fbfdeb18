/*
 * Laser that lives for its animation's length plus 0.1 s, then marks the multi-laser ready again
 * and removes itself.
 */
using UnityEngine;
using System.Collections;

public class PlayerMultiLaserControls : Bullet {
	public string animName;
	
	public IEnumerator Start () {
		yield return new WaitForSeconds(gameObject.animation[animName].length + 0.1f);
		BonusManager.instance.SetMultiLaserReadyStatus(true);
		Destroy(this.gameObject);
	}
	
	public override void CheckRectLimit(){
		
	}
}
