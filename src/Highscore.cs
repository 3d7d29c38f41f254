/*
 * Holds the latest and best score; setValues updates both together.
 */
using UnityEngine;

public class Highscore : MonoBehaviour
{
    public float latestScore;

    public float highscore;

    public void setValues(float latest, float high)
    {
        latestScore = latest;
        highscore = high;
    }
}
