/*
 * Swaps which slider pair the user edits, the z pair or the c pair, and passes power and each
 * slider value to rayTracingMaster, with a rounded readout. Start groups each pair's sliders,
 * images and texts into arrays and shows the z set, which matches dropdown index 0. switchSet
 * flips between the groups through TogglePartsMaster and sets rayTracingMaster.cCoordinate.
 * switchSet relies on Start having run, since the arrays are built there.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SetChanger : MonoBehaviour
{
    [SerializeField] private RayTracingMaster rayTracingMaster;
    [SerializeField] private TMP_Dropdown dropdown;

    [SerializeField] private Slider powerSlider;
    [SerializeField] private TMP_Text powerSliderReadout;

    [SerializeField] private Slider crSlider;
    [SerializeField] private TMP_Text crSliderReadout;
    [SerializeField] private TMP_Text crLabel;
    [SerializeField] private Slider ciSlider;
    [SerializeField] private TMP_Text ciSliderReadout;
    [SerializeField] private TMP_Text ciLabel;
    private Slider[] cSliders;
    private Image[] cSliderImages; //rl1, rr1, lh1, rl2, rr2, lh2
    private TMP_Text[] cLabels;

    [SerializeField] private Slider zrSlider;
    [SerializeField] private TMP_Text zrSliderReadout;
    [SerializeField] private TMP_Text zrLabel;
    [SerializeField] private Slider ziSlider;
    [SerializeField] private TMP_Text ziSliderReadout;
    [SerializeField] private TMP_Text ziLabel;
    private Slider[] zSliders;
    private Image[] zSliderImages;
    private TMP_Text[] zLabels;

    /// <summary>
    /// Index 0 shows the z controls and sets cCoordinate true; any other index shows the c controls
    /// and sets it false.
    /// </summary>
    public void switchSet()
    {
        if (dropdown.value == 0) // the dropdown shows starting coords first
        {
            rayTracingMaster.cCoordinate = true;
            TogglePartsMaster.toggleTexts(cLabels, false);
            TogglePartsMaster.toggleTexts(zLabels, true);
            TogglePartsMaster.toggleImages(cSliderImages, false);
            TogglePartsMaster.toggleImages(zSliderImages, true);
            TogglePartsMaster.toggleSliders(cSliders, false);
            TogglePartsMaster.toggleSliders(zSliders, true);
        }
        else
        {
            rayTracingMaster.cCoordinate = false;
            TogglePartsMaster.toggleTexts(cLabels, true);
            TogglePartsMaster.toggleTexts(zLabels, false);
            TogglePartsMaster.toggleImages(cSliderImages, true);
            TogglePartsMaster.toggleImages(zSliderImages, false);
            TogglePartsMaster.toggleSliders(cSliders, true);
            TogglePartsMaster.toggleSliders(zSliders, false);
        }
    }

    public void changePower()
    {
        // The cast drops any fraction, e.g. a slider value of 2.9 gives power 2.
        rayTracingMaster.power = (int)powerSlider.value;
        powerSliderReadout.text = powerSlider.value.ToString();
    }

    public void changeZR()
    {
        // The readout rounds to two places, e.g. 0.456 shows 0.46, while rayTracingMaster gets the
        // unrounded value.
        rayTracingMaster.zr = zrSlider.value;
        zrSliderReadout.text = (Mathf.Round(zrSlider.value * 100) / 100).ToString();
    }
    
    public void changeZI()
    {
        rayTracingMaster.zi = ziSlider.value;
        ziSliderReadout.text = (Mathf.Round(ziSlider.value * 100) / 100).ToString();
    }
    
    public void changeCR()
    {
        rayTracingMaster.cr = crSlider.value;
        crSliderReadout.text = (Mathf.Round(crSlider.value * 100) / 100).ToString();
    }
    
    public void changeCI()
    {
        rayTracingMaster.ci = ciSlider.value;
        ciSliderReadout.text = (Mathf.Round(ciSlider.value * 100) / 100).ToString();
    }

    private void Start()
    {
        cSliders = new Slider[] { crSlider, ciSlider};
        zSliders = new Slider[] { zrSlider, ziSlider};
        TogglePartsMaster.toggleSliders(cSliders, false);
        TogglePartsMaster.toggleSliders(zSliders, true);
        // Takes each slider's child 0 and the first child of its children 1 and 2, so the slider
        // objects must keep that child order.
        cSliderImages = new Image[] { crSlider.transform.GetChild(0).GetComponent<Image>(), crSlider.transform.GetChild(1).GetChild(0).GetComponent<Image>(), crSlider.transform.GetChild(2).GetChild(0).GetComponent<Image>(), ciSlider.transform.GetChild(0).GetComponent<Image>(), ciSlider.transform.GetChild(1).GetChild(0).GetComponent<Image>(), ciSlider.transform.GetChild(2).GetChild(0).GetComponent<Image>()};
        zSliderImages = new Image[] { zrSlider.transform.GetChild(0).GetComponent<Image>(), zrSlider.transform.GetChild(1).GetChild(0).GetComponent<Image>(), zrSlider.transform.GetChild(2).GetChild(0).GetComponent<Image>(), ziSlider.transform.GetChild(0).GetComponent<Image>(), ziSlider.transform.GetChild(1).GetChild(0).GetComponent<Image>(), ziSlider.transform.GetChild(2).GetChild(0).GetComponent<Image>()};
        TogglePartsMaster.toggleImages( cSliderImages, false);
        TogglePartsMaster.toggleImages( zSliderImages, true);
        // Each slider's label and readout are hidden and shown together with it.
        cLabels = new TMP_Text[] { crLabel, crSliderReadout, ciLabel, ciSliderReadout };
        zLabels = new TMP_Text[] { zrLabel, zrSliderReadout, ziLabel, ziSliderReadout };
        TogglePartsMaster.toggleTexts(cLabels, false);
        TogglePartsMaster.toggleTexts(zLabels, true);
    }
}
