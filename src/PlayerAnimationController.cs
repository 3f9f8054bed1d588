/*
 * Turns one-shot flags from Controller into Animator bools that last a single frame.
 */
using UnityEngine;

public class PlayerAnimationController : MonoBehaviour
{
    protected Animator animator;
    public bool win, lose;
    public bool atstrght, atup, atdwn;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Each flag sets its parameter true for one Update, then clears itself, so the next frame
        // sets it false again unless the flag is raised again.
        if (win){
            animator.SetBool("Won", true);
            win = false;
        } else {
            animator.SetBool("Won", false);
        }
        if (lose) {
            animator.SetBool("Lost", true);
            lose = false;
        } else {
            animator.SetBool("Lost", false);
        }
        if (atstrght){
            animator.SetBool("AttackedStraight", true);
            atstrght = false;
        } else {
            animator.SetBool("AttackedStraight", false);
        }
        if (atup){
            animator.SetBool("Uppercut", true);
            atup = false;
        } else {
            animator.SetBool("Uppercut", false);
        }
        if (atdwn){
            animator.SetBool("DownSmash", true);
            atdwn = false;
        } else {
            animator.SetBool("DownSmash", false);
        }
    }
}
