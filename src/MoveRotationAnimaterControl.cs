/*
 * Steps a sprite sheet's texture offset frame by frame toward the target chosen by
 * currentRotation: a left or right turn, a return to normal, or a full somersault.
 * ChangeCurrentMoveRotation picks the target and restarts stepping. Each handler moves one frame
 * per uvChangeTimeInterval through SpriteAnimaterManager.ChangeUv and clears isAnimationReady at
 * the target offset. Targets are compared with exact equality, so they must be values the steps
 * land on exactly.
 */
using UnityEngine;

public class MoveRotationAnimaterControl : MonoBehaviour {
	
	
	public enum ROTATION_STATUS
	{
		Normal =0, 
		Right,
		Left,
		
		LeftSomersault,
		RightSomersault
	}
	
	private const float uvChangeInterval=0.25f; 
	public ROTATION_STATUS currentRotation;
	
	public float frameInterval;
	private bool isAnimationReady;

	private bool controlTextureUV;
	public bool isSomersaultReady;
	
	public float uvChangeTimeInterval;
	private float uvChangeTime;
	
	
	void Start () {
		// No frame changes until uvChangeInterval seconds after level load.
		uvChangeTime = Time.timeSinceLevelLoad + uvChangeInterval;
	}
	
	
	void Update () {
		
		if(isAnimationReady)
		{
			switch(currentRotation)
			{
				case ROTATION_STATUS.Normal:
					NormalRotation();
					break;
				case ROTATION_STATUS.Right:
					RightRotation();
					break;
				case ROTATION_STATUS.Left:
					LeftRotation();
					break;
				
				case ROTATION_STATUS.LeftSomersault:
					LeftSomersaultRotation();
					break;
				case ROTATION_STATUS.RightSomersault:
					RightSomersaultRotation();
					break;
			}
			
		}
				
	}
	
	void NormalRotation()
	{
		if(transform.renderer.material.mainTextureOffset.x == 0.875 && transform.renderer.material.mainTextureOffset.y == 0.0f)
		{
			isAnimationReady = false;
		}
		else if(transform.renderer.material.mainTextureOffset.y >=0.375 && transform.renderer.material.mainTextureOffset.y <= 0.875f )
		{
			RotateAnimation(-1);
			
		}
		else
		{
			RotateAnimation(1);
		}
	}
	
	void RightRotation()
	{
		if(transform.renderer.material.mainTextureOffset.x == 0.875 && transform.renderer.material.mainTextureOffset.y == 0.875)
		{
			isAnimationReady = false;
		}
		else
		{
			RotateAnimation(1);
		}
	}
	
	void LeftRotation()
	{
		
		if(transform.renderer.material.mainTextureOffset.x == 0f && transform.renderer.material.mainTextureOffset.y == 0.0f)
		{
			isAnimationReady = false;
		}
		else
		{
			RotateAnimation(-1);
		}
	}
	
	public void RightSomersaultRotation()
	{
		if(transform.renderer.material.mainTextureOffset.x == 0.875 && 
			transform.renderer.material.mainTextureOffset.y == 0 && controlTextureUV)
		{
			
			isAnimationReady = false;
			isSomersaultReady = false;
			controlTextureUV = false;
		}
		else
		{
			RotateAnimation(1);
		}
		
		// controlTextureUV is set only after passing this frame, so a somersault that starts on
		// the end frame runs a full turn instead of stopping at once.
		if(transform.renderer.material.mainTextureOffset.x == 0 && 
			transform.renderer.material.mainTextureOffset.y == 0.75f )
		{
			controlTextureUV = true;
		}
	}
	public void LeftSomersaultRotation()
	{
		if(transform.renderer.material.mainTextureOffset.x == 0.875 && 
			transform.renderer.material.mainTextureOffset.y == 0 && controlTextureUV)
		{
			
			isSomersaultReady = false;
			isAnimationReady = false;
			controlTextureUV = false;
			
		}
		else
		{
			RotateAnimation(-1);
		}
		
		
		// Same guard as the right somersault, with a different middle frame because this one runs
		// backward.
		if(transform.renderer.material.mainTextureOffset.x == 0.875f  && 
			transform.renderer.material.mainTextureOffset.y == 0.125 )
		{
			controlTextureUV = true;
		}
	}
	
	private void RotateAnimation(float rotateWay)
	{
		
		if(uvChangeTime <= Time.timeSinceLevelLoad)
		{
			// frameInterval serves as both the column count and the row count.
			SpriteAnimaterManager.ChangeUv(frameInterval, frameInterval, rotateWay, transform.renderer.material);
			uvChangeTime = Time.timeSinceLevelLoad + uvChangeTimeInterval;
		}
	}
	
	public void ChangeCurrentMoveRotation(ROTATION_STATUS _currentRotation)
	{
		currentRotation = _currentRotation;
		isAnimationReady = true;
	}
	
	
}
