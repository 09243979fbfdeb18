using UnityEngine;

/// <summary>
/// Background streak drifting left that shrinks its x scale near objects under EnemyGenerator.
/// </summary>
public class BackgroundEffectControls : BaseOfGeneral
{
    private int index;
    private float scaleChangeInterval = 5;
    private Transform enemyGenerator;
    private float startXScale;
    public float maxMovePosInterval;

    public void Start()
    {
        enemyGenerator = EnemyGenerator.instance.transform;
        startXScale = transform.localScale.x;
    }

    public override void Move()
    {
        transform.position += new Vector3(-1, 0, 0) * Time.deltaTime * speed;
    }

    public override void CheckRectLimit()
    {
        // Allows a margin of maxMovePosInterval past the left limit so long streaks leave the
        // screen fully before removal.
        if (transform.position.x < GameControlModel.enemyRectLimits.nX - maxMovePosInterval * 1)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Nothing calls it. For a child within ±10 units on both axes it shrinks the x
    /// scale; when the loop reaches the last matched index and no longer overlaps it, the scale
    /// grows back toward the starting x scale in steps of 5.
    /// </summary>
    private void CheckFadeInObjects()
    {
        for (int i = 0; i < enemyGenerator.childCount; i++)
        {
            if (enemyGenerator.GetChild(i))
            {
                if (transform.position.x < enemyGenerator.GetChild(i).position.x + 10)
                {
                    if (transform.position.x > enemyGenerator.GetChild(i).position.x - 10)
                    {
                        if (transform.position.y < enemyGenerator.GetChild(i).position.y + 10)
                        {
                            if (transform.position.y > enemyGenerator.GetChild(i).position.y - 10)
                            {
                                index = i;
                                FadeIn();
                                continue;
                            }
                        }
                    }
                }
            }

            if (i == index)
            {
                if (transform.localScale.x < startXScale)
                {
                    transform.localScale += new Vector3(scaleChangeInterval, 0, 0);
                }
            }
        }
    }

    private void FadeIn()
    {
        // Stops shrinking once x scale reaches 1 or below; one step of 5 can still take it under
        // 1.
        if (transform.localScale.x > 1)
        {
            transform.localScale -= new Vector3(scaleChangeInterval, 0, 0);
        }
    }
}
