/*
 * Drives the game's scripts in a headless scene and checks what the player would see and what the
 * scripts hold. Each test gets its own scene from Play.BuildScene and advances time in fixed
 * 0.02-second frames through Host.Step. Input is simulated with Host.Press followed by one frame.
 * The helpers cover the common moves: clicking a button that must be visible, measuring a
 * one-frame vertical move, reading velocity after the physics step that applies a force, and Meet,
 * which touches a target with a copy of a block or obstacle for one frame. Assertions then read
 * visibility, score text, hearts, sprites, speeds and states.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static: the tests run one at a time, each in the scene that examples/Play builds.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// xUnit creates a new class instance for every test, so each test starts from a freshly built
    /// scene.
    /// </summary>
    readonly GameManager gm = Play.BuildScene();

    /// <summary>
    /// One frame runs before any test body, so every test, the title test included, observes the
    /// scene after that first step.
    /// </summary>
    public GameTests() => Frames(1);

    /// <summary>
    /// A frame is always 0.02 s, so n frames are 0.02·n seconds; for example, Frames(50) is one
    /// second.
    /// </summary>
    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Step(0.02f);
    }

    /// <summary>
    /// Visibility always means active in the hierarchy, whether the part is a panel, a heart or a
    /// button's game object.
    /// </summary>
    static bool Shown(GameObject part) => part.activeInHierarchy;

    /// <summary>
    /// Read through gm.player on every use, so it follows whatever object gm.player holds at that
    /// moment.
    /// </summary>
    Player player => gm.player.GetComponent<Player>();

    Blocks Prefab(int index) => gm.blocks.GetComponent<Block_Manager>().prefab[index];

    /// <summary>
    /// Exactly one frame follows the press; callers that need the effect later step further frames
    /// themselves.
    /// </summary>
    static void Press(KeyCode key)
    {
        Host.Press(key);
        Frames(1);
    }

    /// <summary>
    /// Asserting visibility first keeps a test from firing a button that the player could not
    /// click.
    /// </summary>
    static void Click(UnityEngine.UI.Button button)
    {
        Assert.True(Shown(button.gameObject));
        button.onClick.Invoke();
        Frames(1);
    }

    /// <summary>
    /// Returns the vertical displacement over the single frame of the press; the arrows test
    /// expects strength × 0.02 for UpArrow.
    /// </summary>
    float Move(KeyCode key)
    {
        float y = player.transform.position.y;
        Press(key);
        return player.transform.position.y - y;
    }

    // A force moves a body at the next physics step.
    static float Push(KeyCode key, Rigidbody2D body)
    {
        Press(key);
        // This second frame is the physics step that turns the force queued during the press frame
        // into velocity.
        Frames(1);
        return body.velocity.y;
    }

    /// <summary>
    /// Returns the count from before destruction, so after clearing, a result of 1 means exactly
    /// one spawn happened in between.
    /// </summary>
    static int DestroyBlocks()
    {
        var blocks = Object.FindObjectsOfType<Blocks>();
        foreach (var block in blocks) Object.Destroy(block.gameObject);
        return blocks.Length;
    }

    // A copy of a block (which opens its gap in its first frame) or of a pipe meets `at` for one frame, then is destroyed.
    static T Meet<T>(T original, Transform at) where T : Component
    {
        // The copy first appears far away at (30, 30), so its opening frame touches nothing; only
        // then does it move onto the target.
        var copy = Object.Instantiate(original, new Vector3(30, 30), Quaternion.identity);
        Frames(1);
        copy.transform.position = at.position;
        // The copy overlaps the target for exactly this frame. It is returned after destruction so
        // that callers can still read fields set during the contact, such as speed.
        Frames(1);
        Object.Destroy(copy.gameObject);
        return copy;
    }

    [Fact]
    public void Title_screen_shows_start_and_help_only()
    {
        Assert.True(Shown(gm.BtStart.gameObject) && Shown(gm.BtHelp.gameObject) && Shown(gm.bgStart));
        Assert.DoesNotContain(new[] { gm.BtPause, gm.BtPauseStart, gm.BtRestart, gm.BtCloseHelp }, b => Shown(b.gameObject));
        Assert.DoesNotContain(new[] { gm.helpPanel, gm.bg, gm.scoreObj, gm.pause, gm.over, gm.player, gm.blocks }.Concat(gm.heartList), Shown);
        // The title's score text has a different form from the one checked after Start.
        Assert.Equal(":0", gm.scoreText.text);
    }

    [Fact]
    public void Dash_moves_the_player_right_and_runs_blocks_at_twice_their_speed_for_the_dash()
    {
        Click(gm.BtStart);
        var blocks = new[] { 5, 9 }.Select(x => Object.Instantiate(Prefab(1), new Vector3(x, 10), Quaternion.identity)).ToList();
        var block = blocks[0];
        // This frame lets both new blocks open their gaps before the dash.
        Frames(1);
        Press(KeyCode.LeftShift);
        Assert.Equal("Dash", player.animator.lastTrigger);
        Assert.Same(player.audioClips[0], gm.player.GetComponent<AudioSource>().played);
        float x = block.transform.position.x;
        Frames(1);
        // During the dash a block moves 2 × 5 × 0.02 = 0.2 per frame, twice its base speed of 5.
        Assert.Equal(x - 2 * 5 * 0.02f, block.transform.position.x, 3);
        Frames(20); // each block times its own dash
        Assert.All(blocks, b => Assert.Equal(10, b.speed));
        // The test expects a press during the dash not to stack: 30 frames later every block is
        // back at 5.
        Press(KeyCode.LeftShift); // a dash during the dash
        Frames(30);
        Assert.All(blocks, b => Assert.Equal(5, b.speed));
        Assert.True(player.transform.position.x > 0);
        // After the dash, horizontal velocity is back to 0 while the player stays right of the
        // origin.
        Assert.Equal(0, gm.player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void Virus_entering_a_speed_block_scores_and_changes_that_block_speed()
    {
        var bird = gm.birdStateControl.transform;
        // This runs on the title screen. Prefab 6 sets the speed to 10, prefab 7 sets it to 2.5,
        // and each also scores one, giving 2.
        Assert.Equal(10, Meet(Prefab(6), bird).speed);
        Assert.Equal(2.5f, Meet(Prefab(7), bird).speed);
        Assert.Equal(2, gm.GetScore());
    }

    [Fact]
    public void Player_cycles_through_its_sprites()
    {
        Click(gm.BtStart);
        var sprite = gm.player.GetComponent<SpriteRenderer>();
        // The checks 10 and then 18 frames after Start fix the timing of each sprite change.
        Frames(10);
        Assert.Same(player.sprites[1], sprite.sprite);
        Frames(8);
        Assert.Same(player.sprites[2], sprite.sprite);
    }

    [Fact]
    public void Start_shows_the_game_and_while_playing_the_score_and_one_heart_per_HP()
    {
        Click(gm.BtStart);
        Assert.True(new[] { gm.player, gm.blocks, gm.bg, gm.BtPause.gameObject, gm.scoreObj }.All(Shown));
        Assert.False(Shown(gm.BtStart.gameObject) || Shown(gm.bgStart));
        Assert.Equal("： 0", gm.scoreText.text);
        // One heart is shown per HP, and a new game starts with 3.
        Assert.Equal(3, gm.heartList.Count(Shown));
    }

    [Fact]
    public void Pause_hides_the_game_and_resume_brings_it_back()
    {
        Click(gm.BtStart);
        Click(gm.BtPause);
        Assert.False(Shown(gm.player) || Shown(gm.blocks));
        Assert.True(Shown(gm.pause) && Shown(gm.BtPauseStart.gameObject));
        Click(gm.BtPauseStart);
        Assert.True(Shown(gm.player) && Shown(gm.blocks) && Shown(gm.BtPause.gameObject));
        Assert.False(Shown(gm.pause));
    }

    [Fact]
    public void Help_panel_opens_and_closes()
    {
        Click(gm.BtHelp);
        Assert.True(Shown(gm.helpPanel));
        Click(gm.BtCloseHelp);
        Assert.False(Shown(gm.helpPanel));
    }

    [Fact]
    public void Leaving_at_the_left_or_a_dead_obstacle_ends_the_game_and_restart_goes_back_to_the_title()
    {
        Click(gm.BtStart);
        // A scoring block and a single hurting obstacle leave the game running, so the end below
        // comes from the position.
        Meet(Prefab(2), player.transform);
        Meet(Prefab(1).top, player.transform);
        // At x = -9 the player is past the left edge, and the game ends in the following frame.
        player.transform.position = new Vector3(-9, 0);
        Frames(1);
        Assert.True(Shown(gm.over) && Shown(gm.BtRestart.gameObject));
        Assert.False(Shown(gm.scoreObj) || gm.heartList.Any(Shown));
        Click(gm.BtRestart);
        Assert.True(Shown(gm.BtStart.gameObject) && Shown(gm.bgStart));
        Assert.False(Shown(gm.over));
        // A restart resets the hearts to 3 and the score to 0. Prefab 5's top then ends the game
        // at once, even with all three hearts.
        Click(gm.BtStart);
        Assert.Equal(3, gm.heartList.Count(Shown));
        Assert.Equal("： 0", gm.scoreText.text);
        Meet(Prefab(5).top, player.transform);
        Assert.True(Shown(gm.over));
    }

    [Fact]
    public void Arrows_steer_the_player_inside_the_camera_edges()
    {
        Click(gm.BtStart);
        Assert.Equal(player.strength * 0.02f, Move(KeyCode.UpArrow), 3);
        Assert.True(Move(KeyCode.DownArrow) < 0);
        // Each edge is tested from 0.05 inside it, and the position must end exactly at -4.5 below
        // and at 4.5 above.
        player.transform.position = new Vector3(-1, -4.45f);
        Frames(1);
        Assert.Equal(-4.5f, player.transform.position.y);
        Press(KeyCode.UpArrow);
        player.transform.position = new Vector3(-1, 4.45f);
        Frames(1);
        Assert.Equal(4.5f, player.transform.position.y);
    }

    [Fact]
    public void Reverse_swaps_the_arrows_for_two_seconds_and_scores()
    {
        Click(gm.BtStart);
        Meet(Prefab(6), player.transform);
        Assert.Equal(1, gm.GetScore());
        Assert.True(Move(KeyCode.DownArrow) > 0);
        // Counting from the contact frame C, the first Up press lands at C+87 (1.74 s) and is
        // still reversed. The next lands at C+103 (2.06 s), after the two seconds.
        Frames(85);
        Assert.True(Move(KeyCode.UpArrow) < 0);
        Frames(15);
        Assert.True(Move(KeyCode.UpArrow) > 0);
    }

    [Fact]
    public void Hurt_obstacle_takes_a_heart_and_the_last_heart_ends_the_game()
    {
        Click(gm.BtStart);
        // Each hurt plays clip 1, and the third hit, starting from 3 hearts, ends the game.
        Meet(Prefab(1).top, player.transform);
        Assert.Equal(2, gm.heartList.Count(Shown));
        Assert.Same(player.audioClips[1], gm.player.GetComponent<AudioSource>().played);
        Meet(Prefab(1).top, player.transform);
        Assert.False(Shown(gm.over));
        Meet(Prefab(1).top, player.transform);
        Assert.True(Shown(gm.over));
    }

    [Fact]
    public void Recover_gives_a_heart_back_never_above_three_and_scores()
    {
        Click(gm.BtStart);
        Meet(Prefab(1).top, player.transform);
        // Prefab 0 gives back the heart lost above. The second one finds three hearts already
        // shown, yet it still scores.
        Meet(Prefab(0), player.transform);
        Assert.Equal(3, gm.heartList.Count(Shown));
        Meet(Prefab(0), player.transform);
        Assert.Equal(3, gm.heartList.Count(Shown));
        Assert.Equal(2, gm.GetScore());
    }

    [Fact]
    public void GetScore_the_blocks_own_trigger_and_a_ScoreBlock_each_add_one()
    {
        Click(gm.BtStart);
        // Prefab 1 scores through its own trigger, and prefabs 2 and 3 score on contact, giving 3
        // in total.
        foreach (int index in new[] { 2, 1, 3 }) Meet(Prefab(index), player.transform);
        Assert.Equal("： 3", gm.scoreText.text);
    }

    [Fact]
    public void Block_Manager_spawns_blocks_that_open_scroll_left_and_go_past_the_left_edge_while_active()
    {
        // ScreenToWorldPoint(0) gives the camera's left edge. A block placed 49.95 left of it is
        // destroyed within one frame, even on the title screen.
        var gone = Object.Instantiate(Prefab(1), new Vector3(Camera.main.ScreenToWorldPoint(Vector3.zero).x - 49.95f, 10), Quaternion.identity);
        Frames(1);
        Assert.True(gone == null);
        Click(gm.BtStart);
        Frames(50);
        var manager = gm.blocks.GetComponent<Block_Manager>();
        var block = Assert.Single(Object.FindObjectsOfType<Blocks>());
        Assert.InRange(block.transform.position.y, manager.minHeight, manager.maxHeight);
        // The top part sits 2.5 plus half the gap above the block's centre.
        Assert.Equal(2.5f + block.gap / 2, block.top.position.y - block.transform.position.y, 3);
        float x = block.transform.position.x;
        Frames(1);
        Assert.Equal(x - block.speed * 0.02f, block.transform.position.x, 3);
        DestroyBlocks();
        // After clearing, 49 more frames produce exactly one new block.
        Frames(49);
        Assert.Equal(1, DestroyBlocks());
        Click(gm.BtPause);
        // The test expects no spawn during 100 paused frames or on the resume frame, and exactly
        // one 49 frames after resuming.
        Frames(100);
        Click(gm.BtPauseStart);
        Assert.Equal(0, DestroyBlocks());
        Frames(49);
        Assert.Equal(1, DestroyBlocks());
    }

    [Fact]
    public void Bird_runs_by_its_state()
    {
        var bird = gm.birdStateControl;
        var body = bird.GetComponent<Rigidbody2D>();
        var physics = bird.GetComponent<BirdPhysics>();
        // While Idle, UpArrow produces no vertical velocity. After Space, the arrows push up and
        // down.
        Assert.Equal(0, Push(KeyCode.UpArrow, body));
        Assert.Equal(BirdStateControl.BirdState.Idle, bird.currentState);
        Press(KeyCode.Space);
        Assert.True(Push(KeyCode.UpArrow, body) > 0);
        Assert.True(Push(KeyCode.DownArrow, body) < 0);
        Press(KeyCode.LeftShift);
        Assert.Equal(BirdStateControl.BirdState.Dashing, bird.currentState);
        Press(KeyCode.UpArrow);
        Assert.Equal(BirdStateControl.BirdState.Flying, bird.currentState);
        physics.velocity = new Vector3(1, 0);
        Meet(Prefab(1).top, bird.transform);
        Assert.Equal(BirdStateControl.BirdState.Colliding, bird.currentState);
        // A collision zeroes horizontal velocity, holds Colliding for the contact frame and
        // returns to Flying on the next frame.
        Assert.Equal(0, physics.velocity.x);
        Frames(1);
        Assert.Equal(BirdStateControl.BirdState.Flying, bird.currentState);
        bird.transform.position = new Vector3(100, -100);
        Frames(1);
        Vector2 canvas = physics.canvasRectTransform.sizeDelta;
        // A far-off bird is clamped to half the canvas minus 0.5 on each axis; for a 20 × 10
        // canvas that is (9.5, -4.5).
        Assert.Equal(new Vector2(canvas.x / 2 - 0.5f, 0.5f - canvas.y / 2), (Vector2)bird.transform.position);
    }

    [Fact]
    public void Player_Controller_pushes_dashes_and_loses_HP_on_blocks()
    {
        var flyer = Object.FindObjectOfType<Player_Controller>();
        var body = flyer.GetComponent<Rigidbody2D>();
        Assert.True(Push(KeyCode.Mouse0, body) > 0);
        Assert.True(Push(KeyCode.Mouse1, body) < 0);
        Press(KeyCode.LeftShift);
        // A dash sets horizontal velocity to dashStrength, and 11 frames later it is 0 again.
        Assert.Equal(flyer.dashStrength, body.velocity.x);
        Frames(11);
        Assert.Equal(0, body.velocity.x);
        Meet(Prefab(4).top, flyer.transform);
        Assert.Equal(flyer.MaxHp - 1, flyer.currentHp);
    }

    [Fact]
    public void Player_Controller_allows_two_pushes_more_one_way_and_ignores_input_when_dead()
    {
        var flyer = Object.FindObjectOfType<Player_Controller>();
        var body = flyer.GetComponent<Rigidbody2D>();
        Press(KeyCode.Mouse0);
        Press(KeyCode.Mouse0);
        Press(KeyCode.LeftShift); // a push that is taken resets the dash's speed
        // This third push the same way is refused, so velocity.x keeps the dash's value. The
        // opposite push below is taken and sets it to 0.
        Press(KeyCode.Mouse0);
        Assert.Equal(flyer.dashStrength, body.velocity.x);
        Press(KeyCode.Mouse1);
        Assert.Equal(0, body.velocity.x);
        for (int i = 0; i < flyer.MaxHp; i++) Meet(Prefab(4).top, flyer.transform);
        // After MaxHp hits the flyer is dead, and the test expects a dash press to change nothing.
        Press(KeyCode.LeftShift);
        Assert.Equal(0, body.velocity.x);
    }

    [Fact]
    public void A_second_GameManager_or_PlayerManager_destroys_itself()
    {
        Click(gm.BtStart);
        var copies = new[] { gm.gameObject, gm.player }.Select(o => Object.Instantiate(o, Vector3.zero, Quaternion.identity)).ToList();
        Frames(1);
        // Copies of the GameManager object and of the player are gone after their first frame, and
        // both singletons still point to the originals.
        Assert.True(copies.All(copy => copy == null));
        Assert.Same(gm, GameManager.Instance);
        Assert.Same(gm.player.GetComponent<PlayerManager>(), PlayerManager.Instance);
    }
}
