using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GameTests
{
    /// <summary>Clears PlayerPrefs and runs the frame at whose end the scene is built.</summary>
    static void Load(int scene)
    {
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(scene);
        Engine.Frame(Program.FrameTime);
    }

    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame(Program.FrameTime, keys);
    }

    [Fact]
    public void QAtTheBestMomentScoresEnemyZero()
    {
        Load(1);
        // Enemy 0 overlaps the player from the 88th frame; 12 frames later its timer is 0.24 s.
        Run(99);
        Run(1, KeyCode.Q);
        Assert.Equal(2399, GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScore>().score);
        Assert.Equal("Score: 2399", GameObject.Find("Score").GetComponent<Text>().text);
    }
}
