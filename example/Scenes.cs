// The host's part, standing in for the scenes the editor would hold: a builder for each build index that
// makes just the objects, tags, names and wiring that the game's scripts look up.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each builder runs inside Engine.Frame at the end of the frame that loads its index, so the
/// scripts it adds first get Start on the following frame.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Track places enemies 2 units apart from x = 3, so the last one, Enemy35, starts at x = 73.
    /// </summary>
    public const int Enemies = 36;

    public static void Register()
    {
        Engine.Scenes[0] = Menu;
        // All three track indexes get the same objects from Track; nothing here tells them apart.
        for (int track = 1; track <= 3; track++)
            Engine.Scenes[track] = Track;
        // The controls screen is blank: its art is missing.
        Engine.Scenes[4] = () => { };
    }

    /// <summary>Makes an object at (x, y) from its parent, if it has one.</summary>
    static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        // Translate adds to the local position, which starts at zero, so with a parent (x, y) is
        // an offset from it. Wall2 at (24, 2) under Background at the origin lands at (24, 2) and
        // then follows Background.
        o.transform.Translate(new Vector2(x, y));
        return o;
    }

    static Text MakeText(string name, GameObject parent = null)
    {
        return Make(name, parent: parent).AddComponent<Text>();
    }

    static void Box(GameObject o, float width, float height)
    {
        o.AddComponent<Collider2D>().size = new Vector2(width, height);
    }

    static void Menu()
    {
        var menu = Make("Menu").AddComponent<MenuController>();
        menu.HS1 = MakeText("HS1");
        menu.HS2 = MakeText("HS2");
        menu.HS3 = MakeText("HS3");
    }

    static void Track()
    {
        var player = Make("Player", -5, 0.5f, tag: "Player");
        // The player's 1 by 3 box centred at (-5, 0.5) spans y from -1 to 2, covering all three
        // enemy lanes. A 1 by 1 enemy overlaps it only while the enemy's centre x lies strictly
        // between -6 and -4.
        Box(player, 1, 3);
        var controller = player.AddComponent<Controller>();
        controller.trackDur = 21;
        var score = player.AddComponent<PlayerScore>();
        player.AddComponent<PlayerHealth>();
        player.AddComponent<Animator>();
        controller.animator = player.AddComponent<PlayerAnimationController>();
        controller.ouchFace = Make("OuchFace", parent: player);
        // Built hidden; the tests expect it to show when an enemy gets through and to hide again
        // 25 frames later.
        controller.ouchFace.SetActive(false);

        // The fail zone sits 3 units past the player. It overlaps an enemy whose centre x lies
        // strictly between -9 and -7.
        Box(Make("FailZone", -8, 0.5f, tag: "FailZone"), 1, 3);

        var background = Make("Background", tag: "Background");
        var scroller = background.AddComponent<Scroller>();
        scroller.wall1 = Make("Wall1", 0, 2, background);
        // The second wall and ground start 24 units after their partners. The tests see a piece
        // jump by 48 when it wraps.
        scroller.wall2 = Make("Wall2", 24, 2, background);
        scroller.ground1 = Make("Ground1", 0, -2, background);
        scroller.ground2 = Make("Ground2", 24, -2, background);

        var music = Make("Music");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicPlayer>();

        score.scoreText = MakeText("Score");
        var healthBar = Make("HealthBar");
        healthBar.AddComponent<Slider>();
        Make("Fill", parent: healthBar);
        healthBar.AddComponent<HealthCounter>().hpScore = MakeText("HP");

        var complete = Make("LevelCompleteCanvas");
        var congratulations = MakeText("CongratulationsText", complete);
        var hs = MakeText("HS", complete);
        var lost = Make("LevelLostCanvas");
        var lostText = MakeText("LevelLostText", lost);
        var noHS = MakeText("NoHS", lost);
        // Each canvas gets its own controller, but both controllers are wired to the same four
        // texts, so either one can fill in either screen.
        foreach (var canvas in new[] { complete, lost })
        {
            var c = canvas.AddComponent<CanvasController>();
            c.CongratulationsText = congratulations;
            c.HS = hs;
            c.LevelLostText = lostText;
            c.NoHS = noHS;
        }

        float[] lanes = { 1.3f, 0.5f, -0.3f };
        for (int i = 0; i < Enemies; i++)
        {
            // Kinds cycle 1, 2, 3, so the tag differs from the name's number. For example, i = 4
            // gives kind 2: object "Enemy4" with tag "Enemy2" at x = 11 in lane y = 0.5.
            int kind = i % 3 + 1;
            var enemy = Make("Enemy" + i, 3 + 2 * i, lanes[kind - 1], tag: "Enemy" + kind);
            Box(enemy, 1, 1);
            var movement = enemy.AddComponent<EnemyMovement>();
            movement.exploosion = enemy.AddComponent<Animator>();
            movement.myBody = Make("Body", parent: enemy);
        }
    }
}
