/*
 * Rocket that first shows a warning marker that follows the main player's height. After the
 * warning animation's length it destroys the marker and flies along direction with a sine sway and
 * a rocking rotation. Start sets isReadyToMove, which Update uses to choose between the tracking
 * step and the base update plus rotation. PlayAudio raises the warning pitch each frame for as
 * long as the marker exists, then plays the rocket sound.
 */
using UnityEngine;
using System.Collections;

public class BulletComingOutRocketMove : Bullet {
	private bool isReadyToMove;
	
	public float sinWaveWidth;
	public float sinWaveSpeed;
	public float angleOfRotation;
	public float rotateSpeed;
	public float warningSpeed;
	
	public Transform warningBulletComingOutRocket;
	public Texture2D soCloseWarning;
	private AudioSource warningAudioSource;
	
	public void Awake(){
		soCloseWarning = (Texture2D)Resources.Load("Textures/SoCloseWarning",typeof(Texture2D));
		warningAudioSource = warningBulletComingOutRocket.GetComponent<AudioSource>();
	}
	
	public IEnumerator Start(){
		target = MainPlayerControls.instance.transform;
		yield return new WaitForSeconds(transform.animation["animWarningBulletComingOutRocket"].length);
		isReadyToMove = true;
		Destroy(warningBulletComingOutRocket.gameObject);
	}
	
	public IEnumerator PlayAudio(){
		if(GameUserModel.IsSoundOn){
			warningAudioSource.Play();
		}
		while(warningBulletComingOutRocket != null){
			warningAudioSource.pitch += 0.005f;
			yield return 0;
		}
		AudioControls.instance.PlayOneShootAudio("Rocket", 1.0f);
	}
	
	public override void Update(){
		if(isReadyToMove){
			base.Update();
			Rotate();
		}else{
			if(target==null){
				Destroy(this.gameObject);
				return;
			}
			// The step is normalized, so it moves vertically at warningSpeed per second toward the
			// player's y and makes no step once the heights match.
			transform.position += (new Vector3(0.0f, target.position.y - transform.position.y ,0.0f).normalized) * Time.deltaTime *warningSpeed;
		}
	}
	
	public override void Move(){
		transform.position += direction * speed * Time.deltaTime;
		transform.position += new Vector3(0.0f, Mathf.Sin(Time.time * sinWaveSpeed) * sinWaveWidth/2, 0.0f);
	}
	
	private void Rotate(){
		transform.eulerAngles = new Vector3(0.0f, 0.0f, Mathf.Sin(Time.time * rotateSpeed) * angleOfRotation);
	}
	
	public void ChangeWarningTexture(){
		warningBulletComingOutRocket.renderer.material.mainTexture = soCloseWarning;
	}
}
