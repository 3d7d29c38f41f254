/*
 * Lets the user edit three two-segment lines, one per r, g and b field prefix, and pushes every
 * value to rayTracingMaster. Each line runs through (0, y1), (x2, y2) and (1, y3). Each slider
 * handler copies its slider's value into a field here and into the field of the same name on
 * rayTracingMaster, and the x2 handlers also slide the matching y2 slider sideways to sit at that
 * x. The hex inputs set one y value on all three lines at once. Update redraws two line images per
 * channel every frame from the fields, so the graph follows the sliders.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using TMPro;

public class ColourChanger : MonoBehaviour
{
    /// <summary>
    /// Scales the 0..1 line coordinates to UI units; with the default 100, a point at x 0.5 sits 50
    /// units along.
    /// </summary>
    [SerializeField] private float UIPositionMultiplier = 100f;
    
    /// <summary>
    /// Only x2 is stored per channel because Update fixes the first point at x 0 and the last at x
    /// 1. Update draws from these fields, and only the slider handlers write them.
    /// </summary>
    public float rx2, ry1, ry2, ry3, gx2, gy1, gy2, gy3, bx2, by1, by2, by3;

    [SerializeField] private Slider rx2Slider;
    [SerializeField] private Slider ry1Slider, ry2Slider, ry3Slider;
    [SerializeField] private Slider gx2Slider;
    [SerializeField] private Slider gy1Slider, gy2Slider, gy3Slider;
    [SerializeField] private Slider bx2Slider;
    [SerializeField] private Slider by1Slider, by2Slider, by3Slider;

    /// <summary>
    /// r12, g12 and b12 are drawn from point 1 to point 2 of their channel, and r23, g23 and b23
    /// from point 2 to point 3.
    /// </summary>
    [SerializeField] private Image r12, r23, g12, g23, b12, b23;

    [SerializeField] private RayTracingMaster rayTracingMaster;

    [SerializeField] private Toggle activeToggle;
    [SerializeField] private Image rLine1, rLine2;
    [SerializeField] private GameObject partsToMove;

    [SerializeField] private TMP_Dropdown centreColourPicker;

    [SerializeField] private TMP_InputField outsideInput, middleInput, insideInput;

    [SerializeField] private MoveCamera moveCamera;

    public void OnRx2SliderChanged()
    {
        rx2 = rx2Slider.value;
        // Moves the y2 slider horizontally so it stays under the x it belongs to; its vertical
        // offset is reset to 0 each time.
        ry2Slider.GetComponent<RectTransform>().anchoredPosition = new Vector3(rx2, 0, 0) * UIPositionMultiplier;
        rayTracingMaster.rx2 = rx2;
    }

    /// <summary>
    /// The y handlers only copy the value; the drawn lines catch up on the next Update.
    /// </summary>
    public void OnRy1SliderChanged()
    {
        ry1 = ry1Slider.value;
        rayTracingMaster.ry1 = ry1;
    }
    
    public void OnRy2SliderChanged()
    {
        ry2 = ry2Slider.value;
        rayTracingMaster.ry2 = ry2;
    }
    
    public void OnRy3SliderChanged()
    {
        ry3 = ry3Slider.value;
        rayTracingMaster.ry3 = ry3;
    }
    
    public void OnGx2SliderChanged()
    {
        gx2 = gx2Slider.value;
        gy2Slider.GetComponent<RectTransform>().anchoredPosition = new Vector3(gx2, 0, 0) * UIPositionMultiplier;
        rayTracingMaster.gx2 = gx2;
    }

    public void OnGy1SliderChanged()
    {
        gy1 = gy1Slider.value;
        rayTracingMaster.gy1 = gy1;
    }
    
    public void OnGy2SliderChanged()
    {
        gy2 = gy2Slider.value;
        rayTracingMaster.gy2 = gy2;
    }
    
    public void OnGy3SliderChanged()
    {
        gy3 = gy3Slider.value;
        rayTracingMaster.gy3 = gy3;
    }
    
    public void OnBx2SliderChanged()
    {
        bx2 = bx2Slider.value;
        by2Slider.GetComponent<RectTransform>().anchoredPosition = new Vector3(bx2, 0, 0) * UIPositionMultiplier;
        rayTracingMaster.bx2 = bx2;
    }

    public void OnBy1SliderChanged()
    {
        by1 = by1Slider.value;
        rayTracingMaster.by1 = by1;
    }
    
    public void OnBy2SliderChanged()
    {
        by2 = by2Slider.value;
        rayTracingMaster.by2 = by2;
    }
    
    public void OnBy3SliderChanged()
    {
        by3 = by3Slider.value;
        rayTracingMaster.by3 = by3;
    }

    /// <summary>
    /// Start hides the panel, and after that each call makes it follow the toggle's current state.
    /// </summary>
    public void ToggleColourChangerUI()
    {
        partsToMove.SetActive(activeToggle.isOn);
    }

    public void ChangeCenterColour()
    {
        // Passes the dropdown's option index, not its text, so the order of the options decides
        // the mode number.
        rayTracingMaster.centreMode = centreColourPicker.value;
    }

    /// <summary>
    /// Reads a six-digit RRGGBB string into the y1 values, e.g. "FF8000" gives 1, 128/255 ≈ 0.502
    /// and 0. Text shorter than six characters, a non-hex pair or a leading '#' throws inside the
    /// try and is only logged. Channels parsed before the failure keep their new values, and
    /// characters after the sixth are ignored.
    /// </summary>
    public void EditOutsideHex()
    {
        try
        {
            // Each pair of hex digits maps to 0..1, e.g. "FF" gives 1; setting the slider value can
            // fire its changed handler too.
            rayTracingMaster.ry1 = ry1Slider.value = Convert.ToInt32(outsideInput.text.Substring(0, 2), 16) / 255f;
            rayTracingMaster.gy1 = gy1Slider.value = Convert.ToInt32(outsideInput.text.Substring(2, 2), 16) / 255f;
            rayTracingMaster.by1 = by1Slider.value = Convert.ToInt32(outsideInput.text.Substring(4, 2), 16) / 255f;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Same parsing as EditOutsideHex, applied to the y2 values.
    /// </summary>
    public void EditMiddleHex()
    {
        try
        {
            rayTracingMaster.ry2 = ry2Slider.value = Convert.ToInt32(middleInput.text.Substring(0, 2), 16) / 255f;
            rayTracingMaster.gy2 = gy2Slider.value = Convert.ToInt32(middleInput.text.Substring(2, 2), 16) / 255f;
            rayTracingMaster.by2 = by2Slider.value = Convert.ToInt32(middleInput.text.Substring(4, 2), 16) / 255f;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }
    
    /// <summary>
    /// Same parsing again, applied to the y3 values.
    /// </summary>
    public void EditInsideHex()
    {
        try
        {
            rayTracingMaster.ry3 = ry3Slider.value = Convert.ToInt32(insideInput.text.Substring(0, 2), 16) / 255f;
            rayTracingMaster.gy3 = gy3Slider.value = Convert.ToInt32(insideInput.text.Substring(2, 2), 16) / 255f;
            rayTracingMaster.by3 = by3Slider.value = Convert.ToInt32(insideInput.text.Substring(4, 2), 16) / 255f;
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    /// <summary>
    /// Re-enabling runs MoveCamera's OnEnable, which turns its input actions back on.
    /// </summary>
    public void EnableCameraMovement()
    {
        moveCamera.enabled = true;
    }

    /// <summary>
    /// Disabling MoveCamera stops its Update and FixedUpdate and runs its OnDisable, so keys, drag
    /// and scroll stop moving the view until EnableCameraMovement.
    /// </summary>
    public void DisableCameraMovement()
    {
        moveCamera.enabled = false;
    }

    private void Start()
    {
        // The panel starts hidden however the scene stored it.
        partsToMove.SetActive(false);
    }
    
    void Update() // these should be 1, so as to work how they should with the ui positions
    {
        // Each image sits at the midpoint of its segment. For r12 with rx2 0.5, ry1 0 and ry2 1,
        // that is (0.25, 0.5), or (25, 50) at the default multiplier.
        r12.GetComponent<RectTransform>().anchoredPosition = new Vector3((rx2 + 0) / 2, (ry1 + ry2) / 2, 0) * UIPositionMultiplier;
        r23.GetComponent<RectTransform>().anchoredPosition = new Vector3((rx2 + 1) / 2, (ry2 + ry3) / 2, 0) * UIPositionMultiplier;
        // The z rotation is atan(dx / (y1 - y2)) in degrees, which lines the image's vertical axis
        // up with the segment. In the same example, atan(0.5 / -1) is about -26.6 degrees.
        r12.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan((rx2 - 0) / (ry1 - ry2))) * Mathf.Rad2Deg);
        r23.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan((1 - rx2) / (ry2 - ry3))) * Mathf.Rad2Deg);
        // Only y is scaled, to the segment length in line units: sqrt(0.5² + 1²) ≈ 1.118 in the
        // example.
        r12.GetComponent<RectTransform>().localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(rx2 - 0, 2) + Mathf.Pow(ry2 - ry1, 2)), 1);
        r23.GetComponent<RectTransform>().localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(1 - rx2, 2) + Mathf.Pow(ry3 - ry2, 2)), 1);
        
        // Green and blue repeat the red steps with their own fields and images.
        g12.GetComponent<RectTransform>().anchoredPosition = new Vector3((gx2 + 0) / 2, (gy1 + gy2) / 2, 0) * UIPositionMultiplier;
        g23.GetComponent<RectTransform>().anchoredPosition = new Vector3((gx2 + 1) / 2, (gy2 + gy3) / 2, 0) * UIPositionMultiplier;
        g12.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan((gx2 - 0) / (gy1 - gy2))) * Mathf.Rad2Deg);
        g23.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan((1 - gx2) / (gy2 - gy3))) * Mathf.Rad2Deg);
        g12.GetComponent<RectTransform>().localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(gx2 - 0, 2) + Mathf.Pow(gy2 - gy1, 2)), 1);
        g23.GetComponent<RectTransform>().localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(1 - gx2, 2) + Mathf.Pow(gy3 - gy2, 2)), 1);
        
        b12.GetComponent<RectTransform>().anchoredPosition = new Vector3((bx2 + 0) / 2, (by1 + by2) / 2, 0) * UIPositionMultiplier;
        b23.GetComponent<RectTransform>().anchoredPosition = new Vector3((bx2 + 1) / 2, (by2 + by3) / 2, 0) * UIPositionMultiplier;
        b12.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan((bx2 - 0) / (by1 - by2))) * Mathf.Rad2Deg);
        b23.GetComponent<RectTransform>().rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Atan((1 - bx2) / (by2 - by3))) * Mathf.Rad2Deg);
        b12.GetComponent<RectTransform>().localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(bx2 - 0, 2) + Mathf.Pow(by2 - by1, 2)), 1);
        b23.GetComponent<RectTransform>().localScale = new Vector3(1, Mathf.Sqrt(Mathf.Pow(1 - bx2, 2) + Mathf.Pow(by3 - by2, 2)), 1);
    }
}
