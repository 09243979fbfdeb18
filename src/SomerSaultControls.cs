/*
 * Triggers timed somersaults, turning the object left or right according to the sign of its Unit
 * direction's y.
 */
using UnityEngine;

public class SomerSaultControls : MonoBehaviour {
	public float[] somerSaultTimeIntervals = new float[0];
	
	private int somerSaultCounter;
	private float somerSaultTimer;
	
	private void Start () {
		if(somerSaultTimeIntervals.Length > 0){
			somerSaultTimer = somerSaultTimeIntervals[somerSaultCounter] + Time.time;
		}else{
			this.enabled = false;
		}
	}
	
	private void Update () {
		CheckSomersault();
	}
	
	private void CheckSomersault(){
		if(somerSaultTimeIntervals.Length > somerSaultCounter){
			if(Time.time>somerSaultTimer){
				// The timer takes the entry just used, before the counter moves on. With intervals
				// {1,2}, somersaults happen at 1 s and 2 s, and the last entry only sets a timer
				// that never fires.
				somerSaultTimer = somerSaultTimeIntervals[somerSaultCounter] + Time.time;
				DoSomersault();
				somerSaultCounter++;
			}
		}
	}
	
	private void DoSomersault(){
		if(this.GetComponent<MoveRotationAnimaterControl>()){
			this.GetComponent<MoveRotationAnimaterControl>().ChangeCurrentMoveRotation(this.GetComponent<Unit>().direction.y>0?MoveRotationAnimaterControl.ROTATION_STATUS.Left:MoveRotationAnimaterControl.ROTATION_STATUS.Right);
		}else{
			this.enabled = false;
		}
	}
}
