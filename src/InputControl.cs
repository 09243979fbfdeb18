/*
 * Turns player input into Move and Rotate calls on MainPlayerControls and into bonus actions.
 * Update picks a scheme from GameUserModel.playerInputType: a touch joystick (driven by the mouse
 * when touch is unsupported), arrow keys with mouse following, or device tilt; touch bonus
 * collecting runs under every scheme. Joystick and bonus controls are found by raycasting from
 * guiCamera and matching collider names. Start waits a frame, records the joystick's rest position
 * and alpha, then sets isGameLoaded, which pausing on focus loss waits for.
 */
using UnityEngine;
using System.Collections;

public class InputControl : MonoBehaviour
{
    public enum PlayerControlTypes
    {
        Joystick,
        Mouse,
        Gyroscope
    }

    /// <summary>
    /// Inner knob position in guiCamera world space, from the last JoystickControl call.
    /// </summary>
    public Vector2 controlInPos;
    /// <summary>
    /// Knob rest position: restored by ClearJoystickControls and used as the centre when a drag
    /// goes past radius.
    /// </summary>
    Vector3 controlInStartPos;
    /// <summary>
    /// Outer ring centre; the move vector is measured from here.
    /// </summary>
    Vector2 controlOutPos;
    public Camera guiCamera;
    public float gyroscopeSensivity = 10.0f;
    public float gyroscopeCalibration = 0.3f;
    bool isJoystickEnabled;
    public Transform joystickControlIn, joystickControlOut;
    /// <summary>
    /// Lets only one StartJoystikControl loop run; the loop clears it and ClearJoystickControls
    /// sets it back.
    /// </summary>
    bool isJosystickReady = true;
    /// <summary>
    /// A bonusCollectorFingerId of -1 means no finger holds the collector.
    /// </summary>
    int joystickTouchId, bonusCollectorFingerId = -1;
    public MainPlayerControls mainPlayerControls;
    Vector3 moveWay;
    /// <summary>
    /// Furthest knob travel in guiCamera world units, and also the divisor that makes full travel a
    /// move vector of length 1.
    /// </summary>
    public float radius;
    public GameMenuBtnControls gameMenuControls;
    float joystickOutStartAlfa, joystickInStartAlfa;
    public bool isGameLoaded;

    /// <summary>
    /// Screen pixels added to the mouse x before the ship follows it.
    /// </summary>
    public float followMouseXOffset;

    #region Keyboard Options

    public KeyCode[] keyboardKeys;

    #endregion

    public void Awake()
    {
        // Saved gyroscope settings are loaded only when tilt input is chosen and the device has a
        // gyroscope or accelerometer; otherwise the inspector values stay.
        if (SystemInfo.supportsGyroscope || SystemInfo.supportsAccelerometer)
        {
            if (GameUserModel.playerInputType == PlayerControlTypes.Gyroscope)
            {
                gyroscopeSensivity = DatabaseManager.GetGyroscopeSensivity();
                gyroscopeCalibration = DatabaseManager.GetGyroscopeCalibration();
            }
        }

        // The joystick graphics are shown only for the Joystick scheme.
        joystickControlIn.parent.gameObject.SetActive(GameUserModel.playerInputType == PlayerControlTypes.Joystick);
        // The bonus keys saved by KeyboardOptionsControl, in ChangeableKeys order.
        keyboardKeys = new KeyCode[7];
        for (int i = 0; i < keyboardKeys.Length; i++) keyboardKeys[i] = DatabaseManager.GetKeyboardKey((KeyboardOptionsControl.ChangeableKeys)i);
    }

    IEnumerator Start()
    {
        yield return 0;
        SetJoystickStartPositions();
        SetJoystickStartColors();
        isGameLoaded = true;
    }

    public void OnApplicationFocus(bool isApplictionFocus)
    {
        // Until Start finishes nothing happens here; afterwards, losing focus resets the joystick
        // and pauses the game unless it is already paused.
        if (isGameLoaded)
        {
            if (!isApplictionFocus)
            {
                ClearJoystickControls();

                if (!gameMenuControls.isGamePaused)
                {
                    gameMenuControls.PauseBtnClicked();
                }
            }
        }
    }

    /// <summary>
    /// Without touch the mouse drives the joystick. With the Mouse type the arrow keys move the
    /// ship, and while none is held it follows the mouse.
    /// </summary>
    void Update()
    {
        switch (GameUserModel.playerInputType)
        {
            case PlayerControlTypes.Joystick:
                JoystickTouchControls();
                if (!GameControlModel.isTouchSupport) { JoystickMouseControls(); CheckBonusCollectorActiveMouse(); }
                break;
            case PlayerControlTypes.Mouse:
                JoystickKeyboardControls();
                if (!isJoystickEnabled) MainPlayerFollowMouseControls();
                BonusBtnKeyboardControls();
                CheckBonusCollectorActiveMouse();
                break;
            case PlayerControlTypes.Gyroscope:
                GyroscopeControls();
                break;
        }

        // Runs for every scheme, so touch bonus collecting works even with keyboard or tilt input.
        CheckBonusCollectorActive();
    }

    public void SetJoystickStartPositions()
    {
        controlInStartPos = joystickControlIn.position;
        controlOutPos = joystickControlOut.position;
    }

    /// <summary>
    /// The starting alphas are kept so OnJoystickOutOver can restore them after the press
    /// highlight.
    /// </summary>
    void SetJoystickStartColors()
    {
        joystickOutStartAlfa = joystickControlOut.renderer.material.color.a;
        joystickInStartAlfa = joystickControlIn.renderer.material.color.a;
    }

    void OnJoystickOver()
    {
        // Both the highlight and the restore colours are white; only alpha changes.
        joystickControlOut.renderer.material.color = new Color(1, 1, 1, 0.15f);
        joystickControlIn.renderer.material.color = new Color(1, 1, 1, 0.25f);
    }

    void OnJoystickOutOver()
    {
        joystickControlOut.renderer.material.color = new Color(1, 1, 1, joystickOutStartAlfa);
        joystickControlIn.renderer.material.color = new Color(1, 1, 1, joystickInStartAlfa);
    }

    void JoystickControl(Vector3 positionOfScreen)
    {
        // Moves the knob to the given screen point, converted through guiCamera, and sends its
        // offset from the ring centre as a move. Within radius of controlOutPos the knob follows
        // the pointer exactly.
        Vector3 tempJoyStickPos = new Vector3(positionOfScreen.x, positionOfScreen.y, 0);
        controlInPos = guiCamera.ScreenToWorldPoint(tempJoyStickPos);
        if (Vector2.Distance(controlInPos, controlOutPos) <= radius)
        {
            joystickControlIn.position = controlInPos;
        }
        else
        {
            // Out of range, the knob position comes from the Mathematics helpers, using the rest
            // position, the pointer point and radius, rather than from the pointer itself.
            controlInPos = Mathematics.DegreeToVector2(Mathematics.BetweenPointsToDegree2(controlInStartPos, controlInPos), radius, controlInStartPos);
            joystickControlIn.position = controlInPos;
        }
        // Dividing by radius scales the vector: with radius 2 and the knob at (1, 0) from the
        // centre, the ship gets (0.5, 0), half speed to the right.
        moveWay = controlInPos - controlOutPos;
        Vector3 moveWayNormaled = moveWay / radius;
        if (mainPlayerControls != null)
        {
            mainPlayerControls.Move(moveWayNormaled);
            mainPlayerControls.Rotate(moveWayNormaled);
        }
    }

    /// <summary>
    /// Follows the joystick finger each frame until it lifts, the game finishes or
    /// isJoystickEnabled is cleared. While a loop runs, a new joystick touch only changes
    /// joystickTouchId, and the running loop then follows that finger.
    /// </summary>
    public IEnumerator StartJoystikControl()
    {
        if (isJosystickReady)
        {
            isJosystickReady = false;
            OnJoystickOver();
            int _joystickTouchNumber = 0;
            while (isJoystickEnabled && !GameManager.instance.isGameFinish)
            {
                // Touch indices shift as other fingers lift, so the finger is found again each
                // frame by fingerId; if it is missing, the last index is reused.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (joystickTouchId == Input.GetTouch(i).fingerId)
                    {
                        _joystickTouchNumber = i;
                    }
                }
                JoystickControl(Input.GetTouch(_joystickTouchNumber).position);


                if (Input.GetTouch(_joystickTouchNumber).phase == TouchPhase.Canceled || Input.GetTouch(_joystickTouchNumber).phase == TouchPhase.Ended)
                {
                    isJoystickEnabled = false;
                    break;
                }
                yield return 0;
            }
            // Reached on release, on game finish, and when another path has cleared
            // isJoystickEnabled.
            ClearJoystickControls();
        }
        yield break;
    }

    public void JoystickTouchControls()
    {
        // Only touches that begin this frame are tested. A raycast of up to 1000 units that hits
        // any collider whose name contains "Joystick" takes that finger.
        if (Input.touchCount != 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    Ray ray = guiCamera.ScreenPointToRay(Input.GetTouch(i).position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 1000))
                    {
                        string colliderName = hit.collider.gameObject.name;
                        if (colliderName.Contains("Joystick"))
                        {
                            joystickTouchId = Input.GetTouch(i).fingerId;
                            isJoystickEnabled = true;
                            StartCoroutine(StartJoystikControl());
                        }
                    }
                }
            }
        }
    }

    void ClearJoystickControls()
    {
        // Puts the knob at rest, levels the ship, restores the colours and reopens the loop gate;
        // it is called on release, mouse up and focus loss.
        joystickControlIn.position = controlInStartPos;
        mainPlayerControls.SetRotationNormal();
        OnJoystickOutOver();
        isJosystickReady = true;
        isJoystickEnabled = false;
    }

    /// <summary>
    /// The collector stays active while the finger that started it on "BonusPullerCollider" is
    /// down; that finger's Ended or Canceled phase stops it.
    /// </summary>
    void CheckBonusCollectorActive()
    {
        if (Input.touchCount != 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);
                if (touch.phase == TouchPhase.Began)
                {
                    Ray ray = guiCamera.ScreenPointToRay(Input.GetTouch(i).position);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit, 1000))
                    {
                        string colliderName = hit.collider.gameObject.name;
                        if (colliderName.Equals("BonusPullerCollider"))
                        {
                            // The finger is remembered only if ActiveBonusCollector returns true;
                            // otherwise its release does nothing here.
                            bool isBonusObjectCollected = BonusManager.instance.ActiveBonusCollector();
                            if (isBonusObjectCollected)
                            {
                                bonusCollectorFingerId = touch.fingerId;
                            }
                        }
                    }
                }
                else if ((touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) && touch.fingerId == bonusCollectorFingerId)
                {
                    bonusCollectorFingerId = -1;
                    BonusManager.instance.DeactiveBonusCollector();
                }
            }
        }
    }

    public void StopInputControl()
    {
        // Disabling the component stops Update and so all input, and the knob goes to local (0, 0,
        // -1). GameManager calls this when a level is won.
        this.enabled = false;
        joystickControlIn.localPosition = new Vector3(0, 0, -1);
    }

    #region On Keyboard Controls
    public void JoystickKeyboardControls()
    {
        // Each arrow key sets one axis to ±1. When both keys of an axis are held the later check
        // wins, so Up beats Down and Left beats Right; Up plus Right gives (1, 1). While arrows
        // move the ship, isJoystickEnabled is true, which stops mouse following in Update;
        // releasing every key clears it and levels the ship.
        if (Input.anyKey)
        {
            Vector3 moveWay = new Vector3();
            bool isKeyboradDowned = false;
            if (Input.GetKey(KeyCode.DownArrow))
            {
                isKeyboradDowned = true;
                moveWay.y = -1;
            }
            if (Input.GetKey(KeyCode.UpArrow))
            {
                isKeyboradDowned = true;
                moveWay.y = 1;
            }
            if (Input.GetKey(KeyCode.RightArrow))
            {
                isKeyboradDowned = true;
                moveWay.x = 1;
            }
            if (Input.GetKey(KeyCode.LeftArrow))
            {
                isKeyboradDowned = true;
                moveWay.x = -1;
            }
            if (isKeyboradDowned)
            {
                if (mainPlayerControls != null)
                {
                    mainPlayerControls.Move(moveWay);
                    mainPlayerControls.Rotate(moveWay);
                    isJoystickEnabled = true;
                }
            }
        }
        else
        {
            if (isJoystickEnabled)
            {
                isJoystickEnabled = false;
                mainPlayerControls.SetRotationNormal();
            }
        }
    }
    public void MainPlayerFollowMouseControls()
    {
        if (mainPlayerControls != null)
        {
            // Aims from the ship to the mouse point in Camera.main world space. Normalising gives
            // full speed whatever the distance, and z is zeroed afterwards, so the length can fall
            // below 1.
            Vector3 moveWay = Camera.main.ScreenToWorldPoint(Input.mousePosition + new Vector3(followMouseXOffset, 0, 0)) - mainPlayerControls.transform.position;
            moveWay = moveWay.normalized;
            moveWay.z = 0;
            if (mainPlayerControls != null)
            {
                mainPlayerControls.Move(moveWay);
                mainPlayerControls.Rotate(moveWay);
            }
        }
    }

    public void JoystickMouseControls()
    {
        // Press, hold and release are else-if branches, so the press frame only enables the
        // joystick and movement starts on the next frame.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000))
            {
                string colliderName = hit.collider.gameObject.name;
                if (colliderName.Contains("Joystick"))
                {
                    isJoystickEnabled = true;
                    OnJoystickOver();
                }
            }
        }
        else if (Input.GetMouseButton(0) && isJoystickEnabled)
        {
            JoystickControl(Input.mousePosition);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            ClearJoystickControls();
        }
    }

    /// <summary>
    /// The BonusCollector key holds the collector while pressed; the others trigger their bonus
    /// buttons.
    /// </summary>
    public void BonusBtnKeyboardControls()
    {
        if (Input.GetKeyDown(keyboardKeys[(int)KeyboardOptionsControl.ChangeableKeys.GuideRocketKey]))
        {
            gameMenuControls.BonusesBtnClicked((int)BonusManager.BONUS.GuideRocket);
        }
        if (Input.GetKeyDown(keyboardKeys[(int)KeyboardOptionsControl.ChangeableKeys.MultiLaserKey]))
        {
            gameMenuControls.BonusesBtnClicked((int)BonusManager.BONUS.MultiLaser);
        }
        if (Input.GetKeyDown(keyboardKeys[(int)KeyboardOptionsControl.ChangeableKeys.RocketDoubleKey]))
        {
            gameMenuControls.BonusesBtnClicked((int)BonusManager.BONUS.Rocket);
        }
        if (Input.GetKeyDown(keyboardKeys[(int)KeyboardOptionsControl.ChangeableKeys.LaserKey]))
        {
            gameMenuControls.BonusesBtnClicked((int)BonusManager.BONUS.Laser);
        }
        if (Input.GetKeyDown(keyboardKeys[(int)KeyboardOptionsControl.ChangeableKeys.SateliteKey]))
        {
            gameMenuControls.BonusesBtnClicked((int)BonusManager.BONUS.Satelite);
        }
        if (Input.GetKeyDown(keyboardKeys[(int)KeyboardOptionsControl.ChangeableKeys.ExplodeAllKey]))
        {
            gameMenuControls.BonusesBtnClicked((int)BonusManager.BONUS.ExplodeAll);
        }
        if (Input.GetKeyDown(keyboardKeys[(int)KeyboardOptionsControl.ChangeableKeys.BonusCollector]))
        {
            BonusManager.instance.ActiveBonusCollector();
        }
        if (Input.GetKeyUp(keyboardKeys[(int)KeyboardOptionsControl.ChangeableKeys.BonusCollector]))
        {
            if (BonusManager.instance.bonusCollecter)
            {
                BonusManager.instance.DeactiveBonusCollector();
            }
        }
    }

    void CheckBonusCollectorActiveMouse()
    {
        // Any left-button release deactivates an active collector, even one that was started
        // elsewhere.
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = guiCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000))
            {
                string colliderName = hit.collider.gameObject.name;
                if (colliderName.Equals("BonusPullerCollider"))
                {
                    BonusManager.instance.ActiveBonusCollector();
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            if (BonusManager.instance.bonusCollecter)
            {
                BonusManager.instance.DeactiveBonusCollector();
            }
        }
    }
    #endregion

    #region Gyroscope Controls

    void GyroscopeControls()
    {
        // Tilt maps straight to a move vector: x is acceleration times sensitivity, y is first
        // shifted by the calibration, then each axis is clamped to [-1, 1]. With sensitivity 10
        // and calibration 0.3, an acceleration of (0.2, -0.25) gives (2, 0.5), clamped to (1,
        // 0.5).
        Vector3 moveVector = new Vector3();
        moveVector.x = Input.acceleration.x * gyroscopeSensivity;
        moveVector.y = (Input.acceleration.y + gyroscopeCalibration) * gyroscopeSensivity;

        if (moveVector.x > 1)
        {
            moveVector.x = 1;
        }
        else if (moveVector.x < -1)
        {
            moveVector.x = -1;
        }

        if (moveVector.y > 1)
        {
            moveVector.y = 1;
        }
        else if (moveVector.y < -1)
        {
            moveVector.y = -1;
        }

        if (mainPlayerControls != null)
        {
            mainPlayerControls.Move(moveVector);
            mainPlayerControls.Rotate(moveVector);
        }
    }
    #endregion
}
