/*
 * Overrides Unit's Update with an empty body, so this unit runs no per-frame logic.
 */
using UnityEngine;

public class BaseUnit : Unit {
	public override void Update(){
	}
}
