/*
 * Shows a looping hand hint when enabled and hides it at the first left mouse press, which is
 * checked once per frame.
 */
using UnityEngine;
using System.Collections;

public class DropDownMenuControls : MonoBehaviour
{
    public Transform hintHand;
    public EVREBEXAnimationManager handAnim;

    void OnEnable()
    {
        hintHand.gameObject.SetActive(true);
        handAnim.PlayAnimation("animDropDownHand", WrapMode.Loop);
        StartCoroutine(ClickCoroutine());
    }

    IEnumerator ClickCoroutine()
    {
        while (!Input.GetMouseButtonDown(0))
            yield return 0;
       hintHand.gameObject.SetActive(false);
    }
}
