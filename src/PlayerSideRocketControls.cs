/*
 * A side rocket stays attached to the ship and fires Normal shots every attackInterval until
 * maxWaitTime passes. It then detaches, enables its collider, clears BonusManager.isRocketCreated
 * and flies along direction, ramping up to speed.
 */
using UnityEngine;
using System.Collections;

public class PlayerSideRocketControls : Bullet
{
    [System.NonSerialized]
    public bool isMoving;
    public float maxWaitTime;
    public float attackInterval = 0.5f;
    private Transform rocketTail;
    private float startSpeed;

    private void Start()
    {
        rocketTail = transform.FindChild("RocketTailPivot").transform;
        // Turns the wait duration into an absolute time since level load.
        maxWaitTime += Time.timeSinceLevelLoad;
        StartCoroutine(Attack(attackInterval));
    }

    public override void Move()
    {
        if (!isMoving && Time.timeSinceLevelLoad > maxWaitTime)
        {
            SetMoveOptions();
        }

        if (isMoving)
        {
            // startSpeed begins at 0 and rises by 5 per frame until it reaches speed.
            if (startSpeed < speed)
            {
                startSpeed += 5;
            }
            else
            {
                startSpeed = speed;
            }
            transform.position += startSpeed * direction * Time.deltaTime;
        }
    }

    private IEnumerator Attack(float attackInterval)
    {
        while (!isMoving)
        {
            yield return new WaitForSeconds(attackInterval);
            // Checked again after the wait, so no shot fires once the rocket has launched.
            if (!isMoving)
                BulletManager.instance.PlayerFire(transform.position, BulletManager.PlayerBulletType.Normal);
        }
    }

    public void SetMoveOptions()
    {
        // Unparents the rocket so it stops following the ship.
        transform.parent = null;
        isMoving = true;
        BonusManager.instance.isRocketCreated = false;
        transform.collider.enabled = true;
        rocketTail.animation.Play("animRocketTail");
        AudioControls.instance.PlayOneShootAudio("Rocket", 1.0f);
    }
}
