/// <summary>
/// Serializable pair of scores copied from a Highscore, so JsonUtility can save them.
/// </summary>
[System.Serializable]

public class HighscoreData
{
    public float latestScore;
    public float highscore;

    public HighscoreData (Highscore highscore)
    {
        latestScore = highscore.latestScore;
        this.highscore = highscore.highscore;
    }
}
