using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's scene is static: the tests run one at a time, each in the scene that examples/Play builds.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    readonly GameManager gm = Play.BuildScene();

    public GameTests() => Frames(1);

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Host.Step(0.02f);
    }

    static bool Shown(GameObject part) => part.activeInHierarchy;

    Player player => gm.player.GetComponent<Player>();

    Blocks Prefab(int index) => gm.blocks.GetComponent<Block_Manager>().prefab[index];

    static void Press(KeyCode key)
    {
        Host.Press(key);
        Frames(1);
    }

    static void Click(UnityEngine.UI.Button button)
    {
        Assert.True(Shown(button.gameObject));
        button.onClick.Invoke();
        Frames(1);
    }

    // A copy of a block (which opens its gap in its first frame) or of a pipe meets `at` for one frame, then is destroyed.
    static T Meet<T>(T original, Transform at) where T : Component
    {
        var copy = Object.Instantiate(original, new Vector3(30, 30), Quaternion.identity);
        Frames(1);
        copy.transform.position = at.position;
        Frames(1);
        Object.Destroy(copy.gameObject);
        return copy;
    }

    [Fact]
    public void Title_screen_shows_start_and_help_only()
    {
        Assert.True(Shown(gm.BtStart.gameObject) && Shown(gm.BtHelp.gameObject) && Shown(gm.bgStart));
        Assert.False(new[] { gm.BtPause, gm.BtPauseStart, gm.BtRestart, gm.BtCloseHelp }.Any(b => Shown(b.gameObject)));
        Assert.False(new[] { gm.helpPanel, gm.bg, gm.scoreObj, gm.pause, gm.over, gm.player, gm.blocks }.Concat(gm.heartList).Any(Shown));
        Assert.Equal(":0", gm.scoreText.text);
    }

    [Fact]
    public void Dash_moves_the_player_right_and_runs_blocks_at_twice_their_speed_for_the_dash()
    {
        Click(gm.BtStart);
        var block = Object.Instantiate(Prefab(1), new Vector3(5, 10), Quaternion.identity);
        Frames(1);
        Press(KeyCode.LeftShift);
        Assert.Equal("Dash", player.animator.lastTrigger);
        Assert.Same(player.audioClips[0], gm.player.GetComponent<AudioSource>().played);
        Assert.Equal(10, block.speed);
        Frames(30);
        Assert.Equal(5, block.speed);
        Assert.True(player.transform.position.x > 0);
        Assert.Equal(0, gm.player.GetComponent<Rigidbody2D>().velocity.x);
    }

    [Fact]
    public void Virus_entering_a_speed_block_scores_and_changes_that_block_speed()
    {
        var bird = gm.birdStateControl.transform;
        Assert.Equal(10, Meet(Prefab(6), bird).speed);
        Assert.Equal(2.5f, Meet(Prefab(7), bird).speed);
        Assert.Equal(2, gm.GetScore());
    }

    [Fact]
    public void Player_cycles_through_its_sprites()
    {
        Click(gm.BtStart);
        var sprite = gm.player.GetComponent<SpriteRenderer>();
        Frames(10);
        Assert.Same(player.sprites[1], sprite.sprite);
        Frames(8);
        Assert.Same(player.sprites[2], sprite.sprite);
    }
}
