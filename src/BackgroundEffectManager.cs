/*
 * Each Update checks a timer that starts at zero, so the first streak spawns at once: at x 400,
 * random y between -120 and 120, depth 20. The next one follows 8 to 11 seconds later.
 */
using UnityEngine;

public class BackgroundEffectManager : MonoBehaviour
{
    public GameObject streakEffectGO;

    private float streakEffectCreateTime;

    public void Update()
    {
        if (streakEffectCreateTime < Time.time)
        {
            CreateStreakEffect();
        }
    }

    private void CreateStreakEffect()
    {
        for (int i = 0; i < 1; i++)
        {
            Instantiate(streakEffectGO, new Vector3(400, Random.Range(-120f, 120f), 20), Quaternion.identity);
        }
        streakEffectCreateTime = Time.time + Random.Range(8.0f, 11.0f);
    }
}
