using UnityEngine;

/// <summary>
/// Loops two wall and two ground pieces leftward to make an endless background.
/// </summary>
public class Scroller : MonoBehaviour
{
    public GameObject wall1, wall2;
    public GameObject ground1, ground2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        RunMoveAction(wall1, false);
        RunMoveAction(wall2, false);
        RunMoveAction(ground1, true);
        RunMoveAction(ground2, true);
    }

    void RunMoveAction(GameObject target, bool faster)
    {
        if (faster){
            // Ground moves at 2.8 units per second in all, walls at 1, which gives parallax.
            target.transform.Translate(Vector2.left * Time.deltaTime * 1.8f);
        }
        target.transform.Translate(Vector2.left * Time.deltaTime * 1);

        // Pieces 24 apart wrap by 48 past x = -24, so each pair keeps alternating with no gap.
        if (target.transform.position.x <= -24)
        {
            target.transform.Translate(new Vector3(48, 0));
        }
    }
}
