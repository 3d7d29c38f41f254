/*
 * Shows the saved highscore with exactly two decimals when the object wakes, e.g. 12.5 as "12.50",
 * and 0.00 when no save file exists. The invariant culture keeps the '.' that the Split looks for.
 */
using System;
using System.Globalization;
using UnityEngine;

public class SetHighscoreText : MonoBehaviour
{
    private void Awake()
    {
        string highscoreString =  Math.Round(SaveLoadHighscore.LoadData("/Highscore.dat")?.highscore ?? 0, 2).ToString(CultureInfo.InvariantCulture);

        if (highscoreString.Split(".").Length != 1)
        {
            while (highscoreString.Split(".")[1].Length < 2)
            {
                highscoreString += "0";
            }
        }
        else
        {
            highscoreString += ".00";
        }

        GetComponent<TMPro.TextMeshProUGUI>().text = highscoreString;
    }
}
