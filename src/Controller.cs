/*
 * Runs one track of a three-lane timing game and sits on the Player object. Each Update reads the
 * attack keys, moves the object to the matching lane and triggers the player's attack animation.
 * It also advances the track clock and ends the track as won or lost. The trigger callbacks time
 * how long each enemy type has been inside this object's collider and score a hit on
 * OnTriggerStay2D when the matching key is pressed. Ending a track saves the score and best score
 * to PlayerPrefs for CanvasController and MenuController, stops the background scroller and shows
 * a result canvas.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Controller : MonoBehaviour
{
    private GameObject player;
    /// <summary>
    /// Score multiplier for the Enemy1 lane. It starts at 1 and is reset to 1 after each hit, so a
    /// hit's score depends only on its timer.
    /// </summary>
    private float fScoreValue1;
    private int iScoreValue1;
    private float fScoreValue2;
    private int iScoreValue2;
    private float fScoreValue3;
    private int iScoreValue3;
    private int finalScore;
    private int highScore;
    /// <summary>
    /// Seconds the current Enemy1 has spent in the trigger. It runs only while timerCheck1 is set
    /// and returns to 0 on exit or on a hit.
    /// </summary>
    private float timer1;
    bool timerCheck1;
    private float timerMin1;
    private float timerSec1;
    private float timerMil1;
    private float timer2;
    bool timerCheck2;
    private float timerMin2;
    private float timerSec2;
    private float timerMil2;
    private float timer3;
    bool timerCheck3;
    private float timerMin3;
    private float timerSec3;
    private float timerMil3;
    // Attack keys that went down in a frame with no physics step, held for the next step's
    // OnTriggerStay2D; stepped tells Update whether a step has run since the last frame.
    private bool heldQ, heldW, heldE, stepped;
    /// <summary>
    /// Seconds played on the track; it reaching trackDur wins the track.
    /// </summary>
    private float trackTimer = 0;
    public float trackDur;
    public bool wonLevel;
    public bool lostLevel;
    private int currentTrack;
    public PlayerAnimationController animator;
    public GameObject ouchFace;
    /// <summary>
    /// Handle of the running face-hiding coroutine, kept so gotHurt can stop it.
    /// </summary>
    public IEnumerator ouch;
    public GameObject backGround;
    public GameObject myLevelCompleteCanvas;
    public GameObject myLevelLostCanvas;

    // Start is called before the first frame update
    void Start()
    {
        fScoreValue1 = 1;
        fScoreValue2 = 1;
        fScoreValue3 = 1;
        player = GameObject.FindGameObjectWithTag("Player");
        backGround = GameObject.FindGameObjectWithTag("Background");
        // GameObject.Find only finds active objects, so both canvases are looked up before they
        // are deactivated.
        myLevelCompleteCanvas = GameObject.Find("LevelCompleteCanvas");
        myLevelCompleteCanvas.SetActive(false);
        myLevelLostCanvas = GameObject.Find("LevelLostCanvas");
        myLevelLostCanvas.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Escape and the two test keys are checked even after the track has ended.
        if (Input.GetKeyDown(KeyCode.Escape)){
            Debug.Log("Game Quitting");
            SceneManager.LoadScene(0);
        }
        if (Input.GetKeyDown(KeyCode.O)){
            //Only to make it easier to finish track for testing only
            Debug.Log("Secret Win Button");
            trackTimer = 999;
        }
        if (Input.GetKeyDown(KeyCode.L)){
            //Only to make it easier to fail track for testing only
            Debug.Log("Secret Lose Button");
            lostLevel = true;
        }

        // Attacks are ignored once the track is won or lost.
        if (!wonLevel && !lostLevel){
            //Uppercut
            if (Input.GetKeyDown(KeyCode.Q)){
                // Each attack key places this object at a fixed height, one per lane: Q at 1.3, W
                // at 0.5, E at -0.3, all at x = -5.
                this.transform.position = new Vector2(-5, 1.3f);
                animator.atup = true;
            }
            //Attack Straight
            if (Input.GetKeyDown(KeyCode.W)){
                this.transform.position = new Vector2(-5, 0.5f);
                animator.atstrght = true;
            }
            //Down Smash
            if (Input.GetKeyDown(KeyCode.E)){
                this.transform.position = new Vector2(-5, -0.3f);
                animator.atdwn = true;
            }
        }
        // Input.GetKeyDown holds for one frame only, and a frame need not have a physics step, so a
        // key that OnTriggerStay2D had no step to see is held until the next one.
        heldQ = !stepped && (heldQ || Input.GetKeyDown(KeyCode.Q));
        heldW = !stepped && (heldW || Input.GetKeyDown(KeyCode.W));
        heldE = !stepped && (heldE || Input.GetKeyDown(KeyCode.E));
        stepped = false;

        //Timers
        if (timerCheck1){
            // Timers advance by frame time while an enemy of their type overlaps the trigger.
            timer1 += Time.deltaTime;
        }
        if (timerCheck2){
            timer2 += Time.deltaTime;
        }
        if (timerCheck3){
            timer3 += Time.deltaTime;
        }

        //Track/win timer
        if (!wonLevel && !lostLevel){
            // The clock stops once the track ends, so the outcome is fixed.
            trackTimer += Time.deltaTime;
            if (trackTimer >= trackDur){
                wonLevel = true;
            }
        }
        //Win condition
        if (wonLevel && !lostLevel){
            // Runs every frame while won, not once. If both flags are set, neither branch runs.
            doWinStuff();
        }
        //Lose condition
        if (lostLevel && !wonLevel){
            doLostStuff();
        }
    }

    /// <summary>
    /// Marks that a physics step has run, so the next Update clears the held attack keys.
    /// </summary>
    void FixedUpdate() {
        stepped = true;
    }

    public void doWinStuff() {
        backGround.GetComponent<Scroller>().enabled = false;
        animator.win = true;
        // The track number is the active scene's build index, which MenuController's High1–High3
        // keys rely on.
        currentTrack = SceneManager.GetActiveScene().buildIndex;
        PlayerPrefs.SetInt("Played track", currentTrack);
        finalScore = player.GetComponent<PlayerScore>().score;
        PlayerPrefs.SetInt("Final Score", finalScore);
        // An unset key reads as 0, so any positive first score becomes the high score.
        highScore = PlayerPrefs.GetInt("High" + currentTrack);
        if(finalScore > highScore){
            PlayerPrefs.SetInt("High" + currentTrack, finalScore);
            // Set before SetActive so the canvas's Start already shows the new-high message.
            myLevelCompleteCanvas.GetComponent<CanvasController>().newHigh = true;
        }
        myLevelCompleteCanvas.SetActive(true);
    }

    public void doLostStuff () {
        backGround.GetComponent<Scroller>().enabled = false;
        animator.lose = true;
        currentTrack = SceneManager.GetActiveScene().buildIndex;
        PlayerPrefs.SetInt("Played track", currentTrack);
        finalScore = player.GetComponent<PlayerScore>().score;
        PlayerPrefs.SetInt("Final Score", finalScore);
        myLevelLostCanvas.SetActive(true);
    }

    public void gotHurt () {
        // If the face is already showing, the earlier coroutine is stopped. Otherwise it would
        // hide the face before the new half second is up.
        if(ouchFace.activeSelf){
            StopCoroutine(ouch);
        }
        ouchFace.SetActive(true);
        ouch = FaceDeactivator();
        StartCoroutine(ouch);
    }

    /// <summary>
    /// Hides the face 0.5 seconds after the latest hit.
    /// </summary>
    IEnumerator FaceDeactivator() {
        yield return new WaitForSeconds(0.5f);
        ouchFace.SetActive(false);
    }

    /// <summary>
    /// The tag picks which of the three timers to start; other tags are ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other) {
        //Timer 1 beginning
        if (other.gameObject.tag == "Enemy1"){
            timerCheck1 = true;
        }
        //Timer 2 beginning
        if (other.gameObject.tag == "Enemy2"){
            timerCheck2 = true;
        }
        //Timer 3 beginning
        if (other.gameObject.tag == "Enemy3"){
            timerCheck3 = true;
        }
    }
    
    /// <summary>
    /// Leaving the trigger stops and clears the timer, so an enemy that was not hit does not carry
    /// time over to the next one.
    /// </summary>
    void OnTriggerExit2D(Collider2D other) {
        //Timer 1 end
        if (other.gameObject.tag == "Enemy1"){
            timerCheck1 = false;
            timer1 = 0;
        }
        //Timer 2 end
        if (other.gameObject.tag == "Enemy2"){
            timerCheck2 = false;
            timer2 = 0;
        }
        //Timer 3 end
        if (other.gameObject.tag == "Enemy3"){
            timerCheck3 = false;
            timer3 = 0;
        }
    }
    
    void OnTriggerStay2D(Collider2D other) {
        // Scoring stops once the track is won or lost.
        if (!wonLevel && !lostLevel){
            //Timer 1 end
            if (other.gameObject.tag == "Enemy1" && (Input.GetKeyDown(KeyCode.Q) || heldQ) && !other.GetComponent<EnemyMovement>().isScored){
                // A hit needs the enemy's tag, its lane key (this frame or held from a frame with
                // no physics step), and an enemy not already scored by RunDeath.
                timerCheck1 = false;
                // Scores peak at 2485 when the hit lands 0.2485 s after entry and fall linearly
                // either side: early gives timer × 10000, so 0.2 s scores 2000.
                if(timer1 <= 0.2485){
                    Debug.Log("You were " + (0.2485 - timer1) + " seconds too early on Sniper");
                    fScoreValue1 = fScoreValue1 * timer1 * 10000;
                }
                else if (timer1 > 0.2485) {
                    Debug.Log("You were " + (timer1 - 0.2485) + " seconds too late on Sniper");
                    // Late gives (0.497 − timer) × 10000, symmetric about 0.2485, so 0.3 s scores
                    // 1970.
                    fScoreValue1 = fScoreValue1 * (0.497f - timer1) * 10000;
                }
                // The cast truncates toward zero, so 1970.9 becomes 1970.
                iScoreValue1 = (int)fScoreValue1;
                player.GetComponent<PlayerScore>().AddScore(iScoreValue1);
                // RunDeath sets isScored, so later OnTriggerStay2D calls for the same enemy skip
                // it.
                other.GetComponent<EnemyMovement>().RunDeath();
                // Clears the timer for the next enemy, although it still runs until this enemy
                // exits.
                timer1 = 0;
                fScoreValue1 = 1;
            }
            //Timer 2 end
            if (other.gameObject.tag == "Enemy2" && (Input.GetKeyDown(KeyCode.W) || heldW) && !other.GetComponent<EnemyMovement>().isScored){
                timerCheck2 = false;
                if(timer2 <= 0.2485){
                    Debug.Log("You were " + (0.2485 - timer2) + " seconds too early on Riot");
                    fScoreValue2 = fScoreValue2 * timer2 * 10000;
                }
                else if (timer2 > 0.2485) {
                    Debug.Log("You were " + (timer2 - 0.2485) + " seconds too late on Riot");
                    fScoreValue2 = fScoreValue2 * (0.497f - timer2) * 10000;
                }
                iScoreValue2 = (int)fScoreValue2;
                player.GetComponent<PlayerScore>().AddScore(iScoreValue2);
                other.GetComponent<EnemyMovement>().RunDeath();
                timer2 = 0;
                fScoreValue2 = 1;
            }
            //Timer 3 end
            if (other.gameObject.tag == "Enemy3" && (Input.GetKeyDown(KeyCode.E) || heldE) && !other.GetComponent<EnemyMovement>().isScored){
                timerCheck3 = false;
                if(timer3 <= 0.2485){
                    Debug.Log("You were " + (0.2485 - timer3) + " seconds too early on Cloacker");
                    fScoreValue3 = fScoreValue3 * timer3 * 10000;
                }
                else if (timer3 > 0.2485) {
                    Debug.Log("You were " + (timer3 - 0.2485) + " seconds too late on Cloacker");
                    fScoreValue3 = fScoreValue3 * (0.497f - timer3) * 10000;
                }
                iScoreValue3 = (int)fScoreValue3;
                player.GetComponent<PlayerScore>().AddScore(iScoreValue3);
                other.GetComponent<EnemyMovement>().RunDeath();
                timer3 = 0;
                fScoreValue3 = 1;
            }
        }
    }
}
