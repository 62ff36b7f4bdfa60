// The engine's part, as Unity plays it (Unity is not rebuilt): the scene and the prefabs, built in code with blank
// placeholder pictures; the frame loop; typed commands as the player's clicks and drags; what is on screen, printed
// each time it changes.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    // Each figure: the name of its prefab, the letter that shows it and the one colour of its placeholder picture.
    static readonly string[] figures = { "caocao", "huangzhong", "machao", "zhangfei", "zhaoyun", "guanyu", "pawn" };
    const string letters = "CHMZYGP";
    static readonly Color[] colours =
    {
        new Color(0.8f, 0.1f, 0.1f), new Color(0.9f, 0.7f, 0.1f), new Color(0.9f, 0.9f, 0.9f), new Color(0.2f, 0.2f, 0.2f),
        new Color(0.2f, 0.4f, 0.9f), new Color(0.1f, 0.6f, 0.2f), new Color(0.6f, 0.4f, 0.2f)
    };

    public readonly MoveController game;
    readonly ConcurrentQueue<string> typed = new ConcurrentQueue<string>();
    Vector3? release;
    string shown;

    // A new scene, as Unity's would hold it.
    public Host()
    {
        MonoBehaviour.NewScene();
        MoveController.instance = null;
        Application.quitRequested = false;
        Prefab(figures[0], MoveController.ItemType.Big, 4, 4, 0);
        for (int figure = 1; figure <= 5; figure++)
        {
            Prefab(figures[figure] + "_v", MoveController.ItemType.Vertical, 2, 4, figure);
            Prefab(figures[figure] + "_h", MoveController.ItemType.Horizontal, 4, 2, figure);
        }
        Prefab(figures[6], MoveController.ItemType.Samll, 2, 2, 6);
        Resources.Add("content", new TextAsset(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "content.json"))));

        GameObject main = new GameObject { name = "MoveController" };
        main.AddComponent<AudioSource>();
        main.AddComponent<Example>();
        game = main.AddComponent<MoveController>();
        game.aaaaaa = Ui<Text>();
        game.guaqia = Ui<Text>();
        game.steps = Ui<Text>();
        game.WinText = Ui<Text>();
        game.BeginUI = Panel(true);
        game.win = Panel(false);
        game.UILoading = Panel(false);
        game.AIPanel = Panel(false);
        game.AIbutton = Panel(true);
        game.down = Ui<Dropdown>();
        game.down.captionText = Ui<Text>();
        game.GridPraent = Enumerable.Range(0, 20).Select(i => Ui<Image>()).ToArray();
        game.pop = new AudioClip();
        game.pop2 = new AudioClip();
        game.Items = new List<Transform>();
    }

    static void Prefab(string name, MoveController.ItemType size, int width, int height, int figure)
    {
        GameObject prefab = new GameObject { name = name };
        prefab.AddComponent<Item>().size = size;
        prefab.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        Texture2D picture = new Texture2D(width, height);
        picture.SetPixels(0, 0, width, height, Enumerable.Repeat(colours[figure], width * height).ToArray());
        prefab.AddComponent<SpriteRenderer>().sprite = Sprite.Create(picture, new Rect(Vector2.zero, new Vector2(width, height)), new Vector2(0.5f, 0.5f));
        Resources.Add(name, prefab);
    }

    static T Ui<T>() where T : Component, new() => new GameObject().AddComponent<T>();

    static GameObject Panel(bool active)
    {
        GameObject panel = new GameObject();
        panel.SetActive(active);
        return panel;
    }

    public void Type(string line) => typed.Enqueue(line);

    // A typed line or a drag's release still to come.
    public bool Busy => !typed.IsEmpty || release != null;

    // One frame: a drag's release or the next typed line, as the player's hand on what the last frame showed, then
    // the scripts' frame.
    public void Frame()
    {
        if (release != null)
        {
            Input.mousePosition = release.Value;
            Input.buttonUp = 0;
            release = null;
        }
        else if (MonoBehaviour.clock > 0 && typed.TryDequeue(out string line))
            Apply(line);
        MonoBehaviour.Frame(1 / 60f);
        string screen = Screen();
        if (screen != shown)
            Console.WriteLine((shown = screen) + "\n");
    }

    void Apply(string line)
    {
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "pick": game.down.value = int.Parse(words[1]); return;
                case "begin": game.Begin(); return;
                case "drag":
                    int[] numbers = words.Skip(1).Select(int.Parse).ToArray();
                    Vector3 to = new Vector3(numbers[0] + numbers[2], numbers[1] + numbers[3], 0);
                    Input.mousePosition = new Vector3(numbers[0], numbers[1], 0);
                    Input.buttonDown = 0;
                    release = to;
                    return;
                case "ai": game.AIButton(); return;
                case "step": game.ToChangeAILevel(int.Parse(words[1])); return;
                case "next": game.NextCheckpoint(); return;
                case "back": game.BackMain(); return;
                case "quit": game.CloseApp(); return;
            }
        }
        catch (Exception e)
        {
            // As in Unity, an error in a click is logged and the game goes on.
            Debug.Log(e);
            return;
        }
        Console.WriteLine("unknown: " + line);
    }

    public string Screen()
    {
        List<string> lines = new List<string>();
        if (game.BeginUI.activeSelf)
        {
            lines.Add(game.down.captionText.text);
            lines.AddRange(game.down.options.Select((option, i) => "  " + i + " " + option.text));
        }
        else
        {
            lines.Add(game.guaqia.text + "  " + game.steps.text);
            for (int y = 5; y >= -3; y -= 2)
                lines.Add(string.Concat(new[] { -3, -1, 1, 3 }.Select(x => Cell(x, y))));
        }
        if (game.win.activeSelf)
            lines.Add(game.WinText.text);
        if (game.AIPanel.activeSelf)
        {
            if (game.UILoading.activeSelf)
                lines.Add("loading");
            else
                for (int row = 0; row < 5; row++)
                    lines.Add("AI " + string.Concat(game.GridPraent.Skip(row * 4).Take(4).Select(Letter)));
        }
        if (game.aaaaaa.text != "")
            lines.Add(game.aaaaaa.text);
        return string.Join("\n", lines);
    }

    // The type of the piece that covers the cell centred at x, y; '.' where empty.
    static char Cell(int x, int y)
    {
        Collider2D piece = Physics2D.Raycast(new Vector2(x, y), Vector2.zero).collider;
        return piece == null ? '.' : piece.GetComponent<Item>().type[0];
    }

    static char Letter(Image cell) =>
        cell.sprite == null ? '.' : letters[Array.IndexOf(colours, cell.sprite.texture.GetPixels(0, 0, 1, 1)[0])];

    // The game: a frame about every 1/60 s until Application.Quit or the end of standard input.
    public static void Main()
    {
        Host host = new Host();
        bool ended = false;
        new Thread(() =>
        {
            for (string line; (line = Console.ReadLine()) != null;)
                host.Type(line);
            ended = true;
        }) { IsBackground = true }.Start();
        while (!Application.quitRequested && !(ended && !host.Busy))
        {
            host.Frame();
            Thread.Sleep(1000 / 60);
        }
    }
}
