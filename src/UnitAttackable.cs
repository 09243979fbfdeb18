/*
 * Adds a new Attackable instance to every Unit of this type.
 */
using UnityEngine;

public class UnitAttackable : Unit
{
    public Attackable attackable = new Attackable();
}
