using UnityEngine;

/// <summary>
/// Starts the AudioSource on the same object once, at scene start.
/// </summary>
public class MusicPlayer : MonoBehaviour
{
    private AudioSource audioTrack;
    
    // Start is called before the first frame update
    void Start()
    {
        audioTrack = GetComponent<AudioSource>();
        StartPlayback();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void StartPlayback()
    {
        audioTrack.Play();
    }
}
