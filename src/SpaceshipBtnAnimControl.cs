/*
 * Grows or shrinks a transform's scale from where it stood toward the target given to
 * SetTargetScale. Each frame adds 0.15 to the Lerp factor, so it arrives within seven frames; it
 * stops once within 0.1, and a zero target disables it.
 */
using UnityEngine;

public class SpaceshipBtnAnimControl : MonoBehaviour {

    float smooter; 
    public Vector3 targetScale;
    public Vector3 animStartScale;

    void Update()
    {
        if(Vector3.Distance(targetScale,transform.localScale) > .1f && targetScale != Vector3.zero)
        {
            smooter += .15f;
            transform.localScale = Vector3.Lerp(animStartScale, targetScale, smooter);
        }
    }

    public void SetTargetScale(Vector3 targetScale)
    {
        smooter = 0;
        animStartScale = transform.localScale;
        this.targetScale = targetScale;
    }
}
