/*
 * Wires up the pause menu. The market button swaps its own texture and its background's on hover,
 * and the music and sound slide buttons write their state to GameUserModel and save it. The
 * handlers ignore a reported state equal to the stored one, so a report of the current value
 * changes nothing.
 */
using UnityEngine;

public class PauseMenuControls : MonoBehaviour
{
    Transform marketBtnBackground;
    Transform marketBtn;

    public Texture2D marketMenuBtnBackgroundOver;
    public Texture2D marketMenuBtnBackgroundNormal;
    public Texture2D marketMenuBtnOver;
    public Texture2D marketMenuBtnNormal;


    void Start()
    {
        marketBtnBackground = transform.FindChild("MarketBtnBackground");
        marketBtn = transform.FindChild("MarketMenuBtn");
        ButtonControls marketButtonCon = marketBtn.GetComponent<ButtonControls>();
        marketButtonCon.OnMouseOverEvent += OnMarketMenuBtnOver;
        marketButtonCon.OnMouseAnimNormal += OnMarketMenuBtnCancel;

        SlideBtnControls music = transform.FindChild("MusicSlideBtn").GetComponent<SlideBtnControls>();
        SlideBtnControls sound = transform.FindChild("SoundSlideBtn").GetComponent<SlideBtnControls>();

        // Handlers are attached before the start status is set from GameUserModel.
        music.OnStatusChange += MusicStatusChange;
        music.SetBtnStartStatus(GameUserModel.IsMusicOn);
        sound.OnStatusChange += SoundStatusChange;
        sound.SetBtnStartStatus(GameUserModel.IsSoundOn);

    }

    public void MusicStatusChange(bool musicStatus)
    {
        if (GameUserModel.IsMusicOn == musicStatus)
            return;
        GameUserModel.IsMusicOn = musicStatus;

        // Music is paused rather than stopped when it is switched off.
        if (GameUserModel.IsMusicOn)
            AudioControls.instance.PlayMusic();
        else
            AudioControls.instance.PauseMusic();

        DatabaseManager.SaveMusicStatus();
    }

    public void SoundStatusChange(bool soundStatus)
    {
        if (GameUserModel.IsSoundOn == soundStatus)
            return;
        // The guard above means the two values differ, so flipping the flag is the same as
        // assigning soundStatus.
        GameUserModel.IsSoundOn = !GameUserModel.IsSoundOn;
        DatabaseManager.SaveSoundStatus();
    }

    public void OnMarketMenuBtnOver()
    {
        MarketMenuAnim(true);
    }

    public void OnMarketMenuBtnCancel()
    {
        MarketMenuAnim(false);
    }

    /// <summary>
    /// true shows the over textures on both the background and the button; false shows the normal
    /// ones.
    /// </summary>
    public void MarketMenuAnim(bool isOver)
    {
        marketBtnBackground.renderer.material.mainTexture = isOver ? marketMenuBtnBackgroundOver : marketMenuBtnBackgroundNormal;
        marketBtn.renderer.material.mainTexture = isOver ? marketMenuBtnOver : marketMenuBtnNormal;
    }


}
