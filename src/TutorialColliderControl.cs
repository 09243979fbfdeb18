using UnityEngine;

/// <summary>
/// Added to each tutorial bonus by TutorialControls.CreateBonus: tells it when the ship collects the
/// bonus, or when the bonus leaves the screen uncollected so it is sent again.
/// </summary>
public class TutorialColliderControl : MonoBehaviour {

	public TutorialControls tutorialControls;

	void OnTriggerEnter(Collider other){
		if(other.GetComponent<MainPlayerControls>()){
			tutorialControls.BonusCollected();
		}
	}

	/// <summary>
	/// BonusControl destroys the bonus once it passes the left limit; a collected one goes at the ship.
	/// </summary>
	void OnDestroy(){
		if(transform.position.x<GameControlModel.bulletRectLimits.nX){
			tutorialControls.SendBonusAgain();
		}
	}
}
