/*
 * Loads the Game scene asynchronously, stretches a bar along x to match the load progress, and
 * keeps itself alive across the scene change.
 */
using UnityEngine;
using System.Collections;

public class LoadingBar : MonoBehaviour
{
    public Transform loadingBarFullPivot;
  
    public void Start() { DontDestroyOnLoad(gameObject); }

    public void LoadLevelWithProgress()
    {
       
        // Repeated here so the object survives even if loading begins before Start has run.
        DontDestroyOnLoad(gameObject);
        StartCoroutine(LoadLevelWithProgressCoroutine());
    }

    IEnumerator LoadLevelWithProgressCoroutine()
    {
        AsyncOperation asyncLoading = Application.LoadLevelAsync("Game");

        while (!asyncLoading.isDone)
        {
            loadingBarFullPivot.localScale = new Vector3(asyncLoading.progress, loadingBarFullPivot.localScale.y, loadingBarFullPivot.localScale.z);
            yield return 0;
        }
    }
}
