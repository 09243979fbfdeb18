/*
 * Plays one legacy animation clip by setting its normalized time from real elapsed time each
 * frame, so playback does not follow Time.timeScale. PlayAnimation starts the clip, and when
 * disableActive is set the object deactivates itself at the clip's end.
 */
using UnityEngine;

[RequireComponent (typeof(Animation))]
public class EVREBEXAnimationManager : MonoBehaviour {

	float _timeAtLastFrame = 0f ;
	float _timeAtCurrentFrame = 0f ;
	float deltaTime = 0f ;
	AnimationState _currState;
	bool isPlaying=false;
	float _accumTime = 0;
	
	public bool animIsReady;
	public bool disableActive = false;
	
	void Update () {
		_timeAtCurrentFrame = Time.realtimeSinceStartup;
		deltaTime = _timeAtCurrentFrame - _timeAtLastFrame ;   
		_timeAtLastFrame = _timeAtCurrentFrame ;
		
		if( isPlaying ){
			AnimationUpdate() ;
		}
	}

	void AnimationUpdate(){
		_accumTime += deltaTime ; 
		_currState.normalizedTime = _accumTime/_currState.length;
		
		// Without disableActive nothing happens at the end, and the time keeps growing past the
		// clip length.
		if( _accumTime >= _currState.length )
		{
			if( disableActive == true )
			{
				_currState.enabled = false ;
				isPlaying=false; 
				animIsReady = true;
				this.gameObject.SetActive(false);
			}
			
		}
	}
	
	
	public void PlayAnimation(string animationName , WrapMode wrapMode)
	{
		// Resets the last-frame time so the first delta does not include the time spent idle.
		_timeAtLastFrame = Time.realtimeSinceStartup ;
		_accumTime = 0 ;
		
		_currState = animation[animationName] ;
		_currState.weight = 1 ;
		_currState.blendMode = AnimationBlendMode.Blend ;
		_currState.wrapMode = wrapMode;
		_currState.normalizedTime = 0 ;
		
		_currState.enabled = true ;	
		isPlaying = true;
	}
}
