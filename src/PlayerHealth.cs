using UnityEngine;

/// <summary>
/// Player health; hits subtract from hp and reaching zero or below ends the track in a loss.
/// </summary>
public class PlayerHealth : MonoBehaviour
{
    public float hp = 30;

    private GameObject player;
    private bool alreadyDying = false;

    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // alreadyDying makes the loss flag get set only once, even if hp keeps dropping.
        if (hp <= 0 && !alreadyDying) {
            alreadyDying = true;
            //Level lost here
            player.GetComponent<Controller>().lostLevel = true;
        }
    }
}
