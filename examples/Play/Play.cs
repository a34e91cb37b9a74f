// The start: builds the game's scene in code, as a Unity scene would hold it (Unity scenes are not part of the project),
// and plays it frame by frame from typed commands. Art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Type = System.Type;

public static class Play
{
    /// <summary>
    /// Seconds each Host.Step adds to Time.deltaTime, so 50 steps make one simulated second.
    /// </summary>
    const float Frame = 0.02f;

    // Every object and field is joined under an inactive root, then the root is activated: Awake and OnEnable run.
    public static GameManager BuildScene()
    {
        // Marks every object of an earlier build destroyed and clears held keys, so the
        // FindObjectsOfType calls below see only this scene.
        Host.Reset();
        var scene = new GameObject("Scene");
        // Kept inactive so that no script's Awake or OnEnable runs while the fields below are
        // unset, since GameObject.Add activates a new MonoBehaviour only under an active parent.
        scene.SetActive(false);
        var root = scene.transform;
        // Sets the world position after the object is attached, so Transform stores it as an
        // offset from the parent.
        GameObject Make(string name, Transform parent, Vector3 position, params Type[] components)
        {
            var made = new GameObject(name, parent, components);
            made.transform.position = position;
            return made;
        }

        var camera = Make("Main Camera", root, Vector3.zero, typeof(Camera));
        camera.tag = "MainCamera";
        // With the camera at the origin, orthographicSize 5 and a 1920 by 1080 screen, half the
        // width is 5 * 1920 / 1080, so the top right corner comes out at about (8.89, 5).
        Vector3 corner = camera.GetComponent<Camera>().ScreenToWorldPoint(new Vector3(Screen.width, Screen.height));

        var gm = Make("GameManager", root, Vector3.zero, typeof(GameManager)).GetComponent<GameManager>();
        // Buttons are bare objects under the root, and Main refuses to click one whose object is
        // not active in the hierarchy.
        Button Bt(string name, System.Action click)
        {
            var button = Make(name, root, Vector3.zero, typeof(Button)).GetComponent<Button>();
            button.onClick.AddListener(click);
            return button;
        }
        gm.BtStart = Bt("BtStart", gm.StartGame);
        gm.BtPause = Bt("BtPause", gm.PauseGame);
        gm.BtPauseStart = Bt("BtPauseStart", gm.PauseStart);
        gm.BtRestart = Bt("BtRestart", gm.RestartGame);
        gm.BtHelp = Bt("BtHelp", gm.ShowHelpPanel);
        gm.BtCloseHelp = Bt("BtCloseHelp", gm.CloseHelpPanel);
        gm.scoreObj = Make("scoreObj", root, Vector3.zero, typeof(Text));
        gm.scoreText = gm.scoreObj.GetComponent<Text>();
        gm.heartList = Enumerable.Range(1, 3).Select(i => Make("heart" + i, root, Vector3.zero)).ToList();
        gm.helpPanel = Make("helpPanel", root, Vector3.zero);
        gm.bgStart = Make("bgStart", root, Vector3.zero);
        gm.bg = Make("bg", root, Vector3.zero);
        gm.pause = Make("pause", root, Vector3.zero);
        gm.over = Make("over", root, Vector3.zero);

        gm.player = Make("Player", root, new Vector3(-1, 0), typeof(Player), typeof(PlayerManager), typeof(Rigidbody2D),
            typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource), typeof(SpriteRenderer));
        gm.player.tag = "Player";
        var player = gm.player.GetComponent<Player>();
        player.sprites = Enumerable.Range(0, 3).Select(i => new Sprite { name = "flyer" + i }).ToArray();
        gm.player.GetComponent<SpriteRenderer>().sprite = player.sprites[0];
        player.audioClips = new List<AudioClip> { new AudioClip { name = "dash" }, new AudioClip { name = "hurt" } };

        // The prefabs wait under an inactive parent; a block's top and bottom pipes meet until its Start opens the gap.
        var prefabs = Make("Prefabs", root, Vector3.zero);
        // Under an inactive parent the prefabs get no messages and FindObjectsOfType skips them,
        // while Instantiate gives a copy no parent, so copies are active.
        prefabs.SetActive(false);
        // Each part is named and tagged with the same string. A pipe at y 2.5 with height 5 spans
        // 0 to 5 and the one at -2.5 spans -5 to 0, so they touch at 0, where the 0.5 by 2 gap box
        // sits.
        BoxCollider2D Part(string tag, Transform block, float y, Vector2 size, params Type[] scripts)
        {
            var part = Make(tag, block, new Vector3(0, y), scripts.Append(typeof(BoxCollider2D)).ToArray());
            part.tag = tag;
            var box = part.GetComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = y == 0; // the gap is a trigger, the pipes are solid
            return box;
        }
        Blocks Prefab(string pipe, string gapTag = "Untagged", params Type[] gapScripts)
        {
            var block = Make("Block", prefabs.transform, Vector3.zero, typeof(Blocks)).GetComponent<Blocks>();
            block.top = Part(pipe, block.transform, 2.5f, new Vector2(1, 5)).transform;
            block.bottom = Part(pipe, block.transform, -2.5f, new Vector2(1, 5)).transform;
            var gap = Part(gapTag, block.transform, 0, new Vector2(0.5f, 2), gapScripts);
            // Instantiate redirects fields that point into the original to the copy's parts, so a
            // clone's gap script refers to its own block.
            var speedUp = gap.GetComponent<SpeedUpBlock>();
            var recover = gap.GetComponent<RecoverBlock>();
            if (speedUp != null) speedUp.block = block;
            if (recover != null) recover.block = block;
            return block;
        }
        // At x about 9.89, one unit right of the view's right edge.
        var blocks = Make("Blocks", root, new Vector3(corner.x + 1, 0), typeof(Block_Manager));
        var manager = blocks.GetComponent<Block_Manager>();
        manager.prefab = new List<Blocks>
        {
            Prefab("HurtObstacle", "Recover"), Prefab("HurtObstacle"), Prefab("HurtObstacle", "getScore"),
            Prefab("HurtObstacle", "Untagged", typeof(ScoreBlock)), Prefab("blocks"), Prefab("DeadObstacle"),
            Prefab("HurtObstacle", "ReverseObstacle", typeof(SpeedUpBlock)), Prefab("HurtObstacle", "Untagged", typeof(RecoverBlock)),
        };
        // Only the second prefab's root gets a box of its own; the other blocks have boxes only on
        // their parts.
        var own = manager.prefab[1].gameObject.AddComponent<BoxCollider2D>(); // the Blocks' own trigger
        own.size = new Vector2(0.5f, 2);
        own.isTrigger = true;
        gm.blocks = blocks;

        var canvas = Make("Canvas", root, Vector3.zero, typeof(RectTransform));
        // About 17.78 by 10, the whole view, since corner is half of it.
        canvas.GetComponent<RectTransform>().sizeDelta = (Vector2)corner * 2;
        var bird = Make("Bird", canvas.transform, new Vector3(-3, 0), typeof(RectTransform), typeof(Rigidbody2D),
            typeof(BoxCollider2D), typeof(BirdPhysics), typeof(BirdBehavior), typeof(BirdStateControl));
        bird.tag = "Virus";
        bird.GetComponent<RectTransform>().sizeDelta = new Vector2(1, 1);
        // Host.Physics divides force by mass, so a force of 500 over a 0.02 second frame adds only
        // 0.1 to the velocity.
        bird.GetComponent<Rigidbody2D>().mass = 100;
        bird.GetComponent<BirdPhysics>().canvasRectTransform = canvas.GetComponent<RectTransform>();
        gm.birdStateControl = bird.GetComponent<BirdStateControl>();

        var flyer = Make("Flyer", root, new Vector3(-7, 0), typeof(Player_Controller), typeof(Rigidbody2D),
            typeof(BoxCollider2D), typeof(Animator)).GetComponent<Player_Controller>();
        // Set while the scene is still inactive, so these values are in place before the script's
        // Awake.
        flyer.MaxHp = 3;
        flyer.jumpPower = 50;

        // Awake and OnEnable run down the hierarchy now, and Start waits for the first Host.Step.
        scene.SetActive(true);
        return gm;
    }

    public static void Main()
    {
        var gm = BuildScene();
        var buttons = new[] { gm.BtStart, gm.BtPause, gm.BtPauseStart, gm.BtRestart, gm.BtHelp, gm.BtCloseHelp };
        // Runs Start and the first Update before the first state is shown.
        Host.Step(Frame);
        Show(gm, buttons);
        string line;
        while ((line = System.Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Matched by exact, case-sensitive name after trimming.
            var button = buttons.FirstOrDefault(b => b.name == line);
            if (button != null && !button.gameObject.activeInHierarchy)
            {
                System.Console.WriteLine(line + " is not shown: it cannot be clicked");
                continue;
            }
            if (button != null) button.onClick.Invoke();
            else if (int.TryParse(line, out int frames))
            {
                // Runs n - 1 steps here and the last one at the end of the loop, so "5" gives 5
                // steps, and 0 or a negative number still gives one.
                for (int i = 1; i < frames; i++) Host.Step(Frame);
            }
            else if (System.Enum.TryParse(line, out KeyCode key)) Host.Press(key);
            else
            {
                System.Console.WriteLine(line + " is not a command: a button's name, a key's name or a number of frames");
                continue;
            }
            // Every accepted command ends with one step, so a click's effects show after a frame.
            Host.Step(Frame);
            Show(gm, buttons);
        }
    }

    static void Show(GameManager gm, Button[] buttons)
    {
        var parts = buttons.Select(b => b.gameObject).Concat(gm.heartList)
            .Concat(new[] { gm.helpPanel, gm.bgStart, gm.bg, gm.scoreObj, gm.pause, gm.over, gm.player, gm.blocks });
        var player = gm.player.GetComponent<Player>();
        // The last clip played stays until another is played, so it may come from an earlier
        // frame.
        var sound = player.GetComponent<AudioSource>().played;
        // Only blocks active in the hierarchy are found, so the prefab originals are not counted.
        var blocks = Object.FindObjectsOfType<Blocks>();
        var bird = gm.birdStateControl;
        var flyer = Object.FindObjectOfType<Player_Controller>();
        System.Console.WriteLine($"shown: {string.Join(" ", parts.Where(p => p.activeInHierarchy).Select(p => p.name))}\n" +
            $"  score text \"{gm.scoreText.text}\" | player {player.transform.position} sprite {player.GetComponent<SpriteRenderer>().sprite.name} trigger {player.animator.lastTrigger ?? "-"} clip {(sound == null ? "-" : sound.name)}\n" +
            $"  blocks {blocks.Length}: {string.Join(" ", blocks.Select(b => $"{b.transform.position} speed {b.speed}"))}\n" +
            $"  bird {bird.currentState} {bird.transform.position} | flyer HP {flyer.currentHp} {flyer.transform.position}");
    }
}
