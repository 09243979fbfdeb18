/*
 * Spawns player and enemy projectiles from prefab arrays, choosing an array slot by bullet type
 * and, for player shots, the ship colour in GameUserModel. Most shots are parented under this
 * manager. Lasers, multi-lasers and side rockets are parented to the player ship instead, so they
 * follow it. Compound types, such as the Quad combinations, Fire360, SmallFire360 and
 * MiniGuideRocket, are built by calling PlayerFire or AIFire recursively with simpler types, then
 * adjusting the returned bullet. Callers reach this class through the static instance, which Awake
 * assigns.
 */
using UnityEngine;

public class BulletManager : MonoBehaviour
{
    public enum EnemyBulletType
    {
        None = 0,
        NormalSmall,
        NormalLong,
        Mine,
        Rocket,
        GuideRocket,
        Boss1Satelite,
        Bomber,
        Fire360,
        Cannon,
        ComingOutRocket,
        Curve,
        AirExplosionSplit,
        AirExplosionParent,
        NormalSplitParent,
        NormalSplitChild,
        MiniGuideRocket,
        NormalSmallGreen,
        SmallFire360,
        MiniMine
    }

    public enum PlayerBulletType
    {
        Normal = 0,
        Rocket,
        SideRocket,
        Laser,
        Quad,
        Satelite,
        Simple,
        MultiLaser,
        QuadAndSimple,
        QuadAndNormal,
        GuideRocket
    }

    /// <summary>
    /// Assigned in Awake. If several managers wake, the last one to run wins.
    /// </summary>
    public static BulletManager instance;

    /// <summary>
    /// Slots are read by fixed numbers in the cases below, so the inspector order must match. For
    /// example, enemyBullets[2] is the Rocket prefab, and index 14 means at least 15 entries.
    /// </summary>
    public GameObject[] enemyBullets;
    /// <summary>
    /// Indices up to 13 are used, so at least 14 entries are needed. Red and Blue variants of one
    /// shot live in different slots.
    /// </summary>
    public GameObject[] playerBullets;
    /// <summary>
    /// Indexed by the integer value of mainPlayerType, so its order must follow MAINPLAYER_TYPE.
    /// </summary>
    public Texture2D[] mainPlayerSateliteTextures;

    public void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Returns the last GameObject created for bType. Most forward shots spawn 10 units ahead of
    /// position on x. For combined types, the result is the final bullet made by the inner calls.
    /// </summary>
    public GameObject PlayerFire(Vector3 position, PlayerBulletType bType)
    {
        GameObject go = null;

        switch (bType)
        {
            case PlayerBulletType.Simple:
                #region Simple
                // Only Red and Blue are matched, and each picks its own prefab slot for the same
                // shot.
                switch (GameUserModel.mainPlayerType)
                {
                    case MainPlayerControls.MAINPLAYER_TYPE.Red:
                        go = (GameObject)Instantiate(playerBullets[6], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                        break;
                    case MainPlayerControls.MAINPLAYER_TYPE.Blue:
                        go = (GameObject)Instantiate(playerBullets[12], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                        break;
                }
                #endregion
                go.transform.parent = transform;
                break;

            case PlayerBulletType.Normal:
                #region Normal
                switch (GameUserModel.mainPlayerType)
                {
                    case MainPlayerControls.MAINPLAYER_TYPE.Red:
                        go = (GameObject)Instantiate(playerBullets[0], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                        break;
                    case MainPlayerControls.MAINPLAYER_TYPE.Blue:
                        go = (GameObject)Instantiate(playerBullets[8], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                        break;
                }
                #endregion
                go.transform.parent = transform;
                break;

            case PlayerBulletType.Quad:
                #region Quad
                switch (GameUserModel.mainPlayerType)
                {
                    case MainPlayerControls.MAINPLAYER_TYPE.Red:
                        go = (GameObject)Instantiate(playerBullets[4], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                        break;
                    case MainPlayerControls.MAINPLAYER_TYPE.Blue:
                        go = (GameObject)Instantiate(playerBullets[11], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                        break;
                }
                #endregion
                go.transform.parent = transform;
                break;

            case PlayerBulletType.QuadAndSimple:
                #region Quad and Simple (Aynı anda hem Quad hem de Simple)
                switch (GameUserModel.mainPlayerType)
                {
                    // Red composes this from one Quad shot plus two Simple shots. temp flips sign
                    // before each Simple shot, giving y directions of -0.1 and then +0.1, a slight
                    // fan.
                    case MainPlayerControls.MAINPLAYER_TYPE.Red:
                        PlayerFire(position, PlayerBulletType.Quad);
                        float temp = 0.1f;
                        for (int i = 0; i < 2; i++)
                        {
                            temp *= -1;
                            go = PlayerFire(position, PlayerBulletType.Simple);
                            go.GetComponent<Bullet>().direction.y = temp;
                        }
                        break;
                    // Blue uses a single combined prefab rather than composing it.
                    case MainPlayerControls.MAINPLAYER_TYPE.Blue:
                        {
                            go = (GameObject)Instantiate(playerBullets[10], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                            go.transform.parent = transform;
                        }
                        break;
                }
                #endregion
                break;

            case PlayerBulletType.QuadAndNormal:
                #region Quad and Normal (Aynı anda hem Quad hem de Normal)
                switch (GameUserModel.mainPlayerType)
                {
                    case MainPlayerControls.MAINPLAYER_TYPE.Red:
                        {
                            PlayerFire(position, PlayerBulletType.Quad);
                            // Same fan as QuadAndSimple: the first Normal shot gets y -0.1 and the
                            // second gets +0.1.
                            float temp = 0.1f;
                            for (int i = 0; i < 2; i++)
                            {
                                temp *= -1;
                                go = PlayerFire(position, PlayerBulletType.Normal);
                                go.GetComponent<Bullet>().direction.y = temp;
                                // Both side shots are set to speed 450, whatever speed the prefab
                                // has.
                                go.GetComponent<Bullet>().speed = 450;
                            }
                        }
                        break;

                    case MainPlayerControls.MAINPLAYER_TYPE.Blue:
                        go = (GameObject)Instantiate(playerBullets[9], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                        go.transform.parent = transform;
                        break;
                }
                #endregion
                break;

            // Spawns at position with no offset and is parented to the ship so the beam moves with
            // it. Firing also clears the multi-laser ready flag in BonusManager and plays the
            // colour's sound.
            case PlayerBulletType.MultiLaser:
                #region MultiLaser
                switch (GameUserModel.mainPlayerType)
                {
                    case MainPlayerControls.MAINPLAYER_TYPE.Red:
                        go = (GameObject)Instantiate(playerBullets[7], position, Quaternion.Euler(0, 0, 0));
                        go.transform.parent = MainPlayerControls.instance.transform;
                        BonusManager.instance.SetMultiLaserReadyStatus(false);
                        AudioControls.instance.PlayOneShootAudio("RedMultiLaser", 1.0f);
                        break;
                    case MainPlayerControls.MAINPLAYER_TYPE.Blue:
                        {
                            go = (GameObject)Instantiate(playerBullets[13], position, Quaternion.Euler(0, 0, 0));
                            go.transform.parent = MainPlayerControls.instance.transform;
                            BonusManager.instance.SetMultiLaserReadyStatus(false);
                            AudioControls.instance.PlayOneShootAudio("BlueMultiLaser", 1.0f);
                        }
                        break;
                }
                #endregion
                break;

            case PlayerBulletType.Rocket:
                #region Rocket
                // Uses the same prefab slot, 2, as SideRocket but spawns a single rocket under
                // this manager.
                go = (GameObject)Instantiate(playerBullets[2], position + new Vector3(10, 0, 0), Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case PlayerBulletType.SideRocket:
                #region SideRocket
                // Two rockets spawn at depth 20, 10 units below and then 10 above position, and
                // are parented to the ship.
                Transform mainPlayerTR = MainPlayerControls.instance.transform;
                float tempPosOffsetY = 1.0f;
                for (int i = 0; i < 2; i++)
                {
                    tempPosOffsetY *= -1.0f;
                    go = (GameObject)Instantiate(playerBullets[2], new Vector3(position.x, (position.y + 10.0f * tempPosOffsetY), 20), Quaternion.Euler(0, 0, 0));
                    go.transform.parent = mainPlayerTR;
                }
                // PlayerSideRocketControls.SetMoveOptions sets this flag back to false.
                BonusManager.instance.isRocketCreated = true;
                #endregion
                break;

            case PlayerBulletType.Laser:
                #region Laser
                // Spawns at position with no offset and is parented to the ship, so it travels
                // with it.
                go = (GameObject)Instantiate(playerBullets[3], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = MainPlayerControls.instance.transform;
                AudioControls.instance.PlayOneShootAudio("Laser", 1.0f);
                #endregion
                break;

            case PlayerBulletType.Satelite:
                #region Satelite
                // Rotated -90 degrees on z.
                go = (GameObject)Instantiate(playerBullets[5], position, Quaternion.Euler(0, 0, -90));
                go.transform.parent = transform;
                // The satellite texture is chosen by ship colour.
                go.renderer.material.mainTexture = mainPlayerSateliteTextures[(int)GameUserModel.mainPlayerType];
                // Registers the satellite with BonusManager by passing a count change of 1 and its
                // controls component.
                BonusManager.instance.IncOrDecCurrentOnSateliteCount(1, go.GetComponent<MainPlayerSateliteControls>());
                #endregion
                break;

            case PlayerBulletType.GuideRocket:
                #region GuideRocket
                go = (GameObject)Instantiate(playerBullets[1], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;
        }

        return go;
    }

    /// <summary>
    /// Returns the last GameObject created for eBType. None and Boss1Satelite have no case and
    /// return null. MiniMine also returns null because it spawns an enemy instead of a bullet.
    /// </summary>
    public GameObject AIFire(Vector3 position, EnemyBulletType eBType)
    {
        // Forces z to 20 so every enemy shot shares one depth.
        position = new Vector3(position.x, position.y, 20);
        GameObject go = null;

        switch (eBType)
        {
            case EnemyBulletType.NormalSmall:
                #region NormalSmall
                go = (GameObject)Instantiate(enemyBullets[0], position, Quaternion.identity);
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.Mine:
                #region Mine
                go = (GameObject)Instantiate(enemyBullets[1], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.Rocket:
                #region Rocket
                // Two rockets, first at y -10 and then at y +10 from position, rotated 180 degrees
                // on z.
                float tempPosOffsetY = 1.0f;
                for (int i = 0; i < 2; i++)
                {
                    tempPosOffsetY *= -1.0f;
                    go = (GameObject)Instantiate(enemyBullets[2], position + new Vector3(0, 10.0f * tempPosOffsetY, 0), Quaternion.Euler(0, 0, 180));
                    go.transform.parent = transform;
                }
                #endregion
                break;

            case EnemyBulletType.Fire360:
                #region Fire360
                {
                    float sayi = 13;
                    // Float division gives about 27.69 degrees per shot. For example, i = 3 aims
                    // at about 83.1 degrees.
                    float angleStep = 360 / sayi;
                    for (int i = 0; i < sayi; i++)
                    {
                        // The recursive call already forces z to 20 and parents the bullet. The
                        // loop then overrides its direction.
                        go = AIFire(position, EnemyBulletType.NormalSmall);
                        // Degrees are converted to radians because GetRotationPoint takes radians.
                        Vector2 dir = GetRotationPoint(new Vector2(1, 0), i * angleStep * Mathf.Deg2Rad);
                        go.transform.parent = transform;
                        go.GetComponent<Bullet>().direction = new Vector3(dir.x, dir.y, 0);
                        // Sets the material's _HueShift property to 1 on every ring bullet.
                        go.renderer.material.SetFloat("_HueShift", 1.0f);
                    }
                }
                #endregion
                break;

            case EnemyBulletType.GuideRocket:
                #region GuideRocket
                go = (GameObject)Instantiate(enemyBullets[3], position, Quaternion.Euler(0, 0, 180));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.Bomber:
                #region Bomber
                go = (GameObject)Instantiate(enemyBullets[5], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.NormalLong:
                #region NormalLong
                go = (GameObject)Instantiate(enemyBullets[6], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.Cannon:
                #region Cannon
                go = (GameObject)Instantiate(enemyBullets[7], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.ComingOutRocket:
                #region ComingOutRocket
                go = (GameObject)Instantiate(enemyBullets[8], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.Curve:
                #region Curve
                go = (GameObject)Instantiate(enemyBullets[9], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.AirExplosionSplit:
                #region AirExplosionSplit
                go = (GameObject)Instantiate(enemyBullets[10], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.AirExplosionParent:
                #region AirExplosionParent
                go = (GameObject)Instantiate(enemyBullets[11], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.NormalSplitChild:
                #region NormalSplitChild
                go = (GameObject)Instantiate(enemyBullets[12], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.NormalSplitParent:
                #region NormalSplitParent
                go = (GameObject)Instantiate(enemyBullets[13], position, Quaternion.Euler(0, 0, 0));
                go.transform.parent = transform;
                #endregion
                break;

            case EnemyBulletType.MiniGuideRocket:
                #region MiniGuideRocket
                {
                    // Produces exactly a GuideRocket shot, with the same prefab and rotation,
                    // through a recursive call.
                    go = AIFire(position, EnemyBulletType.GuideRocket);
                }
                #endregion
                break;

            case EnemyBulletType.NormalSmallGreen:
                #region NormalSmallGreen
                {
                    position = new Vector3(position.x, position.y, 20);
                    go = (GameObject)Instantiate(enemyBullets[14], position, Quaternion.identity);
                    go.transform.parent = transform;
                }
                #endregion
                break;

            case EnemyBulletType.SmallFire360:
                #region SmallFire360
                {
                    int rocketCount = 6;
                    // Integer 360 / 6 gives 60, so the shots aim at 0, 60, 120, 180, 240 and 300
                    // degrees.
                    int rotationAmount = 360 / rocketCount;
                    for (int i = 0; i < rocketCount; i++)
                    {
                        go = AIFire(position, EnemyBulletType.NormalSmall);
                        // Mathematics.DegreeToVector2 takes the angle in degrees, unlike
                        // GetRotationPoint.
                        Vector2 dir = Mathematics.DegreeToVector2(i * rotationAmount, 1.0f, Vector2.zero);
                        go.transform.parent = transform;
                        go.renderer.material.SetFloat("_HueShift", 1.0f);
                        go.GetComponent<Bullet>().direction = new Vector3(dir.x, dir.y, 0);
                    }
                }
                #endregion
                break;

            case EnemyBulletType.MiniMine:
                #region MiniMine
                {
                    // Asks EnemyGenerator to create a MiniMine enemy at the adjusted position, so
                    // go stays null.
                    EnemyGenerator.instance.CreateEnemy(position, EnemyGenerator.EnemyType.MiniMine, true);
                }
                #endregion
                break;
        }

        return go;
    }

    /// <summary>
    /// Rotates rotationPoint counter-clockwise about the origin by angle in radians, using the 2D
    /// rotation formula. For example, (1,0) rotated by π/2 gives (0,1). The Vector3 converts to
    /// Vector2 on return, dropping z.
    /// </summary>
    public Vector2 GetRotationPoint(Vector2 rotationPoint, float angle)
    {
        Vector3 tempPos;

        tempPos.x = rotationPoint.x * Mathf.Cos(angle) - rotationPoint.y * Mathf.Sin(angle);
        tempPos.y = rotationPoint.y * Mathf.Cos(angle) + rotationPoint.x * Mathf.Sin(angle);
        tempPos.z = 0;

        return tempPos;
    }
}
