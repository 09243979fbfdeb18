/*
 * An empty Bullet subclass that adds no members of its own.
 */
using UnityEngine;

public class BaseBullet : Bullet {
	
}
