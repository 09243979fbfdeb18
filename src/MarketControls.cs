/*
 * Drives one market slot: it shows the price and the player's current stock or level for its
 * bonus, and lets the player buy it. Start fills the price and count displays once. BuyBonus
 * checks special points against price, raises the matching GameUserModel field and deducts points
 * through GameManager. It then redraws the counters and asks the owning MarketMenuControls to
 * refresh the total. Stackable bonuses show an "x" count text, while Speed, WeaponUpgrade and
 * Shield fill a segmented bar of child renderers.
 */
using UnityEngine;
using System;

public class MarketControls : MonoBehaviour
{
    /// <summary>
    /// Selects which GameUserModel field this slot displays and changes, in both SetCounters and
    /// BuyBonus.
    /// </summary>
    public BonusManager.BONUS bonus;
    /// <summary>
    /// Cost in special points; BuyBonus needs specialPoints to be at least this value.
    /// </summary>
    public int price;
    /// <summary>
    /// Owning menu, called after a purchase so its total points text matches the new balance.
    /// </summary>
    public MarketMenuControls marketMenuControls;

    public void Start( )
    {
        SetPriceText();
        SetCounters();
    }

    public void SetPriceText()
    {
        transform.FindChild("PriceText").GetComponent<GUITextController>().SetText(price.ToString());
    }

    void SetCounters()
    {
        // Speed, WeaponUpgrade and Shield are levels rather than stacks, so they draw a bar with
        // maximums 3, 4 and 1 (Shield's bool maps to 0 or 1); every other bonus shows a count.
        switch (bonus)
        {
            case BonusManager.BONUS.ExplodeAll:
                SetCountText(GameUserModel.explodeAllCount);
                break;
            case BonusManager.BONUS.Laser:
                SetCountText(GameUserModel.laserCount);
                break;
            case BonusManager.BONUS.Rocket:
                SetCountText(GameUserModel.rocketCount);
                break;
            case BonusManager.BONUS.Satelite:
                SetCountText(GameUserModel.sateliteCount);
                break;
            case BonusManager.BONUS.Speed:
                SetBonusBar(GameUserModel.speedStep, 3);
                break;
            case BonusManager.BONUS.WeaponUpgrade:
                SetBonusBar(GameUserModel.weaponUpgradeStep, 4);
                break;
            case BonusManager.BONUS.GuideRocket:
                SetCountText(GameUserModel.guideRocketCount);
                break;
            case BonusManager.BONUS.MultiLaser:
                SetCountText(GameUserModel.multiLaserCount);
                break;
            
            case BonusManager.BONUS.Shield:
                SetBonusBar( GameUserModel.shieldStatus ? 1 : 0 , 1);
                break;
        }
    }

    void SetCountText(int count)
    {
        // Shows the count with an x prefix; for example, 3 is shown as "x3".
        transform.FindChild("CountText").GetComponent<GUITextController>().SetText("x" + count);
    }

    /// <summary>
    /// Gradient variant: each lit segment is coloured between colorA and colorB, with the blend
    /// starting at 0.7 and dropping by 0.03 * maxCount / count per segment. For example, maxCount 4
    /// and count 2 give steps of 0.06, so the blend goes 0.7, 0.64, and so on.
    /// </summary>
    void SetBonusBar(int count, int maxCount, Color colorA, Color colorB)
    {
        var step = 0.7f;
        Transform bonusBar = transform.FindChild("Bar");
        if (bonusBar == null)
            return;
        // Segments per level use integer division. For example, 12 children with maxCount 4 give 3
        // per level, so count 2 lights the first 6.
        int barCountDivideMaxCount = bonusBar.childCount / maxCount; 
        int barCount= barCountDivideMaxCount *count;
        var transformStepDecValue = 0.03f * maxCount / count;
        for (int i = 0; i < bonusBar.childCount; i++)
        {
            if(i< barCount)
            {
                 bonusBar.GetChild(i).renderer.material.color =  Mathematics.GenerateGradienColor(colorA, colorB, step);
                 step -= transformStepDecValue;
            }
            else
            {
                bonusBar.GetChild(i).renderer.material.color = Color.white;
            }
        }   
    }
    void SetBonusBar(int count, int maxCount)
    {
        // Returns without changes if the slot has no child named Bar.
        Transform bonusBar = transform.FindChild("Bar");
        if (bonusBar == null)
            return;
        int barCountDivideMaxCount = bonusBar.childCount / maxCount;
        int barCount = barCountDivideMaxCount * count;
        for (int i = 0; i < bonusBar.childCount; i++)
        {
            // Lit segments are white; the rest are a semi-transparent black.
            if (i < barCount)
                bonusBar.GetChild(i).renderer.material.color = Color.white;
            else
                bonusBar.GetChild(i).renderer.material.color = new Color(0, 0, 0, 0.5882353f);
        }
    }

    /// <summary>
    /// The attribute's error flag makes any call to this method a compile error, so bars go through
    /// SetBonusBar.
    /// </summary>
    [Obsolete("This Fucntion Obsolete.Use SetBonusBar",true)]
    void SetBonusLed(int count)
    {
        Transform bonusLedBars = transform.FindChild("BonusBar");
        int ledCount = bonusLedBars.childCount;

        GameObject ledObj;
        for (int i = 0; i < ledCount; i++)
        {
            ledObj = bonusLedBars.FindChild("BonusLedOff" + i).GetChild(0).gameObject;
            ledObj.SetActive(i < count);
        }
    }
    public void SetActiveStatus(bool status)
    {
        Material bonusIconMaterial = transform.FindChild("BonusIcon").renderer.material;
        // Inactive dims the bonus icon to half alpha and active restores full alpha; the RGB
        // channels are kept.
        bonusIconMaterial.color = (!status) ? new Color(bonusIconMaterial.color.r, bonusIconMaterial.color.g, bonusIconMaterial.color.b, 0.5f) : new Color(bonusIconMaterial.color.r, bonusIconMaterial.color.g, bonusIconMaterial.color.b, 1);

    }

    public void BuyBonus()
    {
        // The price check comes before the switch, and equality passes, so a purchase may spend
        // the balance down to exactly zero.
        if (GameUserModel.specialPoints >= price)
        {
            switch (bonus)
            {
                case BonusManager.BONUS.ExplodeAll:
                    GameUserModel.explodeAllCount++;
                    // Points are removed by passing the negative price.
                    GameManager.IncOrDecSpecialPoint( -price);

                    break;
                case BonusManager.BONUS.Laser:
                    GameUserModel.laserCount++;
                    GameManager.IncOrDecSpecialPoint( - price);
                    break;
                case BonusManager.BONUS.Rocket:
                    GameUserModel.rocketCount++;
                    GameManager.IncOrDecSpecialPoint( - price);
                    break;
                case BonusManager.BONUS.Satelite:
                    GameUserModel.sateliteCount++;
                    GameManager.IncOrDecSpecialPoint( - price);
                    break;
                case BonusManager.BONUS.Speed:
                    // Speed stops at step 3, matching its three-level bar; at the cap nothing
                    // changes and nothing is charged.
                    if (GameUserModel.speedStep + 1 <= 3)
                    {
                        GameUserModel.speedStep++;
                        GameManager.IncOrDecSpecialPoint( - price);
                    }
                    break;
                case BonusManager.BONUS.WeaponUpgrade:
                    // WeaponUpgrade stops at step 4, matching its four-level bar; at the cap
                    // nothing changes and nothing is charged.
                    if (GameUserModel.weaponUpgradeStep + 1 <= 4)
                    {
                        GameUserModel.weaponUpgradeStep++;
                        GameManager.IncOrDecSpecialPoint(- price); 
                    }
                    break;
                case BonusManager.BONUS.GuideRocket:
                    GameUserModel.guideRocketCount++;
                    GameManager.IncOrDecSpecialPoint( - price);
                    break;
                case BonusManager.BONUS.MultiLaser:
                    GameUserModel.multiLaserCount++;
                    GameManager.IncOrDecSpecialPoint( -price);
                    break;
                case BonusManager.BONUS.Shield:
                    // Shield is a single owned flag, so buying it while it is already active
                    // neither changes it nor charges.
                    if (!GameUserModel.shieldStatus)
                    {
                        GameUserModel.shieldStatus = true;   
                        GameManager.IncOrDecSpecialPoint( -price);
                    }
                    break;
            }

            // The redraw runs after the switch so both the slot and the menu total show the
            // updated values.
            SetCounters();
            marketMenuControls.SetTotalDarkMatterText();
            MenuAudioControl.instance.PlayOneShootAudio("BuySuccess");
        }
        else
        {
            MenuAudioControl.instance.PlayOneShootAudio("BuyFailed");
        }
    }

}
