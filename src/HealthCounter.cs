using UnityEngine;
using UnityEngine.UI;

public class HealthCounter : MonoBehaviour
{
    private PlayerHealth playerHealth;
    public GameObject fill;
    
    public Text hpScore;

    Slider slider;

    // Start is called before the first frame update
    void Start()
    {
        slider = GetComponent<Slider>();
        playerHealth = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerHealth>();
        fill = GameObject.Find("Fill");
    }

    // Update is called once per frame
    void Update()
    {
        // The slider mirrors hp each frame; its range comes from the Slider setup.
        slider.value = playerHealth.hp;
        hpScore.text = "HP: " + playerHealth.hp;
        // The fill is hidden at zero or below, so an empty bar shows no sliver.
        if(slider.value <= 0){
            fill.SetActive(false);
        }
    }
}
