/*
 * Moves a view held in the static x, y and zoom, and tunes the static iteration depth maxIter,
 * from InputMaster actions and the mouse. Awake builds the input map before OnEnable enables its
 * actions, and OnDisable turns them off again. Update does the per-frame work: a rolling FPS
 * average, the menu, scene, UI and screenshot keys, keyboard and drag panning, and scroll-driven
 * shifting. It also adds scroll to scrollDelta. FixedUpdate consumes that scroll for zoom, clamps
 * zoom, and moves maxIter by key input or, in FPS mode, toward targetFPS.
 */
using UnityEngine;
using System;
using UnityEngine.InputSystem;
using TMPro;
using System.Collections.Generic;
using static UnityEngine.Mathf;

public class MoveCamera : MonoBehaviour
{
    /// <summary>
    /// maxZoom^0.01 makes the log of maxZoom in this base equal 100. With minZoom 0.1, the zoom
    /// readout runs from 0 up to about 111.
    /// </summary>
    private float zoomTextLogBase = Pow((float)maxZoom, 0.01f);
    
    private RayTracingMaster rayTracingMaster;

    private InputMaster inputMaster;
    
    private InputAction movementVertical;
    private InputAction movementHorizontal;
    private InputAction movementZoom;
    private InputAction quality;
    private InputAction menu;
    private InputAction toggleUI;
    private InputAction screenshot;
    private InputAction OIOIOI;
    private InputAction cameraDragPressed;

    /// <summary>
    /// zoomMultiplier is the zoom factor per unit of zoom input; movementMultiplierK scales
    /// key-axis panning and movementMultiplierM scales drag panning.
    /// </summary>
    public float zoomMultiplier;
    public float movementMultiplierK;
    public float movementMultiplierM;
    public float scrollMovementMultiplier;

    public GameObject FPS;
    public GameObject MaxIter;
    public GameObject ZoomText;
    
    public GameObject UICanvas;
    public bool UIOn = true;

    public GameObject ModeToggle;
    
    /// <summary>
    /// Recent frame durations for the FPS average; Update trims the list to about half a second of
    /// frames.
    /// </summary>
    public List<float> deltaTimes;
    
    public float targetFPS = 40;
    public bool FPSMode;
    private float fps;

    public int maxIterCap = 1000;
    
    /// <summary>
    /// These are static, so all instances share them and they keep their values across scene
    /// changes; zoom starts at minZoom.
    /// </summary>
    public static double minZoom = 0.1;
    public static double maxZoom = 1500000000.0;
    public static double zoom = minZoom;
    public static double x;
    public static double y = 0.0;
    
    public static int maxIter = 300;

    private Vector2 lastMousePos;
    /// <summary>
    /// Scroll gathered over the frames since the last fixed tick, so each scroll step zooms once.
    /// </summary>
    private float scrollDelta;

    private void Awake()
    {
        inputMaster = new InputMaster();
        rayTracingMaster = GetComponent<RayTracingMaster>();
    }

    private void OnEnable()
    {
        movementVertical = inputMaster.CameraMovement.MoveVertical;
        movementVertical.Enable();
        movementHorizontal = inputMaster.CameraMovement.MoveHorizontal;
        movementHorizontal.Enable();
        movementZoom = inputMaster.CameraMovement.Zoom;
        movementZoom.Enable();
        quality = inputMaster.CameraMovement.Quality;
        quality.Enable();
        menu = inputMaster.CameraMovement.Menu;
        menu.Enable();
        toggleUI = inputMaster.CameraMovement.ToggleUI;
        toggleUI.Enable();
        screenshot = inputMaster.CameraMovement.Screenshot;
        screenshot.Enable();
        OIOIOI = inputMaster.CameraMovement.OIOIOI;
        OIOIOI.Enable();
        cameraDragPressed = inputMaster.CameraMovement.Drag;
        cameraDragPressed.Enable();
    }

    private void OnDisable()
    {
        movementVertical.Disable();
        movementHorizontal.Disable();
        movementZoom.Disable();
        quality.Disable();
        menu.Disable();
        toggleUI.Disable();
        screenshot.Disable();
        OIOIOI.Disable();
        cameraDragPressed.Disable();
    }

    private void Start()
    {
        lastMousePos = Input.mousePosition;
    }

    void FixedUpdate() // for key press stuff
    { 
        // Scroll counts 1.5 times a unit of key zoom. With zoomMultiplier 1.1, one scroll notch at
        // zoom 10 gives 10 × 1.1^1.5 ≈ 11.54.
        float deltaZoom = movementZoom.ReadValue<float>() + (scrollDelta * 1.5f);
        scrollDelta = 0f;
        // A result past a bound snaps zoom to that bound. A result exactly equal to a bound
        // matches no branch and leaves zoom unchanged.
        if (zoom * Pow(zoomMultiplier, deltaZoom) > minZoom && zoom * Pow(zoomMultiplier, deltaZoom) < maxZoom)
        {
            zoom *= Pow(zoomMultiplier, deltaZoom);
        }
        else if (zoom * Pow(zoomMultiplier, deltaZoom) < minZoom)
        {
            zoom = minZoom;
        }
        else if (zoom * Pow(zoomMultiplier, deltaZoom) > maxZoom)
        {
            zoom = maxZoom;
        }
        // Shows zoom as a step count from minZoom, on the log scale set by zoomTextLogBase.
        ZoomText.GetComponent<TextMeshProUGUI>().text = Round(Log((float)zoom, zoomTextLogBase) - Log((float)minZoom, zoomTextLogBase)).ToString();

        // Re-read every tick, so the ToggleMode component on ModeToggle decides the mode.
        FPSMode = ModeToggle.GetComponent<ToggleMode>().FPSModeOn;
        
        // The manual change applies only with FPS mode off and only if maxIter stays above 0. The
        // axis value is truncated to an int, so input below 1 in size adds nothing.
        if (maxIter + (int)quality.ReadValue<float>() > 0 && !FPSMode)
        {
            maxIter += (int)quality.ReadValue<float>();
        }

        if (FPSMode)
        {
            // Ten percent dead band around targetFPS stops the depth from oscillating; steps are
            // 1% of maxIter, and at least 1.
            int step = Math.Max(1, maxIter / 100);
            // At targetFPS 40 and maxIter 300, the depth rises by 3 above 44 fps and falls by 3
            // below 36. It is raised only while the result stays below maxIterCap and lowered only
            // while it stays above 0.
            if (fps > targetFPS + targetFPS / 10 && maxIter + step < maxIterCap)
            {
                maxIter += step;
            }
            else if (fps < targetFPS - targetFPS / 10 && maxIter - step > 0)
            {
                maxIter -= step;
            }
        }
        
        MaxIter.GetComponent<TextMeshProUGUI>().text = maxIter.ToString();
    }

    private void Update() // for frame by frame stuff
    {
        deltaTimes.Add(Time.deltaTime);
        // The window length follows the current frame time: ceil(0.5 / deltaTime), e.g. 25 entries
        // at 0.02 s, so the average covers about half a second.
        int amount = (int)Ceil(0.5f / Time.deltaTime);
        while (deltaTimes.Count > amount)
        {
            deltaTimes.RemoveAt(0);
        }
        float totalTime = 0f;
        for (int i = 0; i < deltaTimes.Count; i++)
        {
            totalTime += deltaTimes[i];
        }
        float averageTime = (totalTime / deltaTimes.Count);
        // fps is kept for FixedUpdate's FPS-mode check; the readout rounds to one decimal, e.g.
        // 41.26 shows 41.3.
        fps = 1f / averageTime;
        FPS.GetComponent<TextMeshProUGUI>().text = (Round(fps * 10f) / 10f).ToString();

        if (menu.IsPressed())
        {
            ChangeScene.changeScene("Menu");
        }

        // Flips UIOn only on the frame the key goes down, so holding the key toggles once.
        if (toggleUI.WasPressedThisFrame())
        {
            if (UIOn)
            {
                UIOn = false;
            }
            else
            {
                UIOn = true;
            }
        }
        // Only the Canvas component is disabled, so the UI stops drawing while its objects stay
        // active.
        UICanvas.GetComponent<Canvas>().enabled = UIOn;

        if (screenshot.WasPressedThisFrame())
        {
            rayTracingMaster.SaveImage();
        }

        if (OIOIOI.IsPressed())
        {
            ChangeScene.changeScene("OIOIOI");
        }

        // Pan distance is divided by zoom, so at zoom 10 the same key press moves x and y ten
        // times less than at zoom 1.
        x += (movementHorizontal.ReadValue<float>() * movementMultiplierK * Time.deltaTime) / zoom;
        y += (movementVertical.ReadValue<float>() * movementMultiplierK * Time.deltaTime) / zoom;

        if (cameraDragPressed.WasPressedThisFrame())
        {
            // Resetting here makes the first drag delta zero, so the view doesn't jump by a cursor
            // move made before the press.
            lastMousePos = Input.mousePosition;
        }

        if (cameraDragPressed.IsPressed())
        {
            // Negated, so x and y change opposite to the cursor's motion on screen.
            Vector2 mousePosDiff = -(new Vector2(Input.mousePosition.x - lastMousePos.x, Input.mousePosition.y - lastMousePos.y));
            lastMousePos = Input.mousePosition;
            x += mousePosDiff.x * movementMultiplierM * Time.deltaTime / zoom;
            y += mousePosDiff.y * movementMultiplierM * Time.deltaTime / zoom;
        }

        // Scrolling shifts x and y by the cursor's offset from screen centre times the scroll
        // amount, divided by zoom. With the cursor at the centre, nothing shifts.
        x += ((Input.mousePosition.x - ((float)Screen.width / 2)) * Input.mouseScrollDelta.y * scrollMovementMultiplier) / (zoom * 100000);
        y += ((Input.mousePosition.y - ((float)Screen.height / 2)) * Input.mouseScrollDelta.y * scrollMovementMultiplier) / (zoom * 100000);
        // FixedUpdate may run several times or not at all between frames, so gathering scroll here
        // lets it apply each notch exactly once.
        scrollDelta += Input.mouseScrollDelta.y;
    }
}
