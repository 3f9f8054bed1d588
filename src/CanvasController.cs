/*
 * Fills the end-of-track texts from the values Controller saves in PlayerPrefs when a track ends:
 * the track's build index under "Played track", the final score under "Final Score", and the best
 * score under "High" plus that index. It also provides the Exit and Replay button handlers.
 * Controller sets newHigh before it activates the canvas, so Start already sees it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CanvasController : MonoBehaviour
{
    public Text HS;
    public Text NoHS;
    public Text CongratulationsText;
    public Text LevelLostText;
    public bool newHigh;
    
    // Start is called before the first frame update
    void Start()
    {
        // Start runs when Controller activates the canvas, which happens after it has written
        // "Played track" and "Final Score".
        CongratulationsText.text = "Track " + PlayerPrefs.GetInt("Played track") + " complete\n" +
        "Your score for this track:\n" + PlayerPrefs.GetInt("Final Score");
        // The key is built from the track index, so track 2 reads "High2".
        HS.text = "High Score for this track:\n" + PlayerPrefs.GetInt("High" + PlayerPrefs.GetInt("Played track"));
        if (newHigh == true){
            NewHighScore();
        }
        LevelLostText.text = "You lost" + "\n" + "Your score for this track:" + "\n" + PlayerPrefs.GetInt("Final Score");
        NoHS.text = "High Score not saved";
    }

    private void Update() {
        
        // Rebuilds every text each frame, so any later change to the stored values appears. While
        // newHigh is set, NewHighScore replaces the high-score line each frame.
        CongratulationsText.text = "Track " + PlayerPrefs.GetInt("Played track") + " complete\n" +
        "Your score for this track:\n" + PlayerPrefs.GetInt("Final Score");
        HS.text = "High Score for this track:\n" + PlayerPrefs.GetInt("High" + PlayerPrefs.GetInt("Played track"));
        if (newHigh == true){
            NewHighScore();
        }
        LevelLostText.text = "You lost" + "\n" + "Your score for this track:" + "\n" + PlayerPrefs.GetInt("Final Score");
        NoHS.text = "High Score not saved";
    }

    /// <summary>
    /// Build index 0 is the scene that Controller's Escape key also loads.
    /// </summary>
    public void ExitButton (){
        SceneManager.LoadScene(0);
    }

    public void ReplayButton (){
        // Reloads the track that just ended, using the build index Controller saved.
        SceneManager.LoadScene(PlayerPrefs.GetInt("Played track"));
    }

    public void NewHighScore () {
        // Replaces the stored high score with a message, so the score itself is not shown on this
        // path.
        HS.text = "New High Score! Congratulations!";
        Debug.Log("New highscore!");
    }
}
