using UnityEngine;

/// <summary>
/// Base of every shot. It leaves the game outside bulletRectLimits; an enemy shot (layer 11) that
/// touches an "Ally" damages it and explodes. Player shots hit through PlayerBulletCollisionControls.
/// </summary>
public class Bullet : General
{
    public float damage;
    public Transform target;

    public override void CheckRectLimit()
    {
        if (!GameControlModel.bulletRectLimits.IsContainsPos(transform.position))
        {
            Destroy(gameObject);
        }
    }

    protected void OnCollisionEnter(Collision collision)
    {
        if (gameObject.layer == 11 && collision.gameObject.tag == "Ally")
        {
            collision.gameObject.GetComponent<Unit>().DamageMySelf(damage);
            Explode(true);
        }
    }
}
