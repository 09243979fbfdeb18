/*
 * Each Update first destroys the object if it leaves the enemy rect limits, then calls the
 * overridable Move.
 */
using UnityEngine;

public class BaseOfGeneral : Inheritances, IMove
{
    public float speed;
    public Vector3 direction;

    public virtual void Move()
    {

    }

    public virtual void CheckRectLimit()
    {
        if (!GameControlModel.enemyRectLimits.IsContainsPos(transform.position))
        {
            Destroy(gameObject);
        }
    }

    public virtual void Update()
    {
        CheckRectLimit();
        Move();
    }
}
