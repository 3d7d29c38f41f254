/*
 * Sets both scores on the settings object's Highscore to zero, then saves them to Highscore.dat.
 */
using UnityEngine;

public class ResetHighscore : MonoBehaviour
{
    public GameObject settingsController;

    public void Reset()
    {
        settingsController.GetComponent<Highscore>().setValues(0f, 0f);
        SaveLoadHighscore.SaveData(settingsController.GetComponent<Highscore>(), "/Highscore.dat");
    }
}
