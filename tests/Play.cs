using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// 每个测试搭一遍示例的场景，存档放在临时目录
public abstract class Play : IDisposable
{
    /// <summary>
    /// Buttons in level order. Index n - 1 is the button for level n.
    /// </summary>
    static readonly string[] LevelButtons = { "First", "Second", "Third", "Forth", "Fifth", "Sixth", "Seventh", "Eighth", "Ninth" };
    protected readonly string data = Path.Combine(Path.GetTempPath(), "chess-test-" + Guid.NewGuid());
    protected Game game;

    /// <summary>
    /// The save path must be set before Game.Build so the game reads and writes saves in this
    /// test's own directory.
    /// </summary>
    protected Play()
    {
        // The variable is process-wide, which is why tests are not run in parallel.
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", data);
        game = Game.Build();
    }

    public void Dispose()
    {
        if (Directory.Exists(data))
            Directory.Delete(data, true);
    }

    protected void Do(params string[] lines)
    {
        foreach (string line in lines)
            game.Run(line);
    }

    // 点击格子 (x, z)
    protected void Click(int x, int z) => game.Run("click " + (10 * x + 5) + " " + (10 * z + 5));

    protected void Move(int x, int z, int toX, int toZ)
    {
        Click(x, z);
        Click(toX, toZ);
        // One second lets the piece finish moving.
        Do("wait 1");
    }

    // 进入第 n 关；layout 不为空时先用示例的方法搭出 "n Test"；存档里解锁前面的关卡
    protected Transform Enter(int n, string layout = null)
    {
        if (layout != null)
            game.AddLevel(n + " Test", layout);
        Directory.CreateDirectory(data);
        // Nine lines, one per level: levels before n are written as "1 1 1" and the rest as "0 0
        // 0". For n = 3 that gives "1 1 1 1", "2 1 1 1", "3 0 0 0" and so on.
        File.WriteAllLines(Path.Combine(data, "Save.txt"), Enumerable.Range(1, 9).Select(i => i + (i < n ? " 1 1 1" : " 0 0 0")));
        // Levels 1-3 are in chapter level1, 4-6 in level2 and 7-9 in level3, because (n + 2) / 3
        // uses integer division.
        Do("press StartToChoose", "press level" + ((n + 2) / 3), "press " + LevelButtons[n - 1]);
        return Level;
    }

    protected Transform Level => game.ui.currentScene;
    protected ChessTotalControl Total => Level.Find("ChessController").GetComponent<ChessTotalControl>();
    protected GameOver Over => Level.GetComponent<GameOver>();
    protected bool Turn => Level.Find("MoveTurn").GetComponent<MoveTurnControl>().turn;
    protected Transform Panel(int i) => Over.gameOver.GetChild(i);
    protected static string Sprite(Transform t) => t.GetComponent<UnityEngine.UI.Image>().sprite.name;

    // 格子上的东西，按位置找
    protected Transform At(int x, int z, string group) => Enumerable.Range(0, Level.Find(group).childCount).Select(Level.Find(group).GetChild)
        .FirstOrDefault(t => t.gameObject.activeSelf && Math.Abs(t.position.x - (10 * x - 45)) < 0.5f && Math.Abs(t.position.z - (10 * z - 45)) < 0.5f);

    /// <summary>
    /// Map cells are named by their world coordinates, for example (5, 4) is "5 -5".
    /// </summary>
    protected Outline Cell(int x, int z) => Level.Find("Map").Find((10 * x - 45) + " " + (10 * z - 45)).GetComponent<Outline>();

    /// <summary>
    /// Outlined cells are listed x first, then z, for example "7,6 8,5 8,7 9,6". Every expected
    /// string here follows that order.
    /// </summary>
    protected string Outlined() => string.Join(" ", Enumerable.Range(0, 100).Where(i => Cell(i / 10, i % 10).enabled).Select(i => i / 10 + "," + i % 10));
}
