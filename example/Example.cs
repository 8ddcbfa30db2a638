// Plays the game from console commands: builds the scene, wires it and steps the engine, as Unity would (see README.md).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Example
{
    public CanvasMgr canvas;

    public GameMgr game;

    /// <summary>
    /// The ButtonEvent on Button_Right under canvas_game; Hold presses and releases it directly,
    /// skipping the on-screen check that Do makes.
    /// </summary>
    public ButtonEvent button;

    /// <summary>
    /// The starting platform, left Untagged so that searches for Map skip it; Distances puts it at
    /// the front of its list by hand.
    /// </summary>
    private readonly GameObject start;

    private readonly GameObject[] canvases;

    /// <summary>
    /// Every Text made by Label, in making order; Screen prints each one after the name of the
    /// canvas it sits under.
    /// </summary>
    private readonly List<Text> labels = new();

    /// <summary>
    /// Echoes each input line after "&gt; " and then prints what Do returns; the loop ends at end
    /// of input, or once Application.quitting has set the flag, which is checked before the next
    /// line is read.
    /// </summary>
    public static void Main()
    {
        var quit = false;
        Application.quitting += () => quit = true;
        var example = new Example();
        Console.WriteLine(example.Screen());
        string line;
        while (!quit && (line = Console.ReadLine()) != null) {
            Console.WriteLine("> " + line);
            Console.WriteLine(example.Do(line));
        }
    }

    // A platform's pivot is at its top centre; y 0 is the platforms' top.
    public Example()
    {
        canvas = (CanvasMgr)new GameObject("CanvasMgr").AddComponent(typeof(CanvasMgr));
        game = (GameMgr)new GameObject("GameMgr").AddComponent(typeof(GameMgr));
        new GameObject("DataMgr").AddComponent(typeof(DataMgr));
        // Top first: a button acts only while no canvas before its own is visible.
        canvases = new[] {
            canvas.canvas_enter = Make("canvas_enter"), canvas.canvas_privacy = Make("canvas_privacy"),
            canvas.canvas_suspend = Make("canvas_suspend"), canvas.canvas_gameover = Make("canvas_gameover"),
            canvas.canvas_home = Make("canvas_home"), canvas.canvas_game = Make("canvas_game"),
        };
        game.curscore_text_game = Label(canvas.canvas_game);
        game.bestscore_text_game = Label(canvas.canvas_game);
        game.curscore_text_over = Label(canvas.canvas_gameover);
        game.bestscore_text_over = Label(canvas.canvas_gameover);
        button = (ButtonEvent)Make("Button_Right", canvas.canvas_game).AddComponent(typeof(ButtonEvent));
        game.map = Make("map");
        game.mappos = Make("mappos", game.map);
        // Start is centred at x -2 inside mappos and its anchor sits 0.5 to the right, so the
        // first stick's foot is at x -1.5.
        start = Make("start", game.mappos, -2f);
        Make("anchor", start, 0.5f);
        game.playerpos = Make("playerpos", game.map, -1.7f, 0.4f);
        game.stickpos = Make("stickpos", game.map);
        Box(Make("Limit", null, -2f, 0.4f), 0.4f, 0.5f).AddComponent(typeof(Limit));
        // The prefabs, under an inactive holder so that tag searches don't find them.
        var prefabs = Make("prefabs");
        prefabs.SetActive(value: false);
        // A box 1 wide and 0.02 tall with its pivot at the top centre; the anchor is added first
        // and the centre mark second, and Distances reads them as GetChild(0) and GetChild(1).
        game.mapprefab = Box(Make("platform", prefabs, 1f, 0f, "Map"), 1f, 0.02f);
        Make("anchor", game.mapprefab, 0.5f);
        Box(Make("center", game.mapprefab, 0f, 0f, "Center"), 0.2f, 0.02f);
        game.playerprefab = Box(Make("player", prefabs, 0f, 0f, "Player"), 0.3f, 0.6f);
        game.playerprefab.AddComponent(typeof(Animator));
        game.playerprefab.AddComponent(typeof(PlayerControl));
        game.stickprefab = Make("stick", prefabs, 0f, 0f, "Stick");
        game.stickprefab.AddComponent(typeof(StickControl));
        // The head sits at local y 0.5, so it is half the stick's y scale above the foot; Screen
        // prints that half as the stick's length.
        Box(Make("head", game.stickprefab, 0f, 0.5f), 0.04f, 0.04f).AddComponent(typeof(StickHeadControl));
        // One step sends Start to every script now active; the prefabs' scripts stay unstarted
        // because their holder is inactive.
        Engine.Step();
    }

    private static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        var g = new GameObject(name) { tag = tag };
        g.transform.parent = parent?.transform;
        g.transform.localPosition = new Vector3(x, y, 0f);
        return g;
    }

    private static GameObject Box(GameObject g, float width, float height)
    {
        ((Collider2D)g.AddComponent(typeof(Collider2D))).size = new Vector3(width, height, 0f);
        return g;
    }

    private Text Label(GameObject parent)
    {
        var text = (Text)Make("Text", parent).AddComponent(typeof(Text));
        labels.Add(text);
        return text;
    }

    /// <summary>
    /// When canvas_enter and canvas_home are both active, home's buttons are refused until enter is
    /// pressed, because canvas_enter comes earlier in canvases.
    /// </summary>
    public bool OnScreen(GameObject c) => c.activeSelf && canvases.TakeWhile(o => o != c).All(o => !o.activeSelf);

    /// <summary>
    /// The routes are rebuilt on every call because the suspend button's canvas depends on the
    /// current state: while canvas_suspend is on screen, suspend is pressed there, otherwise on
    /// canvas_game. The hold entry parses its step count only when pressed, after the screen check.
    /// </summary>
    public string Do(string command)
    {
        var words = command.Split(' ');
        var routes = new Dictionary<string, (GameObject screen, Action press)> {
            ["enter"] = (canvas.canvas_enter, canvas.Enter),
            ["privacy"] = (canvas.canvas_home, canvas.ToPrivacy),
            ["close"] = (canvas.canvas_privacy, canvas.ClosePrivacy),
            ["start"] = (canvas.canvas_home, canvas.GameStart),
            ["hold"] = (canvas.canvas_game, () => Hold(int.Parse(words[1]))),
            ["suspend"] = (OnScreen(canvas.canvas_suspend) ? canvas.canvas_suspend : canvas.canvas_game, canvas.Suspend),
            ["again"] = (canvas.canvas_gameover, canvas.Again),
            ["home"] = (canvas.canvas_gameover, canvas.BackHome),
            ["quit"] = (canvas.canvas_home, canvas.Quit),
        };
        if (!routes.TryGetValue(words[0], out var route)) return "unknown command: " + command;
        if (!OnScreen(route.screen)) return words[0] + ": that button isn't on screen";
        route.press();
        // The pressed button's effects get 300 steps to play out before the screen is read; at a
        // fixedDeltaTime of 0.02 that is 6 seconds of game time.
        for (int i = 0; i < 300; i++) Engine.Step();
        return Screen();
    }

    /// <summary>
    /// The engine is stepped steps times with the button held; unlike Do, nothing is stepped after
    /// the release.
    /// </summary>
    public void Hold(int steps)
    {
        button.Down();
        for (int i = 0; i < steps; i++) Engine.Step();
        button.Up();
    }

    // From the next stick's foot: the next platform's near edge, centre mark and far edge.
    public float[] Distances()
    {
        // Start comes first, then the active Map platforms in scene order; the platform prefab is
        // not found because its holder is inactive.
        var platforms = new[] { start }.Concat(GameObject.FindGameObjectsWithTag("Map")).Select(p => p.transform).ToList();
        var x = GameObject.FindGameObjectWithTag("Player").transform.position.x;
        // k is the first platform whose right edge is past the player, the one the player stands
        // on; foot is that edge and far is the next platform's right edge.
        var k = platforms.FindIndex(p => p.GetChild(0).position.x > x);
        float foot = platforms[k].GetChild(0).position.x, far = platforms[k + 1].GetChild(0).position.x;
        // The near edge mirrors the far edge about the pivot: with foot at -1.5 and a next
        // platform at x 1 whose right edge is at 1.5, the result is 2, 2.5 and 3.
        return new[] { 2 * platforms[k + 1].position.x - far - foot, platforms[k + 1].GetChild(1).position.x - foot, far - foot };
    }

    public string Screen()
    {
        // Each active canvas gets a line, top first, even when a canvas above covers it, followed
        // by its labels' texts, each after two spaces.
        var lines = canvases.Where(c => c.activeSelf).Select(c => c.name + string.Concat(labels.Where(t => t.transform.parent.gameObject == c).Select(t => "  " + t.text))).ToList();
        if (canvas.canvas_game.activeSelf) {
            var player = GameObject.FindGameObjectWithTag("Player").transform.position;
            var stick = GameObject.FindGameObjectsWithTag("Stick").LastOrDefault()?.transform;
            lines.Add($"player at ({player.x:0.00}, {player.y:0.00})" + (stick == null ? "" : $", stick {stick.localScale.y / 2:0.00} long"));
        }
        // Distances are added only while canvas_game itself is on screen, not while game over or
        // suspend covers it.
        if (OnScreen(canvas.canvas_game)) {
            var d = Distances();
            lines.Add($"next platform from the stick's foot: near edge {d[0]:0.00}, centre mark {d[1]:0.00}, far edge {d[2]:0.00}");
        }
        return string.Join("\n", lines);
    }
}
