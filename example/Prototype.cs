// The start, in place of Unity's player: loads the "prototype" scene and runs frames for typed commands.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Prototype
{
    /// <summary>
    /// Main runs until Console.ReadLine returns null at the end of input, and writes one State line
    /// after each command. The first line is written only after that command's frames have run.
    /// </summary>
    public static void Main()
    {
        Application.scenes["prototype"] = Build;
        Application.LoadLevel("prototype");
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Command(line);
            Console.WriteLine(State());
        }
    }

    public static void Command(string line)
    {
        string[] words = line.Split(' ');
        // Every word after the first is parsed with float.Parse before anything else runs. An
        // argument that is not a number throws before any frame advances. A command with no
        // number, such as "wait" alone, fails later when at[0] is read.
        float[] at = words.Skip(1).Select(float.Parse).ToArray();
        if (words[0] == "reload")
        {
            GameSystem.I.LoadScene();
        }
        // 10フレーム引いて離す
        int frames = words[0] == "swipe" ? 12 : words[0] == "reload" ? 1 : (int)at[0];
        // The command word picks the frame count. "swipe" runs 12 frames and "reload" runs 1
        // frame. Any other word, such as "wait 300" or "right 40", runs at[0] frames, and "wait 0"
        // runs none.
        for (int i = 0; i < frames; i++)
        {
            Input.horizontal = words[0] == "right" ? 1 : 0;
            // The button is held for i = 0 to 10, which is 11 frames. The twelfth frame runs with
            // the button up, so the game sees the release.
            Input.mouseButton = words[0] == "swipe" && i <= 10;
            Input.touchCount = Input.mouseButton ? 1 : 0;
            if (Input.mouseButton)
            {
                // The pointer moves in a straight line from (at[0], at[1]) at i = 0 to (at[2],
                // at[3]) at i = 10. For "swipe 4 0 4 -2", i = 5 gives (4, -1).
                Input.mousePosition = new Vector3(at[0] + (at[2] - at[0]) * i / 10, at[1] + (at[3] - at[1]) * i / 10);
            }
            Application.Frame();
        }
        // Horizontal is cleared here so that holding "right" does not carry over into the next
        // command.
        Input.horizontal = 0;
    }

    /// <summary>
    /// State fails with a NullReferenceException if no active object named "Player" exists. Ground,
    /// clones and Text objects are listed in the order they sit in Application.objects.
    /// </summary>
    public static string State()
    {
        GameObject player = GameObject.Find("Player");
        return $"frame {Time.frameCount} | player {player.transform.position} hp {player.GetComponent<Player>().playerHP}"
            + $" hearts {Application.objects.Count(o => o.name == "Heart" && o.activeSelf)} {player.GetComponent<SpriteRenderer>().color} | "
            + List(o => o.name == "Ground" || o.name.Contains("(Clone)"), o => o.name + " " + o.transform.position) + " | "
            + List(o => o.GetComponent<Text>() != null, o => o.name + "=" + o.GetComponent<Text>().text);
    }

    static string List(Func<GameObject, bool> pick, Func<GameObject, string> show) => string.Join(" ", Application.objects.Where(pick).Select(show));

    // シーンとプレハブ
    public static void Build()
    {
        // Objects are created in the order State lists them. Prefab objects are taken out of the
        // scene list, so Frame and GameObject.Find skip them, but they can still be copied with
        // Instantiate.
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Ground").transform.position = new Vector3(0, -2);
        new GameObject("ArrowPool");
        Player player = Make("Player", "Player", new Vector3(-3, -1), 1).AddComponent<Player>();
        // The player receives three Heart objects, matching the "hearts 3" count that State
        // reports at the start.
        Set(player, "hpList", new List<GameObject> { new GameObject("Heart"), new GameObject("Heart"), new GameObject("Heart") });
        Set(new GameObject("GameSystem").AddComponent<GameSystem>(), "stage1Prefab", Prefab(new GameObject("Stage1")),
            "stage2Prefab", Prefab(new GameObject("Stage2")), "player", player, "debugText", Text("debugText"));

        GameObject enemy = Prefab(Make("Enemy", "Enemy", new Vector3(5, -1), 1));
        // A gravity scale of 0 keeps the enemy prefab, and every clone made from it, from falling
        // in the frame loop.
        enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
        Set(new GameObject("EnemyManager").AddComponent<EnemyManager>(), "enemyPrefab", enemy.AddComponent<Enemy>(), "enemyCountText", Text("enemyCountText"));

        // The slash prefab is a 0.4-wide square. It starts invisible (Color.clear) and with its
        // collider disabled.
        GameObject zangeki = Prefab(Make("Zangeki", "Attack", Vector3.zero, 0.4f));
        zangeki.GetComponent<SpriteRenderer>().color = Color.clear;
        zangeki.GetComponent<PolygonCollider2D>().enabled = false;
        Set(new GameObject("InputManager").AddComponent<InputManager>(), "zangekiPrefab", zangeki.AddComponent<ZangekiEffect>(),
            "linePrefab", Prefab(new GameObject("Line")).AddComponent<Line>(), "DebuText", Text("DebuText"), "text", Text("text"));
        // TestPoint is reachable only through Resources.Load("TestPoint"), not by scene lookup.
        Resources.assets["TestPoint"] = Prefab(new GameObject("TestPoint"));
    }

    static GameObject Make(string name, string tag, Vector3 position, float size)
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = position;
        obj.AddComponent<SpriteRenderer>();
        float half = size / 2;
        // The collider is a square of side size, centred on the object. For size 1 the corners are
        // (±0.5, ±0.5).
        obj.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-half, -half), new Vector2(half, -half), new Vector2(half, half), new Vector2(-half, half) };
        return obj;
    }

    static GameObject Prefab(GameObject obj)
    {
        Application.objects.Remove(obj);
        return obj;
    }

    static Text Text(string name) => new GameObject(name).AddComponent<Text>();

    /// <summary>
    /// Set takes name/value pairs and sets instance fields, private ones included, on the target's
    /// runtime type. An unknown name makes GetField return null, which throws here. An odd number
    /// of arguments throws IndexOutOfRangeException.
    /// </summary>
    static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
