/*
 * Each test feeds Program.Frame one line of space-separated inputs (held keys, "mouse=x,y",
 * "scroll=", "dt=", a bare object name or "name=value" for a control) and checks the screen text
 * it returns, the static MoveCamera view, the shader's values and the files in the data folder.
 * The constructor resets the static view, input and culture and then calls Program.Start, so every
 * test begins at zoom minZoom, centre (0, 0) and depth 300. Test parallelization is switched off
 * because this state is shared.
 */
using System;
using System.Globalization;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test drives the example's scenes frame by frame, from a fresh start: the view, the input and
/// the scene are static, and the data folder is an emptied temporary "Fractal visualiser".
/// </summary>
public class FractalTests
{
    /// <summary>
    /// The score file the menu reads and Reset writes; tests seed it with JSON before opening the
    /// menu.
    /// </summary>
    private readonly string saveFile;

    public FractalTests()
    {
        string data = Path.Combine(Path.GetTempPath(), "fractal-tests", "Fractal visualiser");
        if (Directory.Exists(data))
            Directory.Delete(data, true);
        Application.persistentDataPath = data;
        saveFile = Application.persistentDataPath + "/Highscore.dat";
        // The invariant culture makes readouts such as "0.46" match the asserted strings; one
        // score test swaps in other cultures afterwards.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        MoveCamera.zoom = MoveCamera.minZoom;
        MoveCamera.x = MoveCamera.y = 0;
        MoveCamera.maxIter = 300;
        Input.held.Clear();
        Input.heldLastFrame.Clear();
        Input.mousePosition = new Vector3(0, 0, 0);
        // Start runs last, after the folder, culture, view and input have been reset.
        Program.Start();
    }

    /// <summary>
    /// The Main Camera's RayTracingMaster, whose colour fields and compute shader the tests read
    /// back.
    /// </summary>
    private static RayTracingMaster Master => Program.Get<RayTracingMaster>("Main Camera");

    [Fact]
    public void PanMovesTheViewByTheKeyAndTheDrag()
    {
        MoveCamera move = Program.Get<MoveCamera>("Main Camera");
        Program.Frame("<Keyboard>/d");
        // 0.02 is the default frame time, the same one behind the "FPS=50" readout, so one frame
        // of D moves x by movementMultiplierK * 0.02 / minZoom.
        Assert.Equal(move.movementMultiplierK * 0.02f / MoveCamera.minZoom, MoveCamera.x, 5);
        Program.Frame("<Mouse>/rightButton mouse=100,100");
        Program.Frame("<Mouse>/rightButton mouse=110,100");
        // D is no longer held, and the first drag frame only grabs at (100,100), so the total is
        // the key's step minus a 10-pixel drag scaled by movementMultiplierM.
        Assert.Equal((move.movementMultiplierK - 10 * move.movementMultiplierM) * 0.02f / MoveCamera.minZoom, MoveCamera.x, 5);
    }

    [Fact]
    public void ZoomFollowsTheKeysAndTheWheelHomingOnTheCursor()
    {
        Assert.Contains("ZoomText=1 ", Program.Frame("<Keyboard>/e"));
        Assert.Equal(0.125, MoveCamera.zoom, 6);
        Program.Frame("mouse=740,360 scroll=1");
        // The cursor at 740 is 100 px right of the 1280-wide screen's centre, so x moves by 100 *
        // scrollMovementMultiplier / (zoom * 100000), with zoom 0.125.
        Assert.Equal(100 * Program.Get<MoveCamera>("Main Camera").scrollMovementMultiplier / (0.125 * 100000), MoveCamera.x, 6);
        // The wheel's step zooms at the next fixed tick, once.
        Program.Frame("");
        // A second empty frame checks that the wheel's factor of 1.25^1.5 is applied just once.
        Program.Frame("");
        Assert.Equal(0.125 * Math.Pow(1.25, 1.5), MoveCamera.zoom, 5);
    }

    [Theory]
    [InlineData(0.11, "<Keyboard>/q", 0.1)]
    [InlineData(1.4e9, "<Keyboard>/e", 1.5e9)]
    public void ZoomSnapsToTheBoundAStepWouldCross(double start, string key, double bound)
    {
        // Each start lies one step inside a bound, so Q from 0.11 or E from 1.4e9 would cross it;
        // the test expects the zoom to land exactly on the bound.
        MoveCamera.zoom = start;
        Program.Frame(key);
        Assert.Equal(bound, MoveCamera.zoom);
    }

    [Fact]
    public void ArrowsChangeTheDepthButNeverToZero()
    {
        Assert.Contains("FPS=50 MaxIter=301 ", Program.Frame("<Keyboard>/upArrow"));
        MoveCamera.maxIter = 1;
        // At a depth of 1 the down arrow leaves it at 1.
        Assert.Contains("MaxIter=1 ", Program.Frame("<Keyboard>/downArrow"));
    }

    [Fact]
    public void FpsModeHoldsTheDepthInsideTheBandAndIgnoresTheArrows()
    {
        // A 0.025 s frame falls inside the band, so toggling FPS mode keeps 300 and the held up
        // arrow has no effect.
        Program.Frame("dt=0.025");
        Program.Frame("ModeToggle <Keyboard>/upArrow");
        Assert.True(Program.Get<ToggleMode>("ModeToggle").FPSModeOn);
        Assert.Equal(300, MoveCamera.maxIter);
    }

    [Theory]
    [InlineData("0.02", 50, 51)]
    [InlineData("0.1", 300, 297)]
    [InlineData("0.02", 995, 995)]
    public void FpsModeStepsTheDepthOutsideTheBandAndUnderTheCap(string frameTime, int start, int expected)
    {
        MoveCamera.maxIter = start;
        Program.Frame("dt=" + frameTime);
        // The frame time is set one frame before the toggle, so the first FPS-mode frame reacts to
        // it: 0.02 s raises 50 to 51, 0.1 s lowers 300 to 297, and 995 does not rise.
        Program.Frame("ModeToggle");
        Assert.Equal(expected, MoveCamera.maxIter);
    }

    [Fact]
    public void RenderHandsTheViewDepthAndColoursToTheShader()
    {
        Program.Frame("<Keyboard>/d centreColourPicker=1");
        ComputeShader shader = Master.RayTracingShader;
        Assert.Equal(new[] { MoveCamera.x, MoveCamera.y }, ((ComputeBuffer)shader.values["coordinates"]).data);
        Assert.Equal((float)MoveCamera.zoom, shader.values["zoom"]);
        Assert.Equal(300, shader.values["maxIter"]);
        Assert.Equal(0.22f, shader.values["by2"]);
        Assert.Equal(1, shader.values["centreMode"]);
        // 40 and 23 match 1280 / 32 and 720 / 32 rounded up (22.5 to 23).
        Assert.Equal(new[] { 40, 23, 1 }, shader.threadGroups);
    }

    [Fact]
    public void ScreenshotSavesAScreenSizedPng()
    {
        Program.Frame("");
        Program.Frame("<Keyboard>/p");
        // The constructor emptied the data folder, so the screenshot must be its only file.
        string file = Assert.Single(Directory.GetFiles(Application.persistentDataPath));
        Assert.Matches(@"/Mandelbrot \d+-\d+-\d+ \d+-\d+-\d+\.png$", file);
        // The PNG header's width and height: 1280 and 720.
        Assert.Equal(new byte[] { 0, 0, 5, 0, 0, 0, 2, 0xD0 }, File.ReadAllBytes(file)[16..24]);
    }

    [Fact]
    public void HTogglesTheUiOncePerPress()
    {
        Assert.DoesNotContain("FPS=", Program.Frame("<Keyboard>/h"));
        // H is still held on this frame, so the UI stays hidden; only after an empty frame
        // releases it does the next press show it again.
        Assert.DoesNotContain("FPS=", Program.Frame("<Keyboard>/h"));
        Program.Frame("");
        Assert.Contains("FPS=", Program.Frame("<Keyboard>/h"));
    }

    [Fact]
    public void EscapeOpensTheMenuOStaysAndBackKeepsTheView()
    {
        Program.Frame("<Keyboard>/d <Keyboard>/o");
        double x = MoveCamera.x;
        // The returned screen still names the old scene; a scene switch shows up on the following
        // frame.
        Assert.StartsWith("Mandelbrot", Program.Frame("<Keyboard>/escape"));
        Assert.StartsWith("Menu", Program.Frame("Back"));
        Assert.StartsWith("Mandelbrot", Program.Frame(""));
        Assert.Equal(x, MoveCamera.x);
    }

    [Fact]
    public void ColourEditorSetsTheCurvesFromSlidersAndHex()
    {
        Program.Frame("activeToggle=true rx2Slider=0.3 outsideInput=FF0080 centreColourPicker=1");
        Assert.True(Program.Find("partsToMove").activeSelf);
        Assert.Equal(0.3f, Master.rx2);
        // rx2 of 0.3 places the ry2 handle at x 30, 100 px per unit.
        Assert.Equal(30f, Program.Get<RectTransform>("ry2Slider").anchoredPosition.x, 3);
        // The hex FF0080 splits into the channels 1, 0 and 128/255, and the ry1 slider follows the
        // new red.
        Assert.Equal((1f, 0f, 128 / 255f), (Master.ry1, Master.gy1, Master.by1));
        Assert.Equal(1f, Program.Get<Slider>("ry1Slider").value);
        Assert.Equal(1, Master.centreMode);
    }

    [Fact]
    public void KeysDoNotMoveTheViewWhileAnInputFieldIsSelected()
    {
        // A bare name selects the field and keys are ignored; setting it to FFFFFF submits it,
        // after which D moves the view again.
        Program.Frame("insideInput <Keyboard>/d");
        Assert.Equal(0, MoveCamera.x);
        Program.Frame("insideInput=FFFFFF <Keyboard>/d");
        Assert.NotEqual(0, MoveCamera.x);
    }

    [Theory]
    [InlineData("80zz", "FormatException", 0f)]
    [InlineData("80FF", "ArgumentOutOfRangeException", 1f)]
    public void ABadColourIsLoggedAndLeavesTheChannelsAfterTheBadPair(string hex, string error, float green)
    {
        TextWriter console = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        // With "80zz" red becomes 128/255 and "zz" fails; with "80FF" green becomes 1 and the
        // missing blue pair fails. Channels after the failing pair keep their values, blue staying
        // at 0.1.
        Program.Frame("outsideInput=" + hex);
        Console.SetOut(console);
        Assert.Contains(error, log.ToString());
        Assert.Equal((128 / 255f, green, 0.1f), (Master.ry1, Master.gy1, Master.by1));
    }

    [Fact]
    public void ACurveSegmentSpansItsPoints()
    {
        Program.Frame("rx2Slider=0.3 ry1Slider=0.2 ry2Slider=0.6");
        RectTransform r12 = Program.Get<RectTransform>("r12");
        // The segment sits at the midpoint of its ends: (0+30)/2 = 15 and (20+60)/2 = 40, and its
        // length is sqrt(0.3² + 0.4²) = 0.5.
        Assert.Equal(15f, r12.anchoredPosition.x, 3);
        Assert.Equal(40f, r12.anchoredPosition.y, 3);
        Assert.Equal(0.5f, r12.localScale.y, 5);
        // Atan(0.3 / -0.4) is -36.87 degrees about z.
        Assert.Equal(-0.3162f, r12.rotation.z, 4);
    }

    [Fact]
    public void PowerSliderSetsAWholePowerAndReadoutsShowTwoDecimals()
    {
        string screen = Program.Frame("powerSlider=3 zrSlider=0.456");
        Assert.Equal(3, Master.power);
        Assert.Equal(0.456f, Master.zr);
        // 0.456 shows as 0.46, and the whole power shows with no decimals.
        Assert.Contains("powerSliderReadout=3 zrSliderReadout=0.46 ", screen);
    }

    [Theory]
    [InlineData(1, false, "cr", "zr")]
    [InlineData(0, true, "zr", "cr")]
    public void SwitchSetShowsOneSetOfSliders(int set, bool cCoordinate, string shown, string hidden)
    {
        // A dropdown fires only when its value changes, so it is first set to 1 to make setting 0
        // fire too.
        Program.Frame("dropdown=1");
        Program.Frame("dropdown=" + set);
        Assert.Equal(cCoordinate, Master.cCoordinate);
        foreach ((string part, bool on) in new[] { (shown, true), (hidden, false) })
        {
            Slider slider = Program.Get<Slider>(part + "Slider");
            Assert.Equal(on, slider.enabled);
            Assert.Equal(on, slider.transform.GetChild(2).GetChild(0).GetComponent<Image>().enabled);
            Assert.Equal(on, Program.Get<TMP_Text>(part + "SliderReadout").enabled);
        }
    }

    [Theory]
    [InlineData("{\"latestScore\":3.5,\"highscore\":12.3}", "de-DE", "CurrentScore=3.50 Highscore=12.30")]
    [InlineData(null, "en-GB", "CurrentScore=0.00 Highscore=0.00")]
    public void MenuShowsTheScoresWithTwoDecimals(string saved, string culture, string expected)
    {
        // With no file written, both scores read as zero; a de-DE culture still gives a decimal
        // point in the readout.
        if (saved != null)
            File.WriteAllText(saveFile, saved);
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        Program.Frame("<Keyboard>/escape");
        Assert.EndsWith(expected, Program.Frame(""));
    }

    [Fact]
    public void ResetZeroesAndSavesBothScores()
    {
        File.WriteAllText(saveFile, "{\"latestScore\":3.5,\"highscore\":12.3}");
        Program.Frame("<Keyboard>/escape");
        Program.Frame("Reset");
        Assert.Equal("{\"latestScore\":0,\"highscore\":0}", File.ReadAllText(saveFile));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        StringReader input = new StringReader("<Keyboard>/escape\nQuit\n<Keyboard>/d\n");
        Program.Run(input);
        // Run stops at Quit and leaves the rest of the input unread.
        Assert.Equal("<Keyboard>/d", input.ReadLine());
    }
}
