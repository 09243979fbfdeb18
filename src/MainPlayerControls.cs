/*
 * Runs the player's ship. Awake publishes the static instance, takes health from
 * gameDifficultyHealths by difficulty and applies the saved ship type, and Update fires on the
 * attackable timer while isFire holds. InputControl drives Move and Rotate each frame.
 * DamageMySelf spends shield or health and, when health reaches zero, ends the level through
 * GameManager.FinishGame. _Vector4 holds the movement rectangle.
 */
using UnityEngine;
using System.Collections;

public class MainPlayerControls : UnitAttackable
{
    public enum MAINPLAYER_TYPE
    {
        Red,
        Blue,
        None = -1
    }

    public static MainPlayerControls instance;
    /// <summary>
    /// The constructor takes pX, nX, pY, nY in that order, so x runs from -210 to 30 and y from
    /// -130 to 130.
    /// </summary>
    public _Vector4 PlayerRectLimit = new _Vector4(30, -210, 130, -130);
    MoveRotationAnimaterControl playerMoveRotationAnimaterControl;
    /// <summary>
    /// Last non-idle vertical input, used to spot a fast flick for a somersault.
    /// </summary>
    float previosJoystickYPos;
    public float[] gameDifficultyHealths;
    [System.NonSerialized]
    public float startHealth;
    /// <summary>
    /// Sum of damage taken by health, not by the shield; GameManager.GetRankPoint gives a point
    /// when it stays under 200.
    /// </summary>
    [System.NonSerialized]
    public float totalLoseHealth;
    [System.NonSerialized]
    public bool isReadyDamageMyself = true;
    [System.NonSerialized]
    public BulletManager.PlayerBulletType activeBulletType;
    float shieldHealth;
    public float shieldStartHp;
    public Transform shieldGO;
    public Texture2D[] gameTypeTextures;
    [System.NonSerialized]
    public bool isFire = true;

    void Awake()
    {
        instance = this;
        // The difficulty's int value indexes the array, so it needs an entry for each difficulty;
        // startHealth is copied afterwards for the healing cap and the health bar.
        health = gameDifficultyHealths[(int)GameUserModel.gameDifficulty];
        SetMainPlayerType();
        ChangeActiveFireModel(activeBulletType);
        playerMoveRotationAnimaterControl = this.GetComponent<MoveRotationAnimaterControl>();
        startHealth = health;
    }

    public void Start()
    {
        ProcessShieldStatus();
    }

    public override void Update()
    {
        Attack();
    }

    public override void Attack()
    {
        // SetTimeInterval runs before firing so the next shot waits a full interval; GameManager
        // clears isFire when a level is won.
        if (attackable.attackTime < Time.time && isFire)
        {
            attackable.SetTimeInterval();
            BulletManager.instance.PlayerFire(this.transform.position + attackable.bulletGeneratePosOffset, activeBulletType);
        }
    }

    /// <summary>
    /// While the shield is on all damage goes to it and health is untouched. Once health is 0
    /// further hits do nothing but still return true. While isReadyDamageMyself is false (the
    /// tutorial, the hit flash) hits do nothing.
    /// </summary>
    public override bool DamageMySelf(float damage, bool callExplode = true)
    {
        if (GameManager.instance.isGameFinish || !isReadyDamageMyself)
        {
            return false;
        }
        if (GameUserModel.shieldStatus)
        {
            DecreaseShieldHealth(damage);
        }
        else if (health > 0)
        {
            totalLoseHealth += damage;
            health -= damage;
            // Reaching zero ends the game as failed and then explodes the ship; any other hit to
            // health starts a short invulnerable flash, which shield hits do not.
            if (health <= 0)
            {
                GameManager.instance.FinishGame(false);
                Explode(true);
            }
            else
            {
                StartCoroutine(StartCantDamageProcess());
            }

            GUIManager.instance.SetMainPlayerHealthBar(health, startHealth);
        }
        return true;
    }

    /// <summary>
    /// Move keeps the ship inside PlayerRectLimit itself, so this override does nothing.
    /// </summary>
    public override void CheckRectLimit()
    {

    }

    void SetMainPlayerType()
    {
        GameUserModel.mainPlayerType = (MAINPLAYER_TYPE)DatabaseManager.GetMainPlayerType();
        this.transform.renderer.material.mainTexture = gameTypeTextures[(int)GameUserModel.mainPlayerType];
        Vector3 tempPos = transform.FindChild("Tail").localPosition;
        // Red (value 0) gets the tail at x -0.37 and any other type -0.5; the saved value also
        // picks the texture by index.
        transform.FindChild("Tail").localPosition = new Vector3((int)GameUserModel.mainPlayerType == 0 ? -0.37f : -0.5f, tempPos.y, tempPos.z);
    }

    public void ProcessShieldStatus()
    {
        // The shield object is shown only while the shield is on; turning it on restores
        // shieldStartHp and a white colour.
        shieldGO.gameObject.SetActive(GameUserModel.shieldStatus);
        if (GameUserModel.shieldStatus)
        {
            shieldHealth = shieldStartHp;
            shieldGO.renderer.material.color = new Color(1, 1, 1, 1);
        }
    }

    public void Rotate(Vector3 moveWay)
    {
        // Inputs of length 0.2 or less count as idle and level the ship. A somersault is armed
        // when y moves at least 0.5 toward a side beyond 0.2 in one frame: going from 0.1 to 0.9
        // arms it and, since 0.9 is above 0.8, picks LeftSomersault. Positive y leans Left and
        // negative y leans Right; at exactly 0.8 with the somersault armed, the ship returns to
        // Normal.
        if (Vector2.Distance(moveWay, Vector2.zero) > 0.2f)
        {
            if (moveWay.y < -0.2f && moveWay.y - previosJoystickYPos <= -0.5f || moveWay.y > 0.2f && moveWay.y - previosJoystickYPos >= 0.5f)
            {
                playerMoveRotationAnimaterControl.isSomersaultReady = true;
            }

            if (moveWay.y < 0.8f && moveWay.y > 0.2f)
            {
                playerMoveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.Left);
            }
            else if (moveWay.y > -0.8f && moveWay.y < -0.2f)
            {
                playerMoveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.Right);
            }
            else if (moveWay.y > 0.8f && playerMoveRotationAnimaterControl.isSomersaultReady)
            {
                playerMoveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.LeftSomersault);
            }
            else if (moveWay.y < -0.8f && playerMoveRotationAnimaterControl.isSomersaultReady)
            {
                playerMoveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.RightSomersault);
            }
            else if (moveWay.y > 0.2f && !playerMoveRotationAnimaterControl.isSomersaultReady)
            {
                playerMoveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.Left);
            }
            else if (!playerMoveRotationAnimaterControl.isSomersaultReady && moveWay.y < -0.2f)
            {
                playerMoveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.Right);
            }
            else
            {
                SetRotationNormal();
            }

            previosJoystickYPos = moveWay.y;
        }
        else
        {
            if (playerMoveRotationAnimaterControl.currentRotation != MoveRotationAnimaterControl.ROTATION_STATUS.Normal)
            {
                SetRotationNormal();
            }
        }
    }

    public void SetRotationNormal()
    {
        playerMoveRotationAnimaterControl.ChangeCurrentMoveRotation(MoveRotationAnimaterControl.ROTATION_STATUS.Normal);
        // Re-arming here means the first full tilt after the ship levels goes straight into a
        // somersault.
        playerMoveRotationAnimaterControl.isSomersaultReady = true;
    }

    public void Move(Vector3 moveWay)
    {
        // Each axis is zeroed if this frame's step would cross its limit, so the ship stops short
        // of the edge while still moving along the other axis. With speed 100 and deltaTime 0.02 a
        // step is 2 units, so a ship at x 29 moving right stays at 29.
        Vector3 nextWay = transform.position + new Vector3(moveWay.x * speed * Time.deltaTime, moveWay.y * speed * Time.deltaTime, 0);

        if (moveWay.x > 0 && PlayerRectLimit.pX < nextWay.x)
        {
            moveWay.x = 0;
        }

        if (moveWay.x < 0 && PlayerRectLimit.nX > nextWay.x)
        {
            moveWay.x = 0;
        }

        if (moveWay.y > 0 && PlayerRectLimit.pY < nextWay.y)
        {
            moveWay.y = 0;
        }

        if (moveWay.y < 0 && PlayerRectLimit.nY > nextWay.y)
        {
            moveWay.y = 0;
        }

        transform.position += moveWay * Time.deltaTime * speed;
    }

    public IEnumerator StartCantDamageProcess()
    {
        // No damage is taken for the length of the damage animation.
        isReadyDamageMyself = false;
        transform.animation.Play("animMainPlayerDamaged");
        yield return new WaitForSeconds(transform.animation["animMainPlayerDamaged"].length);
        isReadyDamageMyself = true;
    }

    void DecreaseShieldHealth(float damage)
    {
        // Remaining shield sets the colour: above 100 green, above 50 blue, above 0 red, so 150
        // hit by 60 leaves 90 and shows blue. At 0 or below, the shield turns off through
        // BonusManager and is hidden, and damage beyond the shield never reaches health.
        shieldHealth -= damage;
        Material shieldMaterial = shieldGO.renderer.material;

        if (shieldHealth > 100)
        {
            shieldMaterial.color = new Color(0, 1, 0, 1);
        }
        else if (shieldHealth > 50)
        {
            shieldMaterial.color = new Color(0, 0, 1, 1);
        }
        else if (shieldHealth > 0)
        {
            shieldMaterial.color = new Color(1, 0, 0, 1);
        }
        else
        {
            BonusManager.instance.SetShieldStatus(false);
            ProcessShieldStatus();
        }
    }

    public void IncreaseHealth(float increaseAmount)
    {
        // Healing is capped at startHealth before the bar is refreshed.
        health += increaseAmount;
        if (health > startHealth)
        {
            health = startHealth;
        }
        GUIManager.instance.SetMainPlayerHealthBar(health, startHealth);
    }

    public void ChangeActiveFireModel(BulletManager.PlayerBulletType bType)
    {
        activeBulletType = bType;
    }
}

[System.Serializable]
public class _Vector4
{
    /// <summary>
    /// The n fields are lower limits and the p fields upper ones; the checks below are strict, so a
    /// point exactly on a limit counts as outside.
    /// </summary>
    public float nX, nY, pX, pY;

    public _Vector4(float _positiveX, float _negativeX, float _positiveY, float _negativeY)
    {
        pX = _positiveX;
        nX = _negativeX;
        pY = _positiveY;
        nY = _negativeY;
    }

    public bool IsContainsXPos(float positionX)
    {
        return positionX > nX && positionX < pX;
    }

    public bool IsContainsYPos(float positiony)
    {
        return positiony > nY && positiony < pY;
    }

    public bool IsContainsPos(Vector3 position)
    {
        return position.x > nX && position.x < pX && position.y > nY && position.y < pY;
    }
}
