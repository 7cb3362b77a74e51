/*
 * Builds the text for two UI labels: a running hole, par and stroke readout, and a finish panel
 * message that each of the three end states overwrites with its own text.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameplayManager : MonoBehaviour
{
    public Text scoreText;
    public Text finishScoreText;
    public int hole;
    public int par;




    /// <summary>
    /// Only score comes from the caller; hole and par are read from the public fields, which this
    /// class never assigns.
    /// </summary>
    public void UpdateScore(int score)
    {
        scoreText.text = "HOLE " + hole + "\n \nPAR " + par + "\n \nSCORE: " + score;
    }

    public void UpdateFinishScore(int score)
    {
        finishScoreText.text = "Well done!" + "\n \nYou finished the hole with " + score + " hits!";
    }
    public void UpdateMaxScore()
    {
        finishScoreText.text = "GAME OVER!" + "\n \nYou needed too many hits to finish the hole!";
    }
    public void OutOfBounds()
    {
        finishScoreText.text = "OUT OF BOUNDS!" + "\n \ntry again!";
    }
}
