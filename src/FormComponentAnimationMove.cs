/*
 * Eases an object from its starting local position toward an offset target after a delay, and
 * snaps it back to the start when disabled.
 */
using UnityEngine;

public class FormComponentAnimationMove : MonoBehaviour
{
    public float smooth = 5f;
    public float waitTime;
    public bool playAutomatically=true;
    public Vector3 startPos;
    public Vector3 targetPos;
    public Vector3 targetShiftAddPos;
    private float moveTime;
    bool isMoveAvaiable;
    public void Awake()
    {
        // Any value set for startPos in the inspector is overwritten here.
        startPos = transform.localPosition;
    }

    void OnEnable()
    {
        moveTime = Time.time + waitTime;
        if (playAutomatically)
            MoveTargetPos();
    }

    void OnDisable()
    {
        transform.localPosition = startPos;
    }

    void Update()
    {
        // Each frame moves deltaTime * smooth of the remaining distance, about 8% at 60 fps with
        // smooth 5, and the move stops once it is within 0.1 units.
        if (isMoveAvaiable && moveTime < Time.time)
        {
            if (Vector3.Distance(targetPos, transform.localPosition) <= 0.1f)
                isMoveAvaiable = false;
            transform.localPosition = Vector3.Lerp(transform.localPosition, targetPos, Time.deltaTime * smooth);
        }
    }

    public void MoveStartPos()
    {
        targetPos = startPos;
        isMoveAvaiable = true;
    }

    public void MoveTargetPos()
    {
        targetPos = startPos + targetShiftAddPos;
        isMoveAvaiable = true;
    }
}
