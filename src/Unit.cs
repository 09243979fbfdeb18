/*
 * Adds a collision damage value and calls Attack right after the base update on every Update.
 */
using UnityEngine;

public class Unit : General, IAttack
{
    public float collisionDamage;
    
    public override void Update()
    {
        base.Update(); Attack();
    }

    public virtual void Attack()
    {

    }
}
