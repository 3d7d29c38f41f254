// Plays the Unity player's part: builds the Mandelbrot and Menu scenes in code, as their scene files
// would, and runs the frame loop on standard input, one line a frame (see README.md).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// What clicking each button of the loaded scene calls.
    /// </summary>
    private static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();
    /// <summary>
    /// Each Mandelbrot build makes a new shader and hands it to the master; Frame reads it only
    /// while Mandelbrot is loaded.
    /// </summary>
    private static ComputeShader shader;

    public static void Main() => Run(Console.In);

    public static void Run(TextReader input)
    {
        // A scene must be loaded before the first line, since Frame and Find read Player.objects.
        Start();
        string line;
        // Quit is checked before reading, so the line after a quitting frame is never consumed.
        while (!Player.quit && (line = input.ReadLine()) != null)
            Console.WriteLine(Frame(line));
    }

    public static void Start()
    {
        // Fixed 1280x720 screen and a 0.02 s frame until a line's dt item changes the time.
        Screen.width = 1280;
        Screen.height = 720;
        Time.deltaTime = 0.02f;
        // Cleared so a second Run in one process is not stopped by an earlier quit.
        Player.quit = false;
        Player.scenes["Mandelbrot"] = Mandelbrot;
        Player.scenes["Menu"] = Menu;
        // Load runs the builder, then Awake and OnEnable; Start waits for the first Frame.
        Player.Load("Mandelbrot");
    }

    /// <summary>
    /// Runs one frame with the line's items, then tells the texts on screen and what the renderer was given.
    /// </summary>
    public static string Frame(string line)
    {
        // The items run after Start calls and before FixedUpdate and Update; an exception from one
        // item is logged by Player.Frame and skips the rest of the line.
        Player.Frame(() =>
        {
            foreach (string item in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                // Splits at the first '=' only: "mouse=640,360" gives mouse and "640,360"; a bare
                // "Reset" gives a null value, which Use takes as a click.
                string[] parts = item.Split('=', 2);
                string value = parts.Length > 1 ? parts[1] : null;
                // The whole item is a binding path, held for this frame only, as Player.Frame
                // swaps in an empty set afterwards.
                if (item.StartsWith("<"))
                    Input.held.Add(item);
                else if (parts[0] == "mouse")
                    Input.mousePosition = new Vector3(Number(value.Split(',')[0]), Number(value.Split(',')[1]), 0);
                else if (parts[0] == "scroll")
                    Input.mouseScrollDelta = new Vector2(0, Number(value));
                else if (parts[0] == "dt")
                    Time.deltaTime = Number(value);
                else
                    Use(Find(parts[0]), value);
            }
        });
        // The name is the scene loaded at the frame's start; a load asked for during this frame
        // shows on the next line.
        StringBuilder screen = new StringBuilder(Player.scene);
        foreach (GameObject o in Player.objects)
        {
            TMP_Text text = o.GetComponent<TMP_Text>();
            // A text counts only if enabled, its object and every ancestor active, and no Canvas
            // above it disabled.
            if (text != null && text.enabled && o.activeInHierarchy && Shown(o.transform))
                screen.Append($" {o.name}={text.text}");
        }
        if (Player.scene == "Mandelbrot")
        {
            screen.Append("\nrender:");
            // Invariant formatting prints floats with a dot in any culture; matrices and buffers
            // print through their ToString.
            foreach (KeyValuePair<string, object> value in shader.values)
                screen.Append(FormattableString.Invariant($" {value.Key}={value.Value}"));
            screen.Append(" dispatch=" + string.Join("x", shader.threadGroups));
        }
        return screen.ToString();
    }

    /// <summary>
    /// The first object created with that name wins; with none it gives null.
    /// </summary>
    public static GameObject Find(string name) => Player.objects.Find(o => o.name == name);

    public static T Get<T>(string name) => Find(name).GetComponent<T>();

    /// <summary>
    /// Throws on null, so mouse, scroll, dt and slider items need a value.
    /// </summary>
    private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    /// <summary>
    /// Walks up to the root: a transform without a Canvas gives null, and null != false is true, so
    /// only a disabled Canvas hides.
    /// </summary>
    private static bool Shown(Transform t) => t == null || (t.GetComponent<Canvas>()?.enabled != false && Shown(t.parent));

    /// <summary>
    /// Sets a control, which fires what the scene wires to it; with no value, clicks it. An input
    /// field is selected, typed in, submitted and deselected; clicked, it is only selected.
    /// </summary>
    private static void Use(GameObject control, string value)
    {
        // Selection always happens; a bare name stops there and leaves the field selected.
        if (control.GetComponent<TMP_InputField>() is TMP_InputField field)
        {
            field.onSelect?.Invoke(field.text);
            if (value == null)
                return;
            field.text = value;
            field.onSubmit?.Invoke(value);
            field.onDeselect?.Invoke(value);
        }
        else if (control.GetComponent<Slider>() is Slider slider)
            slider.value = Number(value);
        else if (control.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
            dropdown.value = int.Parse(value);
        else if (control.GetComponent<Toggle>() is Toggle toggle)
            toggle.isOn = value == null ? !toggle.isOn : bool.Parse(value);
        else
            buttons[control.name]();
    }

    private static void Mandelbrot()
    {
        // The Camera component makes Player.Frame send OnRenderImage to this object's behaviours.
        GameObject camera = new GameObject("Main Camera", typeof(Camera), typeof(RayTracingMaster), typeof(MoveCamera));
        RayTracingMaster master = camera.GetComponent<RayTracingMaster>();
        master.RayTracingShader = shader = new ComputeShader();
        MoveCamera move = camera.GetComponent<MoveCamera>();
        move.zoomMultiplier = 1.25f;
        move.movementMultiplierK = move.movementMultiplierM = move.scrollMovementMultiplier = 1;
        // These fields are the ones a scene file would set in the inspector.
        move.deltaTimes = new List<float>();
        move.UICanvas = new GameObject("UICanvas", typeof(Canvas), typeof(SetChanger), typeof(ColourChanger));
        Transform canvas = move.UICanvas.transform;
        move.FPS = UI("FPS", canvas, typeof(TextMeshProUGUI));
        move.MaxIter = UI("MaxIter", canvas, typeof(TextMeshProUGUI));
        move.ZoomText = UI("ZoomText", canvas, typeof(TextMeshProUGUI));
        move.ModeToggle = UI("ModeToggle", canvas, typeof(Toggle), typeof(ToggleMode));
        Wire(move.ModeToggle.GetComponent<ToggleMode>(), "ModeToggle", "Toggle");

        SetChanger set = move.UICanvas.GetComponent<SetChanger>();
        // The master fills the SetChanger's fields of its type; each UI field gets its own object
        // under the canvas, named after the field, which is how Find and Get reach them below.
        Fill(set, canvas, master);
        // Set before Wire, so no handler runs for this starting value.
        Get<Slider>("powerSlider").value = master.power;
        Get<TMP_Text>("powerSliderReadout").text = master.power.ToString();
        Wire(set, "dropdown", "switchSet");
        Wire(set, "powerSlider", "changePower");
        foreach (string part in new[] { "cr", "ci", "zr", "zi" })
        {
            Get<TMP_Text>(part + "Label").text = part;
            Get<TMP_Text>(part + "SliderReadout").text = "0";
            Wire(set, part + "Slider", "change" + part.ToUpper());
        }

        ColourChanger colour = move.UICanvas.GetComponent<ColourChanger>();
        GameObject panel = UI("partsToMove", canvas, typeof(RectTransform));
        // UI fields are created under the panel, so they hide with it.
        Fill(colour, panel.transform, master, panel, move);
        // The toggle that shows the panel stands outside it.
        Find("activeToggle").transform.parent = canvas;
        Wire(colour, "activeToggle", "ToggleColourChangerUI");
        Wire(colour, "centreColourPicker", "ChangeCenterColour");
        // Each curve slider starts at the master's value; its handler puts that into the editor.
        foreach (FieldInfo curve in typeof(ColourChanger).GetFields().Where(f => f.FieldType == typeof(float)))
        {
            // A float field named curve reads master.curve into curveSlider, then
            // OnCurveSliderChanged is called and wired.
            Get<Slider>(curve.Name + "Slider").value = (float)typeof(RayTracingMaster).GetField(curve.Name).GetValue(master);
            string handler = "On" + char.ToUpper(curve.Name[0]) + curve.Name.Substring(1) + "SliderChanged";
            // Called once by hand because the slider value was set before any handler was
            // attached.
            Handler(colour, handler)();
            Wire(colour, curve.Name + "Slider", handler);
        }
        foreach (string part in new[] { "outside", "middle", "inside" })
        {
            TMP_InputField field = Get<TMP_InputField>(part + "Input");
            Action edit = Handler(colour, "Edit" + char.ToUpper(part[0]) + part.Substring(1) + "Hex");
            // Use fires these in order: select disables camera movement, submit runs the hex edit,
            // deselect enables it again.
            field.onSelect += _ => colour.DisableCameraMovement();
            field.onSubmit += _ => edit();
            field.onDeselect += _ => colour.EnableCameraMovement();
        }
    }

    private static void Menu()
    {
        Transform canvas = new GameObject("UICanvas", typeof(Canvas)).transform;
        UI("CurrentScore", canvas, typeof(TextMeshProUGUI), typeof(SetCurrentScoreText));
        UI("Highscore", canvas, typeof(TextMeshProUGUI), typeof(SetHighscoreText));
        ResetHighscore reset = UI("Reset", canvas, typeof(RectTransform), typeof(ResetHighscore)).GetComponent<ResetHighscore>();
        // The reset behaviour reads its Highscore from this separate object.
        reset.settingsController = new GameObject("settingsController", typeof(Highscore));
        buttons["Reset"] = reset.Reset;
        buttons["Quit"] = UI("Quit", canvas, typeof(RectTransform), typeof(Close)).GetComponent<Close>().CloseProgram;
        buttons["Back"] = () => ChangeScene.changeScene("Mandelbrot");
        // Back carries none of Use's control types, so a click falls through to the buttons entry
        // above.
        UI("Back", canvas, typeof(RectTransform));
    }

    /// <summary>
    /// A UI object under parent; a slider gets Unity's children: Background, Fill Area/Fill and
    /// Handle Slide Area/Handle.
    /// </summary>
    private static GameObject UI(string name, Transform parent, params Type[] components)
    {
        GameObject o = new GameObject(name, components);
        o.transform.parent = parent;
        // Nested calls make Fill Area/Fill and Handle Slide Area/Handle; each child joins the
        // scene, so Find can reach it by name.
        if (o.GetComponent<Slider>() != null)
        {
            UI("Background", o.transform, typeof(Image));
            UI("Fill", UI("Fill Area", o.transform, typeof(RectTransform)).transform, typeof(Image));
            UI("Handle", UI("Handle Slide Area", o.transform, typeof(RectTransform)).transform, typeof(Image));
        }
        return o;
    }

    /// <summary>
    /// As the inspector would: each serialized field gets the given object of its type, or, for a UI
    /// field, an object of its own under parent, named as the field.
    /// </summary>
    private static void Fill(MonoBehaviour target, Transform parent, params object[] given)
    {
        // Only non-public instance fields marked SerializeField are filled; public fields are left
        // alone.
        foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => f.IsDefined(typeof(SerializeField))))
        {
            // The first given object whose type fits wins; a field of any other type stays null.
            if (Array.Find(given, field.FieldType.IsInstanceOfType) is object value)
                field.SetValue(target, value);
            else if (field.FieldType.Namespace is "UnityEngine.UI" or "TMPro")
                field.SetValue(target, UI(field.Name, parent, field.FieldType == typeof(TMP_Text) ? typeof(TextMeshProUGUI) : field.FieldType).GetComponent(field.FieldType));
        }
    }

    /// <summary>
    /// Binds by name to a parameterless void instance method; Delegate.CreateDelegate throws
    /// ArgumentException when none matches.
    /// </summary>
    private static Action Handler(MonoBehaviour target, string method) => (Action)Delegate.CreateDelegate(typeof(Action), target, method);

    /// <summary>
    /// Calls the target's method when the named slider, dropdown or toggle changes.
    /// </summary>
    private static void Wire(MonoBehaviour target, string control, string method)
    {
        Action handler = Handler(target, method);
        GameObject o = Find(control);
        // Tried in order slider, dropdown, toggle; an object with none of them throws here while
        // the scene is built.
        if (o.GetComponent<Slider>() is Slider slider)
            slider.onValueChanged += _ => handler();
        else if (o.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
            dropdown.onValueChanged += _ => handler();
        else
            o.GetComponent<Toggle>().onValueChanged += _ => handler();
    }
}
