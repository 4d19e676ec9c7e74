using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void StartScreenToLevelChoiceAndBack()
    {
        Assert.True(game.ui.start.gameObject.activeSelf);
        Do("press StartToChoose");
        Assert.False(game.ui.start.gameObject.activeSelf);
        Assert.True(game.ui.choose.gameObject.activeSelf);
        Do("press ReturnToStart");
        Assert.True(game.ui.start.gameObject.activeSelf);
        Assert.False(game.ui.choose.gameObject.activeSelf);
    }

    [Fact]
    public void SettingsPanelShowsItsBackButtonAfterASecond()
    {
        Do("press StartToChoose", "press SettingPanel");
        Assert.True(game.ui.settingPanel.gameObject.activeSelf);
        Assert.True(game.ui.settingMask.gameObject.activeSelf);
        Assert.False(game.ui.settingBackBtn.gameObject.activeSelf);
        Do("wait 1");
        Assert.True(game.ui.settingBackBtn.gameObject.activeSelf);
        Do("press ShutDownSettingPanel");
        Assert.False(game.ui.settingPanel.gameObject.activeSelf);
        Assert.False(game.ui.settingBackBtn.gameObject.activeSelf);
    }

    [Fact]
    public void ChosenChessShowsItsRuleCard()
    {
        Do("press StartToChoose", "press SettingPanel", "press TipsPanel", "press chess3");
        // chess3 shows the third card (index 2) and hides the other six.
        for (int i = 0; i < 7; i++)
            Assert.Equal(i == 2, game.ui.Rules.GetChild(i).gameObject.activeSelf);
        Do("press TipsPanelBack");
        Assert.True(game.ui.choose.gameObject.activeSelf);
        Assert.False(game.ui.Rules.GetChild(2).gameObject.activeSelf);
    }

    [Fact]
    public void ChapterScrollOpensAPageAndCloses()
    {
        Do("press StartToChoose", "press level2");
        Assert.True(game.ui.scrollOpen.gameObject.activeSelf);
        // Chapter 2 opens page index 1 of the scroll, not index 0.
        Assert.True(game.ui.scrollOpen.GetChild(1).gameObject.activeSelf);
        Assert.False(game.ui.scrollOpen.GetChild(0).gameObject.activeSelf);
        Assert.False(game.ui.level1.gameObject.activeSelf);
        Do("press LevelChooseBack");
        Assert.False(game.ui.scrollOpen.gameObject.activeSelf);
        Assert.False(game.ui.scrollOpen.GetChild(1).gameObject.activeSelf);
        Assert.True(game.ui.level1.gameObject.activeSelf);
    }

    [Fact]
    public void SoundSwitchesOffAndOn()
    {
        AudioSource music = game.ui.GetComponent<AudioSource>(), sound = game.ui.UISound.GetComponent<AudioSource>();
        Do("press StartToChoose", "press SettingPanel", "press ChangeSound");
        Assert.Equal(0f, music.volume);
        Assert.Equal(0f, sound.volume);
        Assert.Equal("musicOff", Sprite(game.ui.music.transform));
        Assert.Equal("musicOff", Sprite(game.ui.pauseMusic.transform));
        Do("press ChangeSound");
        // Switching sound back on restores music to 0.3 and UI sound to 1.
        Assert.Equal(0.3f, music.volume);
        Assert.Equal(1f, sound.volume);
        Assert.Equal("musicOn", Sprite(game.ui.music.transform));
    }

    [Fact]
    public void QuitEndsTheRun()
    {
        // Quit runs in a separate process because ending the run would stop the test host too.
        var start = new ProcessStartInfo("dotnet", Path.Combine(System.AppContext.BaseDirectory, "Example.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        };
        start.Environment["PERSISTENT_DATA_PATH"] = data;
        using Process run = Process.Start(start);
        // The line after Quit checks that no input is read once the run has ended.
        run.StandardInput.Write("press Quit\npress StartToChoose\n");
        // Closing stdin marks the end of input, so the child never waits on it.
        run.StandardInput.Close();
        // Reading all output before WaitForExit keeps a full output pipe from blocking the child's
        // exit.
        string output = run.StandardOutput.ReadToEnd();
        run.WaitForExit();
        Assert.Contains("buttons: StartToChoose Quit", output);
        Assert.Contains("> press Quit", output);
        Assert.DoesNotContain("> press StartToChoose", output);
    }

    [Fact]
    public void CameraTurnsInMenusRestsInALevelAndFollowsADragUnlessPaused()
    {
        // On the menus the camera turns by itself, so any angle other than 0 passes.
        Do("wait 1");
        Assert.NotEqual(0f, game.center.eulerAngles.y);
        Enter(1);
        Do("wait 1");
        Assert.Equal(0f, game.center.eulerAngles.y);
        Do("drag 3");
        // A 3-unit drag turns the camera by -30 degrees, which reads back as 330. The 2 is the
        // number of decimal places compared.
        Assert.Equal(330f, game.center.eulerAngles.y, 2);
        // While paused the same drag leaves the angle unchanged.
        Do("press Pause", "drag 3");
        Assert.Equal(330f, game.center.eulerAngles.y, 2);
    }
}
