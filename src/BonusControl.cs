/*
 * Moves a collectible bonus and can pull it toward the player ship. In the Normal state it drifts
 * along direction at speed. After GoToMainPlayer is called, it switches to homing while
 * BonusManager.bonusCollecter is on. Touching the ship hands its transform to
 * BonusManager.CollectBonus.
 */
using UnityEngine;

public class BonusControl : BaseOfGeneral
{
    public enum MOVE_STYLE
    {
        Normal = 0,
        Curve,
        GoMainPlayer
    }

    /// <summary>
    /// new MOVE_STYLE() is the zero value, Normal. Curve has no case here, so a base bonus in Curve
    /// does not move.
    /// </summary>
    public MOVE_STYLE currentMoveStatus = new MOVE_STYLE();

    public string takeBonusAudioName = "TakeBonus";
    public BonusManager.BONUS bonus;

    private Transform target;
    public float goMainPlayerSpeed = 90;
    public float startGoMainPlayerSpeed;
    private bool isBonusCollectorActivated;

    public void Start()
    {
        startGoMainPlayerSpeed = goMainPlayerSpeed;
    }

    public override void Move()
    {
        switch (currentMoveStatus)
        {
            case MOVE_STYLE.Normal:
                transform.position += direction * Time.deltaTime * speed;
                // The flag set by GoToMainPlayer lets a bonus start homing later, once the
                // collector switches on.
                if (isBonusCollectorActivated && BonusManager.instance.bonusCollecter)
                {
                    currentMoveStatus = MOVE_STYLE.GoMainPlayer;
                }
                break;

            case MOVE_STYLE.GoMainPlayer:
                // Falls back to drifting if the ship is gone or the collector turns off, restoring
                // the speed Start recorded.
                if (target == null || !BonusManager.instance.bonusCollecter)
                {
                    currentMoveStatus = MOVE_STYLE.Normal;
                    goMainPlayerSpeed = startGoMainPlayerSpeed;
                    break;
                }
                // Speeds up by 5 per frame, so the pull grows faster over time.
                goMainPlayerSpeed += 5;
                transform.position = Vector3.MoveTowards(transform.position, target.position, goMainPlayerSpeed * Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Only the left edge of the bullet limits is checked.
    /// </summary>
    public override void CheckRectLimit()
    {
        if (transform.position.x < GameControlModel.bulletRectLimits.nX)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The ship touching the bonus collects it.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<MainPlayerControls>()) BonusManager.instance.CollectBonus(transform);
    }

    public BonusManager.BONUS GetBonus()
    {
        return bonus;
    }

    /// <summary>
    /// Does nothing while already homing. Otherwise it stores the target and flag even if the
    /// collector is off.
    /// </summary>
    public void GoToMainPlayer()
    {
        if (currentMoveStatus != MOVE_STYLE.GoMainPlayer)
        {
            target = MainPlayerControls.instance.transform;
            isBonusCollectorActivated = true;
            if (BonusManager.instance.bonusCollecter)
            {
                currentMoveStatus = MOVE_STYLE.GoMainPlayer;
            }
        }
    }
}
