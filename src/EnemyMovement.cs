/*
 * Moves an enemy left toward the player until the track ends. If it reaches the fail zone
 * unscored, it costs 1 hp, shows the player's hurt face and is destroyed. When Controller scores
 * it, RunDeath marks it scored, starts its explosion animation and removes it in two timed steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyMovement : MonoBehaviour
{
    private GameObject player;
    public float movementSpeed = 3f;
    private float damage = 1;
    private bool didDamage = false;
    public Animator exploosion;
    public bool isScored = false;
    public GameObject myBody;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate(){
        if(!player.GetComponent<Controller>().wonLevel && !player.GetComponent<Controller>().lostLevel){
            // Moves at 4 units per second of physics time.
            this.transform.Translate(Vector2.left * Time.deltaTime * 4);
        }
    }

    void OnTriggerEnter2D(Collider2D other) {
        // didDamage and isScored each stop the hit counting twice or counting an enemy that was
        // already scored.
        if (other.gameObject.tag == "FailZone" && didDamage == false && isScored == false){
            player.GetComponent<PlayerHealth>().hp = player.GetComponent<PlayerHealth>().hp - damage;
            player.GetComponent<Controller>().gotHurt();
            didDamage = true;
            Debug.Log("You got hit");
            Destroy(gameObject);
        }
    }
    
    /// <summary>
    /// isScored is set first, so the fail zone and further Controller hits ignore this enemy during
    /// its death animation.
    /// </summary>
    public void RunDeath () {
        isScored = true;
        exploosion.SetBool("Dead", true);
        StartCoroutine(EnemyDestroyer());
    }

    /// <summary>
    /// The body is hidden after 0.1 s and the object is destroyed 0.77 s later, 0.87 s in all.
    /// </summary>
    IEnumerator EnemyDestroyer () {
        yield return new WaitForSeconds(0.1f);
        myBody.SetActive(false);
        yield return new WaitForSeconds(0.77f);
        Destroy(gameObject);
    }
}
