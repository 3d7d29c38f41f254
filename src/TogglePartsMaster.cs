/*
 * Sets the enabled flag of every slider, image or TMP text in a given array to one value.
 */
using UnityEngine.UI;
using TMPro;


public static class TogglePartsMaster
{
    /// <summary>
    /// An empty array changes nothing; a null array throws when it is enumerated.
    /// </summary>
    public static void toggleSliders(Slider[] sliders, bool onOrOff)
    {
        foreach (Slider slider in sliders)
        {
            slider.enabled = onOrOff;
        }

    }

    public static void toggleImages(Image[] images, bool onOrOff)
    {
        foreach (Image image in images)
        {
            image.enabled = onOrOff;
        }
    }
    public static void toggleTexts(TMP_Text[] texts, bool onOrOff)
    {
        foreach (TMP_Text text in texts)
        {
            text.enabled = onOrOff;
        }
    }
}
