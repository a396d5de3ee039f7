// The start, in place of Unity's player: builds the "prototype" scene in code (what the scene file
// and prefabs would hold), loads it, then runs frames for the commands typed on standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Prototype
{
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
        float[] at = words.Skip(1).Select(float.Parse).ToArray();
        Input.horizontal = words[0] == "right" ? 1 : 0;
        if (words[0] == "swipe")
        {
            // 10フレームで引いて離す
            for (int i = 0; i <= 11; i++)
            {
                Input.touchCount = i <= 10 ? 1 : 0;
                Input.mouseButton = i <= 10;
                Input.mousePosition = new Vector3(at[0] + (at[2] - at[0]) * i / 10, at[1] + (at[3] - at[1]) * i / 10);
                Run(1);
            }
        }
        else if (words[0] == "reload")
        {
            GameSystem.I.LoadScene();
            Run(1);
        }
        else
        {
            Run((int)at[0]);
        }
        Input.horizontal = 0;
    }

    public static void Run(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            Application.Frame();
        }
    }

    public static string State()
    {
        GameObject player = GameObject.Find("Player");
        return $"frame {Time.frameCount} | player {player.transform.position} hp {player.GetComponent<Player>().playerHP}"
            + $" hearts {Application.objects.Count(o => o.name == "Heart" && o.activeSelf)} {player.GetComponent<SpriteRenderer>().color} | "
            + List(o => o.name == "Ground" || o.name.Contains("(Clone)"), o => o.name + " " + o.transform.position) + " | "
            + List(o => o.GetComponent<Text>() != null, o => o.name + "=" + o.GetComponent<Text>().text);
    }

    static string List(Func<GameObject, bool> pick, Func<GameObject, string> show) => string.Join(" ", Application.objects.Where(pick).Select(show));

    // シーンファイルとプレハブが持つもの（シリアライズされたフィールドは名前で入れる）
    public static void Build()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        new GameObject("Ground").transform.position = new Vector3(0, -2);
        new GameObject("ArrowPool");

        GameObject player = Make("Player", "Player", new Vector3(-3, -1), 1);
        Player playerScript = player.AddComponent<Player>();
        Set(playerScript, "hpList", new List<GameObject> { new GameObject("Heart"), new GameObject("Heart"), new GameObject("Heart") });

        GameSystem gameSystem = new GameObject("GameSystem").AddComponent<GameSystem>();
        Set(gameSystem, "stage1Prefab", Prefab(new GameObject("Stage1")));
        Set(gameSystem, "stage2Prefab", Prefab(new GameObject("Stage2")));
        Set(gameSystem, "player", playerScript);
        Set(gameSystem, "debugText", Text("debugText"));

        GameObject enemy = Prefab(Make("Enemy", "Enemy", new Vector3(5, -1), 1));
        enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
        EnemyManager enemyManager = new GameObject("EnemyManager").AddComponent<EnemyManager>();
        Set(enemyManager, "enemyPrefab", enemy.AddComponent<Enemy>());
        Set(enemyManager, "enemyCountText", Text("enemyCountText"));

        GameObject zangeki = Prefab(Make("Zangeki", "Attack", Vector3.zero, 0.4f));
        zangeki.GetComponent<SpriteRenderer>().color = Color.clear;
        zangeki.GetComponent<PolygonCollider2D>().enabled = false;
        InputManager inputManager = new GameObject("InputManager").AddComponent<InputManager>();
        Set(inputManager, "zangekiPrefab", zangeki.AddComponent<ZangekiEffect>());
        Set(inputManager, "linePrefab", Prefab(new GameObject("Line")).AddComponent<Line>());
        inputManager.DebuText = Text("DebuText");
        Set(inputManager, "text", Text("text"));

        Resources.assets["TestPoint"] = Prefab(new GameObject("TestPoint"));
    }

    // スプライトと正方形のコライダーを持つもの
    static GameObject Make(string name, string tag, Vector3 position, float size)
    {
        GameObject obj = new GameObject(name) { tag = tag };
        obj.transform.position = position;
        obj.AddComponent<SpriteRenderer>();
        float half = size / 2;
        obj.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-half, -half), new Vector2(half, -half), new Vector2(half, half), new Vector2(-half, half) };
        return obj;
    }

    static GameObject Prefab(GameObject obj)
    {
        Application.objects.Remove(obj);
        return obj;
    }

    static Text Text(string name) => new GameObject(name).AddComponent<Text>();

    static void Set(object target, string field, object value) => target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
