/*
 * A damageable game object: DamageMySelf lowers health, briefly flashes the renderer red, and
 * calls Explode once health reaches zero. Explode may spawn an explosion effect and then destroys
 * the object. In the split case it also spawns a holder whose child pieces take on this object's
 * texture, scale and rotation.
 */
using UnityEngine;
using System.Collections;

public class General : BaseOfGeneral
{
    public float health;
    public GameManager.EXPLOSIONS explodeObject;
    /// <summary>
    /// A zero vector means the spawned explosion keeps the prefab's own scale.
    /// </summary>
    public Vector2 explosionScale;

    public override void Move()
    {
    }

    public virtual void Explode(bool showExplosion)
    {
        // The object is destroyed below whether or not an effect is shown.
        if(showExplosion)
        {
            if (explodeObject != GameManager.EXPLOSIONS.SplitExplodeObject)
            {
                GameObject explode = (GameObject)Instantiate(GameManager.instance.explosions[(int)explodeObject],
                    new Vector3(transform.position.x, transform.position.y, 19.5f), Quaternion.Euler(0, 180, 0));

                if (explosionScale != Vector2.zero)
                    explode.transform.localScale = explosionScale;
            }
            else
            {
                GameObject explode = (GameObject)Instantiate(GameManager.instance.explosions[0],
                    new Vector3(transform.position.x, transform.position.y, 19.5f), Quaternion.Euler(0, 180, 0));

                if(explosionScale != Vector2.zero)
                    explode.transform.localScale = explosionScale;

                // The holder is spawned at the object's own depth, while the explosion sits at z
                // 19.5.
                GameObject holder = (GameObject)Instantiate(GameManager.instance.explodeObject,
                    new Vector3(transform.position.x, transform.position.y, transform.position.z), Quaternion.Euler(0, 0, 180));

                for (int i = 0; i < holder.transform.childCount; ++i)
                {
                    holder.transform.GetChild(i).renderer.material.mainTexture = transform.renderer.material.mainTexture;
                    holder.transform.localScale = transform.localScale;
                    holder.transform.eulerAngles = transform.eulerAngles;
                }
            }
        }

        Destroy(gameObject);
    }

    IEnumerator StartDamagedColorChanger()
    {
        if(transform.renderer != null)
        {
            transform.renderer.material.color = Color.red; 
            yield return new WaitForSeconds(0.05f);

            // The object may have been destroyed during the wait, which Unity's overloaded null
            // check detects.
            if(transform != null)
                transform.renderer.material.color = Color.white;
        }
    }

    public virtual bool DamageMySelf(float damage, bool callExplode = true)
    {
        bool dead = false;

        // Damage is not clamped, so with health 3 and damage 5 health ends at -2 and the object
        // counts as dead.
        health -= damage;
        if(health <= 0)
        {
            if(callExplode)
                Explode(true);

            dead = true;
        }

        // Unity does not start coroutines on inactive objects, so the flash is skipped there.
        if (gameObject.activeInHierarchy)
            StartCoroutine(StartDamagedColorChanger());

        return dead;
    }
}
