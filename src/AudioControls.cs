using UnityEngine;
using System.Collections;

/// <summary>
/// Game scene audio: the background music and one-shot sounds, loaded by name from Resources/Audio.
/// A missing clip plays nothing; GameUserModel.IsSoundOn and IsMusicOn are honoured.
/// </summary>
public class AudioControls : MonoBehaviour
{
	public static AudioControls instance;

	AudioSource music;
	AudioSource scoreCount;

	void Awake()
	{
		instance = this;
		music = gameObject.AddComponent<AudioSource>();
		scoreCount = gameObject.AddComponent<AudioSource>();
		scoreCount.loop = true;
	}

	void Start()
	{
		SetGameBackgroundMusic();
	}

	public static AudioClip LoadClip(string audioName)
	{
		return Resources.Load("Audio/" + audioName, typeof(AudioClip)) as AudioClip;
	}

	public void PlayOneShootAudio(string audioName, float volume = 1)
	{
		AudioClip clip = LoadClip(audioName);
		if (GameUserModel.IsSoundOn && clip != null)
			music.PlayOneShot(clip, volume);
	}

	/// <summary>
	/// The level's music, "GameBackground" and the level number.
	/// </summary>
	public void SetGameBackgroundMusic()
	{
		ChangeBackgroundAudio(string.Empty, 1);
	}

	/// <summary>
	/// Loops the named music (the level's music when the name is empty), fading it in by fadeStep a
	/// frame.
	/// </summary>
	public void ChangeBackgroundAudio(string audioName, float fadeStep)
	{
		music.clip = LoadClip(string.IsNullOrEmpty(audioName) ? "GameBackground" + GameUserModel.currentLevelNum : audioName);
		music.loop = true;
		music.volume = 0;
		PlayMusic();
		StartCoroutine(FadeInCoroutine(fadeStep));
	}

	IEnumerator FadeInCoroutine(float fadeStep)
	{
		while (music.volume < 1)
		{
			music.volume = Mathf.Min(1, music.volume + fadeStep);
			yield return 0;
		}
	}

	public void SetCurrentAudioScourceNotLoop()
	{
		music.loop = false;
	}

	public void PlayOrStopScoreCountAudio(bool isPlay)
	{
		scoreCount.clip = LoadClip("ScoreCount");
		if (isPlay && GameUserModel.IsSoundOn && scoreCount.clip != null)
			scoreCount.Play();
		else
			scoreCount.Stop();
	}

	/// <summary>
	/// The boss alarm, then the boss music.
	/// </summary>
	public IEnumerator BossAudioCoroutine()
	{
		PlayOneShootAudio("BossAlarm");
		yield return new WaitForSeconds(2);
		ChangeBackgroundAudio("BossBackground", 0.04f);
	}

	public void PlayMusic()
	{
		if (GameUserModel.IsMusicOn && music.clip != null)
			music.Play();
	}

	public void PauseMusic()
	{
		music.Pause();
	}
}
