using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class EndTests : Play
{
    string[] Save() => File.ReadAllLines(Path.Combine(data, "Save.txt"));

    void WinLevelOne()
    {
        Enter(1);
        Move(8, 6, 8, 5);
        Do("wait 4");
    }

    [Fact]
    public void WinShowsThreeStarsSavesThemAndOpensTheNextLevel()
    {
        Enter(1);
        Move(8, 6, 8, 5);
        Assert.True(Over.over);
        Assert.True(Total.isPause);
        Assert.False(Panel(0).gameObject.activeSelf);
        Do("wait 1");
        Assert.Equal("starBright", Sprite(Panel(0)));
        Assert.False(Panel(1).gameObject.activeSelf);
        Do("wait 3");
        Assert.Equal(new[] { "starBright", "starBright", "starBright", "success" }, Enumerable.Range(0, 4).Select(i => Sprite(Panel(i))));
        Assert.True(Over.reset.gameObject.activeSelf);
        Assert.Equal("successSound", Level.GetComponent<AudioSource>().clip.name);
        Assert.True(Level.GetComponent<AudioSource>().enabled);
        Do("press Back");
        Assert.True(game.ui.choose.gameObject.activeSelf);
        Assert.Equal("1 1 1 1", Save()[0]);
        Assert.True(game.levelRecord.levels[1].GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.False(game.levelRecord.levels[1].Find("Mask").gameObject.activeSelf);
        Assert.True(game.levelRecord.nextButtons[0].gameObject.activeSelf);
        Assert.False(game.levelRecord.levels[2].GetComponent<UnityEngine.UI.Button>().enabled);
    }

    [Fact]
    public void RockOnTheGoalLoses()
    {
        Enter(1);
        Move(7, 5, 8, 5);
        Assert.Equal(1, Total.array[9, 5]);
        Do("wait 2");
        Assert.Equal(new[] { "starDim", "starDim", "starDim", "failed" }, Enumerable.Range(0, 4).Select(i => Sprite(Panel(i))));
        Assert.Equal(0, game.levelRecord.record[0, 0]);
        Do("press Back");
        Assert.Equal("1 0 0 0", Save()[0]);
        Assert.False(game.levelRecord.levels[1].GetComponent<UnityEngine.UI.Button>().enabled);
    }

    [Fact]
    public void TakenGeneralLoses()
    {
        Enter(1);
        Move(2, 9, 1, 9);
        Do("wait 7");
        Assert.False(Over.chessJ.gameObject.activeSelf);
        Assert.True(Over.over);
        Assert.True(Total.isPause);
        Assert.Equal(new[] { "starDim", "starDim", "starDim", "failed" }, Enumerable.Range(0, 4).Select(i => Sprite(Panel(i))));
        Assert.True(Over.back.gameObject.activeSelf);
    }

    [Fact]
    public void TargetShowsAndHidesTheHint()
    {
        Enter(1);
        Transform target = Over.target;
        Assert.True(target.gameObject.activeSelf);
        Do("press Target");
        Assert.True(target.Find("Hint").gameObject.activeSelf);
        Assert.Equal("targetOn", Sprite(target));
        Do("press Target");
        Assert.False(target.Find("Hint").gameObject.activeSelf);
        Assert.Equal("targetOff", Sprite(target));
        Assert.True(target.Find("Goal").gameObject.activeSelf);
    }

    [Fact]
    public void ResetBringsBackTheFirstLayout()
    {
        WinLevelOne();
        Transform piece = At(8, 5, "Chess"), rock = At(8, 4, "Stones");
        Do("press Reset");
        Assert.False(Over.gameOver.gameObject.activeSelf);
        Assert.Equal(piece, At(8, 6, "Chess"));
        Assert.Equal(rock, At(8, 5, "Stones"));
        Assert.Equal(0, Total.moveCount);
        Assert.Equal(0, Total.hitCount);
        Assert.False(Total.isPause);
        Assert.Null(game.scenes.Find("1 Rocks(Clone)"));
        Move(7, 5, 7, 4);
        Assert.Equal(1, Total.moveCount);
    }

    [Fact]
    public void NextLevelOpensLevelTwo()
    {
        WinLevelOne();
        Transform first = Level;
        Do("press NextLevel");
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal("2 Strike", Level.name);
        Assert.True(Level.gameObject.activeSelf);
        Do("press Pause");
        Assert.True(Total.isPause);
        Do("press BackToLevel");
        Assert.False(Level.gameObject.activeSelf);
    }

    [Fact]
    public void PauseResumeAndBackToTheChoice()
    {
        Enter(1);
        Do("press Pause");
        Assert.True(game.ui.pauseMask.gameObject.activeSelf);
        Assert.False(game.ui.pause.gameObject.activeSelf);
        Assert.True(game.center.GetComponent<CameraControl>().isPause);
        Do("press PauseStart");
        Assert.False(Total.isPause);
        Assert.False(game.ui.pauseMask.gameObject.activeSelf);
        Click(8, 6);
        Do("press Pause");
        Assert.False(Total.isPause);
        Click(8, 6);
        Move(8, 6, 8, 7);
        Do("press Pause", "press BackToLevel");
        Assert.True(game.ui.choose.gameObject.activeSelf);
        Assert.False(Level.gameObject.activeSelf);
        Assert.Equal(0, Total.moveCount);
        Assert.True(game.center.GetComponent<CameraControl>().auto);
    }

    [Fact]
    public void LevelFourIsWonByTakingTheRedGeneral()
    {
        Enter(4, "B2 0 0, R7 0 5, o 9 9");
        Move(0, 0, 0, 5);
        Do("wait 4");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { game.levelRecord.record[3, 0], game.levelRecord.record[3, 1], game.levelRecord.record[3, 2] });
        Assert.Equal("success", Sprite(Panel(3)));
    }

    [Fact]
    public void LevelSixIsWonWhenEveryEnemyIsGone()
    {
        Enter(6, "B2 0 0, R1 0 5, R1 9 9");
        Move(0, 0, 0, 5);
        Do("wait 2");
        Assert.False(Over.over);
        Move(0, 5, 9, 5);
        Do("wait 2");
        Move(9, 5, 9, 9);
        Do("wait 4");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { game.levelRecord.record[5, 0], game.levelRecord.record[5, 1], game.levelRecord.record[5, 2] });
    }

    [Fact]
    public void LevelSevenIsWonOnTheGoalCell()
    {
        Enter(7, "B1 7 4, R1 0 9");
        Move(7, 4, 8, 4);
        Do("wait 2");
        Assert.False(Over.over);
        Move(8, 4, 9, 4);
        Do("wait 4");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { game.levelRecord.record[6, 0], game.levelRecord.record[6, 1], game.levelRecord.record[6, 2] });
    }

    [Fact]
    public void SaveFileIsMadeOnFirstStartAndReadBackAtTheNext()
    {
        Do("press StartToChoose");
        Assert.Equal(Enumerable.Range(1, 9).Select(i => i + " 0 0 0"), Save());
        File.WriteAllLines(Path.Combine(data, "Save.txt"), Enumerable.Range(1, 9).Select(i => i + (i == 2 ? " 1 1 1" : " 0 0 0")));
        game = Game.Build();
        Do("press StartToChoose");
        Assert.Equal(1, game.levelRecord.record[1, 2]);
        Assert.True(game.levelRecord.levels[2].GetComponent<UnityEngine.UI.Button>().enabled);
        Assert.False(game.levelRecord.levels[1].GetComponent<UnityEngine.UI.Button>().enabled);

        // 截断的存档：缺的行当作未通关，第一关照样打开，新的三星照样写回
        File.WriteAllLines(Path.Combine(data, "Save.txt"), new[] { "1 1 1 1", "2 1 1 1", "3 1 1 1" });
        game = Game.Build();
        game.AddLevel("4 Test", "B2 0 0, R7 0 5, o 9 9");
        Do("press StartToChoose", "press level2");
        Assert.False(game.levelRecord.levels[0].Find("Mask").gameObject.activeSelf);
        Do("press Forth");
        Move(0, 0, 0, 5);
        Do("wait 4", "press Back");
        Assert.Equal("4 1 1 1", Save()[3]);
    }
}
