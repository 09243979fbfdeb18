using UnityEngine;

/// <summary>
/// Base of every enemy. Its first death counts the kill and adds its score; touching an "Ally"
/// deals collisionDamage to it.
/// </summary>
public class Enemy : Unit
{
    public EnemyGenerator.EnemyType enemyType;
    /// <summary>
    /// Points for the kill, set by the prefab; GameManager.AddScore multiplies them by difficulty.
    /// </summary>
    public int score;
    [System.NonSerialized]
    public bool isDead;

    /// <summary>
    /// Only the first death counts the kill and adds its score.
    /// </summary>
    public override bool DamageMySelf(float damage, bool callExplode = true)
    {
        bool dead = base.DamageMySelf(damage, callExplode);
        if (dead && !isDead)
        {
            isDead = true;
            GameManager.instance.IncreaseDestroyedEnemyCount(enemyType);
            GameManager.instance.AddScore(score);
        }
        return dead;
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Ally")
            collision.gameObject.GetComponent<Unit>().DamageMySelf(collisionDamage);
    }
}
