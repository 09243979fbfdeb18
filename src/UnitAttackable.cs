using UnityEngine;

public class UnitAttackable : Unit
{
    public Attackable attackable = new Attackable();

    /// <summary>
    /// Replaces the field initializer's Attackable with a fresh one.
    /// </summary>
    public UnitAttackable()
    {
        attackable = new Attackable();
    }
}
