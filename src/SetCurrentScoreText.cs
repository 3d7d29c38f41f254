using System;
using System.Globalization;
using UnityEngine;

public class SetCurrentScoreText : MonoBehaviour
{
    private void Awake()
    {
        // Rounds to two places and pads, e.g. 3.5 becomes "3.50" and 4 becomes "4.00"; a missing
        // save file shows 0.00.
        string currentScoreString = Math.Round(SaveLoadHighscore.LoadData("/Highscore.dat")?.latestScore ?? 0, 2).ToString(CultureInfo.InvariantCulture);

        if (currentScoreString.Split(".").Length != 1)
        {
            while (currentScoreString.Split(".")[1].Length < 2)
            {
                currentScoreString += "0";
            }
        }
        else
        {
            currentScoreString += ".00";
        }

        GetComponent<TMPro.TextMeshProUGUI>().text = currentScoreString;
    }
}
