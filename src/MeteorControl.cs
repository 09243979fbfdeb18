using UnityEngine;

/// <summary>
/// Meteor that drifts from right to left across the play area while it spins.
/// </summary>
public class MeteorControl : Enemy
{
    float rotateSpeed;

    /// <summary>
    /// Aims from the spawn point (x 290) at a random height on the far left, so the meteor always
    /// crosses the play area; the prefab scale is varied by up to 30%.
    /// </summary>
    public void SetRandomProperties()
    {
        speed = Random.Range(40f, 80f);
        direction = (new Vector3(-290, Random.Range(-100f, 100f), 20) - transform.position).normalized;
        rotateSpeed = Random.Range(-90f, 90f);
        transform.localScale = transform.localScale * Random.Range(0.7f, 1.3f);
    }

    public override void Move()
    {
        transform.position += direction * speed * Time.deltaTime;
        transform.eulerAngles += new Vector3(0, 0, rotateSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Shows the hit as a small explosion where the shot struck, then takes the damage as an Enemy.
    /// </summary>
    public bool DamageMySelf(float damage, Vector3 contactPoint)
    {
        Instantiate(GameManager.instance.explosions[0], new Vector3(contactPoint.x, contactPoint.y, 19.5f), Quaternion.Euler(0, 180, 0));
        return DamageMySelf(damage, true);
    }
}
