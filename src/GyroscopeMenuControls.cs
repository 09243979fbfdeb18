/*
 * Lets the player set gyroscope sensitivity by dragging a slider and record a calibration offset.
 * Both values are loaded from DatabaseManager on each enable and are written back only by the OK
 * button, so leaving the menu another way discards edits. A linear map links the slider's world x
 * and the sensitivity in both directions.
 */
using UnityEngine;

public class GyroscopeMenuControls : BaseMenu
{
    public const float gryscopeCalibrationDefault = 0f;
    public const float gryscopeSensivityDefault = 8f;

    float gryscopeCalibration;
    float gryscopeSensivity;
    public Transform slider;
    public Camera viewCamera;
    public MaxMinValue gryscopeMaxMinValue;
    public MaxMinValue maxMinXvalueOfSlider;
    bool isSlideEnable;
    Vector3 sliderStartPos;

    void Awake()
    {
        sliderStartPos = slider.transform.position;
    }

    void OnEnable()
    {
        gryscopeSensivity = DatabaseManager.GetGyroscopeSensivity();
        gryscopeCalibration = DatabaseManager.GetGyroscopeCalibration();
        SetSliderPosition();
    }

    void Update()
    {
        MouseControl();
    }

    void MouseControl()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = viewCamera.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            if (Physics.Raycast(ray, out hitInfo, 1000.0f))
            {
                // A drag starts only from a press on the slider handle or its bar, and it ends on
                // release.
                if (string.Equals(hitInfo.collider.gameObject.name, "SlideBarContoller") || string.Equals(hitInfo.collider.gameObject.name, "SlideBarBackground"))
                    isSlideEnable = true;
            }
        }
        else if (isSlideEnable && Input.GetMouseButton(0))
        {
            float xValue = viewCamera.ScreenToWorldPoint(Input.mousePosition).x;
            if (xValue > maxMinXvalueOfSlider.Max) xValue = maxMinXvalueOfSlider.Max;
            if (xValue < maxMinXvalueOfSlider.Min) xValue = maxMinXvalueOfSlider.Min;
            // Maps the clamped x linearly onto the sensitivity range: with x from -100 to 100 and
            // sensitivity from 1 to 15, x 0 gives 100 * 14 / 200 + 1 = 8.
            gryscopeSensivity = (((xValue - maxMinXvalueOfSlider.Min) * (gryscopeMaxMinValue.Max - gryscopeMaxMinValue.Min)) / (maxMinXvalueOfSlider.Max - maxMinXvalueOfSlider.Min)) + gryscopeMaxMinValue.Min;

            slider.position = new Vector3(xValue, sliderStartPos.y, sliderStartPos.z);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isSlideEnable = false;
        }
    }

    void SetSliderPosition()
    {
        // Inverse of the drag map.
        float sliderPosX = ((gryscopeSensivity - gryscopeMaxMinValue.Min) * (maxMinXvalueOfSlider.Max - maxMinXvalueOfSlider.Min) / (gryscopeMaxMinValue.Max - gryscopeMaxMinValue.Min)) + maxMinXvalueOfSlider.Min;
        slider.position = new Vector3(sliderPosX, sliderStartPos.y, sliderStartPos.z);
    }

    public void GryscopeOkBtnClicked()
    {
        DatabaseManager.SetGyroscopeCalibration(gryscopeCalibration);
        DatabaseManager.SetGyroscopeSensivity(gryscopeSensivity);
        MenuControls.instance.SetMenuActivity(MenuControls.Menus.OptionsMenu, true, MenuControls.Menus.None);
    }

    public void CalibrateBtnClicked()
    {
        // Takes the negated current y acceleration as the calibration; it is saved only on OK.
        gryscopeCalibration = -Input.acceleration.y;
        MenuControls.instance.ShowMessageBox("Calibrate Success !");
    }

    /// <summary>
    /// Restores the defaults and moves the slider, but nothing is saved until OK.
    /// </summary>
    public void DefaultBtnClicked()
    {
        gryscopeCalibration = gryscopeCalibrationDefault;
        gryscopeSensivity = gryscopeSensivityDefault;
        SetSliderPosition();
    }
}
