/*
 * Shows the splash sequence once, guarded by GameControlModel.isSplashVideoShowed. A background
 * fades in, holds five seconds and fades out, then a full-screen movie plays before this object
 * fades and hides itself. The continue button's collider stays off throughout. When the flag is
 * already set, Start only plays music and deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class SplashVideoControls : MonoBehaviour
{
    public Transform splashImageBackground;
    public GameObject tabToContinueBtn;

    void Awake()
    {
        if (!GameControlModel.isSplashVideoShowed)
        {
           StartCoroutine( PlayAdvertisingVideoCoroutine());
        }
    }
    public void Start()
    {
        if (GameControlModel.isSplashVideoShowed)
        {
            MenuAudioControl.instance.PlayMusic(1);
            gameObject.SetActive(false);
        }
    }
    IEnumerator PlayAdvertisingVideoCoroutine()
    {
        tabToContinueBtn.collider.enabled = false;
        splashImageBackground.animation.Play("animFadeIn");
        yield return new WaitForSeconds(5);
        splashImageBackground.animation.Play("animFadeOut");
        // Waits the fade-out clip's own length before revealing this renderer.
        yield return new WaitForSeconds(splashImageBackground.animation["animFadeOut"].length);
        renderer.enabled = true;

        Handheld.PlayFullScreenMovie("Video/Advertising.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
        // Yields one frame after the movie call before restoring timeScale and music.
        yield return 0;
        Time.timeScale = 1;
        MenuAudioControl.instance.PlayMusic(0);
        transform.animation.Play("animFadeOut");
        yield return new WaitForSeconds(transform.animation["animFadeOut"].length);
        gameObject.SetActive(false);
        // The flag and the continue collider are set only at the end, after the object has been
        // deactivated.
        GameControlModel.isSplashVideoShowed = true;
        tabToContinueBtn.collider.enabled = true;
    }
}
