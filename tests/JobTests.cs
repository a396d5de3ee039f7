/*
 * xUnit tests drive the prototype through the same Command and State calls that Main uses, and
 * check the printed text or the components in the scene list. Each test starts from a freshly
 * loaded scene. Time.frameCount and the Input fields are static, and LoadLevel does not reset
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class JobTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so this constructor reloads the scene before every
    /// test.
    /// </summary>
    public JobTests()
    {
        Application.scenes["prototype"] = Prototype.Build;
        Application.LoadLevel("prototype");
    }

    /// <summary>
    /// This searches only the scene list, so prefabs removed by Build are never counted.
    /// </summary>
    static List<T> All<T>() => Application.objects.Select(o => o.GetComponent<T>()).Where(c => c != null).ToList();

    static string Enter(string command)
    {
        Prototype.Command(command);
        return Prototype.State();
    }

    [Fact]
    public void StartAnswersEachCommandWithState()
    {
        // Two input lines mean exactly two commands. Main then reads null and returns, so the
        // pattern expects exactly two State lines.
        Console.SetIn(new StringReader("wait 1\nreload\n"));
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Prototype.Main();
        Assert.Matches("^(frame .* player \\(-3.0, -1.0, 0.0\\) hp 3 hearts 3 .*\n){2}$", output.ToString());
    }

    [Fact]
    public void EnemiesComeEveryFourSecondsTenInAll()
    {
        HashSet<Enemy> spawned = new HashSet<Enemy>();
        for (int frame = 1; frame <= 3000; frame++)
        {
            Enter("wait 1");
            spawned.UnionWith(All<Enemy>());
            // The check runs 60 frames after each 240-frame mark. Frame 300 expects 1 enemy, frame
            // 540 expects 2, and from frame 2460 on the count stays at 10.
            Assert.True(frame % 240 != 60 || spawned.Count == Math.Min(frame / 240, 10));
        }
        Assert.Equal(10, spawned.Count);
    }

    [Fact]
    public void EnemyChasesThePlayer()
    {
        Enter("wait 300");
        float x = All<Enemy>()[0].GetPosition().x;
        Enter("wait 1");
        // One more frame moves the enemy 0.01 further left, compared to 4 decimal places.
        Assert.Equal(x - 0.01f, All<Enemy>()[0].GetPosition().x, 4);
    }

    [Fact]
    public void ContactCostsOneHpAndTheEnemy()
    {
        // After 960 frames one contact has happened: one hp and one heart are lost, and that enemy
        // is gone.
        Assert.Contains("hp 2 hearts 2", Enter("wait 960"));
        Assert.Equal(2, All<Enemy>().Count);
    }

    [Fact]
    public void GameOverAtZeroHp()
    {
        Assert.Contains("debugText= ", Enter("wait 1400"));
        Assert.Contains("hp 0 hearts 0 RGBA(0, 0, 0, 0) |", Enter("wait 40"));
        Assert.Contains("debugText=GameOver", Prototype.State());
    }

    [Fact]
    public void HoldingRightMovesThePlayerAndReplacesTheGround()
    {
        // Forty frames of "right" move the player from x = -3 to x = 5, which is 0.2 per frame.
        Assert.Contains("player (5.0, -1.0, 0.0) hp 3 hearts 3 RGBA(1, 1, 1, 1) | Stage2(Clone) (8.0, -2.0, 0.0) |", Enter("right 40"));
        Assert.Contains("| Stage1(Clone) (16.0, -2.0, 0.0) |", Enter("right 40"));
    }

    [Fact]
    public void SwipeLeavesASlashAtEachLine()
    {
        Assert.Contains("Ground (0.0, -2.0, 0.0) Zangeki(Clone) (4.0, 0.0, 0.0) Zangeki(Clone) (4.0, -0.2, 0.0)", Enter("swipe 4 0 4 -2"));
        List<ZangekiEffect> slashes = All<ZangekiEffect>();
        // Eleven slashes are made, one for each frame the button is held.
        Assert.Equal(11, slashes.Count);
        Assert.All(slashes, slash => Assert.Equal(40, slash.transform.eulerAngles.z, 3));
        Enter("wait 1");
        Assert.Equal((Color.white, Color.clear), (slashes[0].GetComponent<SpriteRenderer>().color, slashes[10].GetComponent<SpriteRenderer>().color));
        // Within 11 more frames every slash has left the scene list.
        Assert.DoesNotContain("Zangeki", Enter("wait 11"));
    }

    [Fact]
    public void SlashAcrossAnEnemyCutsItInTwo()
    {
        Enter("wait 340");
        Enter("swipe 2 0 2 -2");
        // A cut at x = 2 misses the enemy. The cut at x = 4 splits it into two pieces and leaves
        // two TestPoint clones.
        Assert.Contains("Ground (0.0, -2.0, 0.0) Enemy(Clone) (3.8, -1.0, 0.0) |", Enter("wait 12"));
        Enter("swipe 4 0 4 -2");
        Assert.Contains("Ground (0.0, -2.0, 0.0) Enemy(Clone) piece (3.6, -1.1, 0.0) Enemy(Clone) piece (3.6, -1.1, 0.0)"
            + " TestPoint(Clone) (4.0, 0.8, 0.0) TestPoint(Clone) (4.0, -2.8, 0.0) |", Enter("wait 12"));
    }

    [Fact]
    public void TouchCountIsShown()
    {
        Input.touchCount = 1;
        Application.Frame();
        // "wait 0" runs no frames, so the text written by the frame above is still shown.
        Assert.Contains("DebuText=今のタッチ数=1", Enter("wait 0"));
    }

    [Fact]
    public void ReloadStartsAfresh()
    {
        Enter("wait 960");
        // Reloading after damage brings back full hp, three hearts and a scene with only Ground.
        Assert.Contains("hp 3 hearts 3 RGBA(1, 1, 1, 1) | Ground (0.0, -2.0, 0.0) |", Enter("reload"));
    }

    [Fact]
    public void SakuraGoesAfterEightFrames()
    {
        // An object added after the load gets Start on its next frame.
        GameObject sakura = new GameObject("Sakura");
        sakura.AddComponent<Sakura>();
        Enter("wait 8");
        Assert.True(sakura.live);
        Enter("wait 1");
        Assert.False(sakura.live);
    }

    [Fact]
    public void ZyuuGoesWhenItsAnimationEnds()
    {
        GameObject zyuu = new GameObject("Zyuu");
        zyuu.AddComponent<Zyuu>();
        Enter("wait 1");
        Assert.True(zyuu.live);
        zyuu.SendMessage("OnAnimationFinish");
        Assert.False(zyuu.live);
    }
}
