using UnityEngine;

/// <summary>
/// Menu scene audio: the menu music and one-shot sounds, loaded by name from Resources/Audio. A
/// missing clip plays nothing; GameUserModel.IsSoundOn and IsMusicOn are honoured.
/// </summary>
public class MenuAudioControl : MonoBehaviour
{
	public static MenuAudioControl instance;

	// Music tracks for PlayMusic: 0 after the intro movie, 1 the menu music.
	public string[] musicNames = { "Intro", "MainMenu" };

	AudioSource music;

	void Awake()
	{
		instance = this;
		music = gameObject.AddComponent<AudioSource>();
		music.loop = true;
	}

	public void PlayOneShootAudio(string audioName)
	{
		AudioClip clip = AudioControls.LoadClip(audioName);
		if (GameUserModel.IsSoundOn && clip != null)
			music.PlayOneShot(clip);
	}

	/// <summary>
	/// Loops the named music; with music off it only stops the current one.
	/// </summary>
	public void ChangeMenuBackgroundMusic(string audioName)
	{
		music.Stop();
		music.clip = AudioControls.LoadClip(audioName);
		if (GameUserModel.IsMusicOn && music.clip != null)
			music.Play();
	}

	public void PlayMusic(int musicIndex)
	{
		ChangeMenuBackgroundMusic(musicNames[musicIndex]);
	}
}
