using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class JobTests
{
    public JobTests()
    {
        Application.scenes["prototype"] = Prototype.Build;
        Application.LoadLevel("prototype");
    }

    static List<T> All<T>()
    {
        return Application.objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();
    }

    static Player Player
    {
        get { return All<Player>()[0]; }
    }

    [Fact]
    public void StartAnswersEachCommandWithState()
    {
        Console.SetIn(new StringReader("wait 1\nreload\n"));
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Prototype.Main();
        string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
        Assert.Equal(2, lines.Length);
        Assert.All(lines, line => Assert.Contains("player (-3.0, -1.0, 0.0) hp 3 hearts 3", line));
    }

    [Fact]
    public void EnemiesComeEveryFourSecondsTenInAll()
    {
        HashSet<Enemy> spawned = new HashSet<Enemy>();
        for (int frame = 1; frame <= 3000; frame++)
        {
            Prototype.Run(1);
            spawned.UnionWith(All<Enemy>());
            if (frame == 300 || frame == 540)
            {
                Assert.Equal(frame / 240, spawned.Count);
            }
        }
        Assert.Equal(10, spawned.Count);
    }

    [Fact]
    public void EnemyChasesThePlayer()
    {
        Prototype.Run(300);
        float x = All<Enemy>()[0].GetPosition().x;
        Prototype.Run(1);
        Assert.Equal(x - 0.01f, All<Enemy>()[0].GetPosition().x, 4);
    }

    [Fact]
    public void ContactCostsOneHpAndTheEnemy()
    {
        Prototype.Run(960);
        Assert.Contains("hp 2 hearts 2", Prototype.State());
        Assert.Equal(2, All<Enemy>().Count);
    }

    [Fact]
    public void GameOverAtZeroHp()
    {
        Prototype.Run(1400);
        Assert.Equal("", GameObject.Find("debugText").GetComponent<Text>().text);
        Prototype.Run(40);
        Assert.Equal("GameOver", GameObject.Find("debugText").GetComponent<Text>().text);
        Assert.Equal(Color.clear, Player.GetComponent<SpriteRenderer>().color);
    }

    [Fact]
    public void HoldingRightMovesThePlayerAndReplacesTheGround()
    {
        Prototype.Command("right 40");
        Assert.Contains("player (5.0, -1.0, 0.0)", Prototype.State());
        Assert.Contains("| Stage2(Clone) (8.0, -2.0, 0.0) |", Prototype.State());
        Prototype.Command("right 40");
        Assert.Contains("| Stage1(Clone) (16.0, -2.0, 0.0) |", Prototype.State());
    }

    [Fact]
    public void TouchCountIsShown()
    {
        Input.touchCount = 1;
        Prototype.Run(1);
        Input.touchCount = 0;
        Assert.Equal("今のタッチ数=1", GameObject.Find("DebuText").GetComponent<Text>().text);
    }

    [Fact]
    public void ReloadStartsAfresh()
    {
        Prototype.Run(960);
        Prototype.Command("reload");
        Assert.Contains("hp 3 hearts 3", Prototype.State());
        Assert.Empty(All<Enemy>());
    }

    [Fact]
    public void SakuraGoesAfterEightFrames()
    {
        GameObject sakura = new GameObject("Sakura");
        sakura.AddComponent<Sakura>();
        Prototype.Run(8);
        Assert.True(sakura.live);
        Prototype.Run(1);
        Assert.False(sakura.live);
    }

    [Fact]
    public void ZyuuGoesWhenItsAnimationEnds()
    {
        GameObject zyuu = new GameObject("Zyuu");
        zyuu.AddComponent<Zyuu>();
        Prototype.Run(1);
        Assert.True(zyuu.live);
        zyuu.SendMessage("OnAnimationFinish");
        Assert.False(zyuu.live);
    }
}
