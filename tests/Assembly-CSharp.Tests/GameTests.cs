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

    [Fact]
    public void Title_screen_shows_start_and_help_only()
    {
        Assert.True(Shown(gm.BtStart.gameObject) && Shown(gm.BtHelp.gameObject) && Shown(gm.bgStart));
        Assert.False(new[] { gm.BtPause, gm.BtPauseStart, gm.BtRestart, gm.BtCloseHelp }.Any(b => Shown(b.gameObject)));
        Assert.False(new[] { gm.helpPanel, gm.bg, gm.scoreObj, gm.pause, gm.over, gm.player, gm.blocks }.Concat(gm.heartList).Any(Shown));
        Assert.Equal(":0", gm.scoreText.text);
    }
}
