/*
 * Plays a five-part intro. Theme0 to Theme4 are shown in turn; each fades in, types its story text
 * letter by letter and fades out. After the last one the background is hidden and the game starts.
 * The typing runs as its own coroutine and signals the main coroutine through the
 * isStoryTextCompleted flag. A skip handler stops the sequence and starts the game at once.
 */
using UnityEngine;
using System.Collections;

public class GameThemeControls : MonoBehaviour
{
    bool isStoryTextCompleted = true;

    void Start()
    {
        // Started by name because StopCoroutine with a string, which the skip handler uses, only
        // stops coroutines started that way.
        StartCoroutine("ShowGameThemeCoroutine");
    }

    IEnumerator ShowGameThemeCoroutine()
    {
        int themeCounter = 0;
        GameThemeSkipBtn(transform.FindChild("SkipBtn").gameObject);

        while (themeCounter < 5)
        {


            Transform currentTheme = transform.FindChild("Theme" + themeCounter);
            currentTheme.gameObject.SetActive(true);
            GUITextController storyText = currentTheme.transform.FindChild("StoryText").GetComponent<GUITextController>();

            // A theme with its own renderer fades in from alpha 0 in steps of 0.03 per frame,
            // about 34 frames. A theme without one waits for its animTheme4 clip length plus one
            // second instead.
            if (currentTheme.renderer != null)
            {
                currentTheme.renderer.material.color = new UnityEngine.Color(currentTheme.renderer.material.color.r, currentTheme.renderer.material.color.g, currentTheme.renderer.material.color.b, 0);

                while (currentTheme.renderer.material.color.a < 1)
                {
                    currentTheme.renderer.material.color += new UnityEngine.Color(0, 0, 0, 0.03f);
                    yield return 0;
                }

                // Each theme's StoryText is read before typing starts and is then retyped from
                // empty.
                StartCoroutine(WriteStoryCoroutine(storyText, 2, storyText.text));
                while (!isStoryTextCompleted)
                    yield return 0;



                while (currentTheme.renderer.material.color.a > 0)
                {
                    currentTheme.renderer.material.color += new UnityEngine.Color(0, 0, 0, -0.03f);
                    for (int i = 0; i < currentTheme.childCount; i++)
                        currentTheme.GetChild(i).renderer.material.color += new UnityEngine.Color(0, 0, 0, -0.03f);
                    yield return 0;
                }
            }
            else
            {
                yield return new WaitForSeconds(currentTheme.animation["animTheme4"].length + 1);

                StartCoroutine(WriteStoryCoroutine(storyText, 2, storyText.text));
                while (!isStoryTextCompleted)
                    yield return 0;

                // Only the first child's alpha decides when this fade-out ends.
                while (currentTheme.GetChild(0).renderer.material.color.a > 0)
                {
                    for (int i = 0; i < currentTheme.childCount; i++)
                        currentTheme.GetChild(i).renderer.material.color += new UnityEngine.Color(0, 0, 0, -0.03f);
                    yield return 0;
                }
            }
            storyText.SetText(string.Empty);
            themeCounter++;
        }
        transform.FindChild("ThemeBackground").gameObject.SetActive(false);
        MenuControls.instance.StartGame(true);
    }

    IEnumerator GameThemeSkipBtnCoroutine(GameObject skipBtn)
    {
        yield return new WaitForSeconds(0.1f);
        skipBtn.collider.enabled = true;
        skipBtn.GetComponent<GUITextController>().UpdateText();
        skipBtn.animation.Play("animSkipBtn");
    }

    void GameThemeSkipBtn(GameObject skipBtn)
    {
        skipBtn.collider.enabled = true;
        skipBtn.GetComponent<GUITextController>().UpdateText();
    }

    IEnumerator WriteStoryCoroutine(GUITextController guiTextController, int frameInterval, string text)
    {
        isStoryTextCompleted = false;
        string writeText = string.Empty;
        int index = 0;

        int frameCounter = 0;
        while (index < text.Length)
        {
            frameCounter = 0;
            writeText += text[index];
            guiTextController.SetText(writeText);
            // Each character is held for frameInterval + 1 frames, so an interval of 2 types a
            // 5-letter text over 15 frames.
            while (frameCounter <= frameInterval)
            {
                yield return 0;
                frameCounter++;
            }
            index++;
        }
        isStoryTextCompleted = true;
    }

    /// <summary>
    /// Skipping hides the whole object rather than just the background.
    /// </summary>
    void GameThemeSkipBtnClicked()
    {
        StopCoroutine("ShowGameThemeCoroutine");
        gameObject.SetActive(false);
        MenuControls.instance.StartGame(true);
    }
}
