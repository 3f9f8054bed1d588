/*
 * Drives the game's scripts through the stub engine frame by frame, then checks what they leave in
 * texts, components, PlayerPrefs and the active scene. Load queues a scene and runs the one frame
 * that builds it, so the scripts' first Start comes in the next Run, and frame counts in the
 * comments start from that first Run. At 0.02 s a frame, 50 frames make one second. Get throws a
 * NullReferenceException when no object of that name is active in the hierarchy.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The frames share the engine's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>Clears PlayerPrefs and runs the frame at whose end the scene is built.</summary>
    static void Load(int scene)
    {
        Scenes.Register();
        // DeleteAll rewrites PlayerPrefs.txt, so each test starts with no high scores. A test that
        // wants one must set it after Load.
        PlayerPrefs.DeleteAll();
        SceneManager.LoadScene(scene);
        Engine.Frame(Program.FrameTime);
    }

    static void Run(int frames, params KeyCode[] keys)
    {
        for (int i = 0; i < frames; i++)
            Engine.Frame(Program.FrameTime, keys);
    }

    /// <summary>The component on the object of that name that is active in the hierarchy.</summary>
    static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    [Fact]
    public void MenuShowsEachTracksHighScore()
    {
        Load(0);
        // These are set before the Run in which the menu's scripts first run, so the texts can
        // show them.
        PlayerPrefs.SetInt("High1", 10);
        PlayerPrefs.SetInt("High2", 20);
        PlayerPrefs.SetInt("High3", 30);
        Run(1);
        Assert.Equal(new[] { "High Score: 10", "High Score: 20", "High Score: 30" },
            new[] { Get<Text>("HS1").text, Get<Text>("HS2").text, Get<Text>("HS3").text });
    }

    [Fact]
    public void MenuButtonsOpenTheirScenes()
    {
        foreach ((string button, int scene) in new[] { ("Track1Button", 1), ("Track2Button", 2), ("Track3Button", 3), ("OpenControls", 4) })
        {
            Load(0);
            // The first Run lets the menu's scripts start before the click. The second is the
            // frame at whose end the requested scene replaces the menu.
            Run(1);
            Assert.True(Program.Click(button));
            Run(1);
            Assert.Equal(scene, SceneManager.GetActiveScene().buildIndex);
        }
    }

    [Fact]
    public void OAndZeroTogetherDeleteTheHighScores()
    {
        Load(0);
        PlayerPrefs.SetInt("High1", 10);
        // O alone must leave the score stored; only O together with Alpha0 clears it.
        Run(1, KeyCode.O);
        Assert.Equal(10, PlayerPrefs.GetInt("High1"));
        Run(1, KeyCode.O, KeyCode.Alpha0);
        Assert.Equal(0, PlayerPrefs.GetInt("High1"));
    }

    [Fact]
    public void AttackKeysMoveThePlayerAndSetTheirAnimatorBoolForOneFrame()
    {
        Load(1);
        Run(1);
        var player = GameObject.Find("Player");
        // The three heights equal the enemy lanes that Scenes.Track uses for kinds 1, 2 and 3.
        foreach ((KeyCode key, float height, string move) in new[] { (KeyCode.Q, 1.3f, "Uppercut"), (KeyCode.W, 0.5f, "AttackedStraight"), (KeyCode.E, -0.3f, "DownSmash") })
        {
            Run(1, key);
            Assert.Equal(height, player.transform.position.y);
            Assert.True(player.GetComponent<Animator>().GetBool(move));
            Run(1);
            Assert.False(player.GetComponent<Animator>().GetBool(move));
        }
    }

    [Fact]
    public void RightKeyScoresTheOverlappingEnemyWhichIsGoneAfterItsDeath()
    {
        Load(1);
        // Enemy 0 (kind 1) overlaps the player from the 88th frame; 12 frames later its timer is 0.24 s.
        Run(98);
        // W on frame 99 is the wrong key for a kind 1 enemy in lane 1.3, so the score stays 0. Q
        // follows on frame 100.
        Run(1, KeyCode.W);
        Assert.Equal("Score: 0", Get<Text>("Score").text);
        Run(1, KeyCode.Q);
        Assert.Equal(2399, Get<PlayerScore>("Player").score);
        Assert.Equal("Score: 2399", Get<Text>("Score").text);
        // The enemy is still found 43 frames after the hit and gone on the 44th, that is 0.88 s
        // later.
        Run(43);
        Assert.NotNull(GameObject.Find("Enemy0"));
        Run(1);
        Assert.Null(GameObject.Find("Enemy0"));
    }

    /// <summary>Q at timer 0.1 s, early, and 0.4 s, late; the cast truncates 1000 and 970 by float error.</summary>
    [Theory]
    [InlineData(5, 999)]
    [InlineData(20, 969)]
    public void HitsScoreByTheirTimingEarlyOrLate(int framesAfterEntry, int score)
    {
        Load(1);
        // The entry is on frame 88, so Q lands on frame 88 + 5 = 93 (5 × 0.02 = 0.1 s) or 88 + 20
        // = 108 (0.4 s).
        Run(87 + framesAfterEntry);
        Run(1, KeyCode.Q);
        Assert.Equal(score, Get<PlayerScore>("Player").score);
    }

    [Fact]
    public void EnemyReachingTheFailZoneHurtsUnlessItWasScored()
    {
        Load(1);
        var ouchFace = Get<Controller>("Player").ouchFace;
        // Enemies 0 and 2 are scored; enemy 0 reaches the fail zone on frame 126, before it is removed.
        Run(99);
        Run(1, KeyCode.Q);
        // After Q on frame 100 this reaches frame 149, and E on frame 150 scores enemy 2, a kind 3
        // enemy in lane -0.3.
        Run(49);
        Run(1, KeyCode.E);
        Assert.Equal("HP: 30", Get<Text>("HP").text);
        Assert.False(ouchFace.activeSelf);
        // Enemy 1 reaches it on frame 151.
        Run(1);
        Assert.Equal("HP: 29", Get<Text>("HP").text);
        Assert.True(ouchFace.activeSelf);
        Assert.Null(GameObject.Find("Enemy1"));
        // The face is still shown on frame 175 and hidden on frame 176, 25 frames (0.5 s) after
        // the hit on frame 151.
        Run(24);
        Assert.True(ouchFace.activeSelf);
        Run(1);
        Assert.False(ouchFace.activeSelf);
        Assert.Equal("HP: 29", Get<Text>("HP").text);
    }

    [Fact]
    public void HealthBarFollowsHpAndHidesItsFillAtZero()
    {
        Load(1);
        Run(1);
        var fill = GameObject.Find("Fill");
        // HP is set directly, with no enemy involved. The next frame must copy it into the slider
        // and the text.
        Get<PlayerHealth>("Player").hp = 12;
        Run(1);
        Assert.Equal(12, Get<Slider>("HealthBar").value);
        Assert.Equal("HP: 12", Get<Text>("HP").text);
        Assert.True(fill.activeSelf);
        Get<PlayerHealth>("Player").hp = 0;
        Run(1);
        Assert.False(fill.activeSelf);
    }

    [Fact]
    public void LettingEveryEnemyThroughLosesTheTrack()
    {
        Load(1);
        // Only enemy 0 is scored, on frame 100; the other 35 are left to pass before frame 1000.
        Run(99);
        Run(1, KeyCode.Q);
        Run(900);
        Assert.Equal("You lost\nYour score for this track:\n2399", Get<Text>("LevelLostText").text);
        Assert.Equal("High Score not saved", Get<Text>("NoHS").text);
        Assert.Equal(0, PlayerPrefs.GetInt("High1"));
        var wall = GameObject.Find("Wall1").transform;
        float x = wall.position.x;
        Run(1);
        // One more frame leaves the wall where it was, so scrolling must stop once the track is
        // lost.
        Assert.Equal(x, wall.position.x);
    }

    [Theory]
    [InlineData(2398, "New High Score! Congratulations!")]
    [InlineData(2399, "High Score for this track:\n2399")]
    public void SurvivingTheTrackWinsAndStoresOnlyAHigherScore(int stored, string high)
    {
        Load(2);
        PlayerPrefs.SetInt("High2", stored);
        // 2.5 s is 125 frames. The test runs 130 frames after Load (99 + 1 + 30), past that
        // duration.
        Get<Controller>("Player").trackDur = 2.5f;
        Run(99);
        Run(1, KeyCode.Q);
        Run(30);
        Assert.Equal("Track 2 complete\nYour score for this track:\n2399", Get<Text>("CongratulationsText").text);
        Assert.Equal(high, Get<Text>("HS").text);
        // A stored 2398 is beaten and replaced. A stored 2399 ties, so its text shows the stored
        // score. Either way 2399 is kept.
        Assert.Equal(2399, PlayerPrefs.GetInt("High2"));
    }

    [Fact]
    public void EndScreensReplayTheTrackOrExitToTheMenu()
    {
        Load(3);
        Run(1, KeyCode.L);
        Assert.True(Program.Click("ReplayButton"));
        // The first frame applies the reload at its end. The second runs the new scene's Starts,
        // after which the lost canvas is expected to be hidden.
        Run(2);
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(GameObject.Find("LevelLostCanvas"));
        Run(1, KeyCode.O);
        Assert.True(Program.Click("ExitButton"));
        Run(1);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void TrackKeysEndTheTrackAndAttacksStopAfterIt()
    {
        Load(1);
        Run(1, KeyCode.L);
        Assert.True(Get<Controller>("Player").lostLevel);
        // Each Load rebuilds the track, so the three key checks start from a fresh scene.
        Load(1);
        Run(1, KeyCode.Escape);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Load(1);
        // Enemy 0 overlaps the player, and Q would score it on the next frame.
        Run(98);
        Run(1, KeyCode.O);
        Assert.True(Get<Controller>("Player").wonLevel);
        Run(1, KeyCode.Q);
        // Q falls on frame 100, where it would otherwise score enemy 0 for 2399 as in the earlier
        // test. After O has won the track, Q must neither move the player from y = 0.5 nor score.
        Assert.Equal(0.5f, GameObject.Find("Player").transform.position.y);
        Assert.Equal(0, Get<PlayerScore>("Player").score);
    }

    [Fact]
    public void BackgroundScrollsAtTwoSpeedsAndWraps()
    {
        Load(1);
        Run(50);
        Assert.Equal(-1, GameObject.Find("Wall1").transform.position.x, 3);
        // After 50 frames (1 s), the wall has moved 1 unit and the ground 2.8 units, so the ground
        // scrolls 2.8 times as fast.
        Assert.Equal(-2.8, GameObject.Find("Ground1").transform.position.x, 3);
        // The ground passes x = -24 in its 429th frame.
        Run(379);
        // The ground moves 0.056 per frame, and 24 / 0.056 ≈ 428.6, so on frame 429 it reaches
        // -24.024. It then jumps 48 ahead to 23.976, past Ground2 at -0.024.
        Assert.Equal(48 - 24.024, GameObject.Find("Ground1").transform.position.x, 2);
        Assert.Equal(24 - 24.024, GameObject.Find("Ground2").transform.position.x, 2);
    }

    [Fact]
    public void TrackMusicStartsWithItsScene()
    {
        Load(1);
        // The first Run after Load is the one in which the music's Start runs.
        Run(1);
        Assert.True(Get<AudioSource>("Music").isPlaying);
    }
}
