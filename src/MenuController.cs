/*
 * Main menu. It shows the best score saved for each track, loads track scenes 1–3 and the controls
 * scene, and clears all saved data on a key combination.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public Text HS1, HS2, HS3;

    private void Start() {
        
        // An unsaved track shows 0, because GetInt returns 0 for a missing key.
        HS1.text = "High Score: " + PlayerPrefs.GetInt("High1");
        HS2.text = "High Score: " + PlayerPrefs.GetInt("High2");
        HS3.text = "High Score: " + PlayerPrefs.GetInt("High3");
    }

    private void Update() {
        // Both keys must go down in the same frame for the clear to run.
        if (Input.GetKeyDown(KeyCode.O) && Input.GetKeyDown(KeyCode.Alpha0)){
            Debug.Log("High Scores Deleted");
            PlayerPrefs.DeleteAll();
        }
    }
    public void Track1Button()
    {
        SceneManager.LoadScene(1);
    }

    public void Track2Button()
    {
        SceneManager.LoadScene(2);
    }

    public void Track3Button()
    {
        SceneManager.LoadScene(3);
    }

    public void ExitButton()
    {
        Application.Quit();
    }

    public void CreditButton()
    {
        Application.OpenURL("www.bensound.com");
    }

    public void OpenControls()
    {
        // Build index 4 is the controls scene; indices 1–3 are the tracks.
        SceneManager.LoadScene(4);
    }
}
