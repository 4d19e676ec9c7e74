using System.Linq;
using UnityEngine;
using Xunit;

public class ModelTests : Play
{
    ModelControl Viewer => game.modelControl;

    /// <summary>
    /// One-based numbers of the active models, for example "1,2,3". The shown window is the current
    /// model and up to two on each side.
    /// </summary>
    string Shown() => string.Join(",", Enumerable.Range(0, 7).Where(i => Viewer.blue.GetChild(i).gameObject.activeSelf).Select(i => i + 1));

    /// <summary>
    /// Names of the active labels under CCBlue.
    /// </summary>
    string Label() => string.Join(",", Enumerable.Range(0, 7).Select(Viewer.CCBlue.GetChild).Where(t => t.gameObject.activeSelf).Select(t => t.name));

    [Fact]
    public void SwitchesBetweenModelsAndTurnsTheFrontOne()
    {
        // The one-second wait lets the model panel finish opening before the first switch.
        Do("press StartToChoose", "press SettingPanel", "press ModelPanel", "wait 1");
        Assert.Equal("1 兵", Viewer.currentModel.name);
        Assert.Equal("1,2,3", Shown());
        // Each switch is followed by 4 seconds so the row settles before it is read.
        Do("press SwitchRight", "wait 4", "press SwitchRight", "wait 4");
        Assert.Equal("3 炮", Viewer.currentModel.name);
        Assert.Equal("炮", Label());
        Assert.Equal("1,2,3,4,5", Shown());
        Do("press SwitchLeft", "wait 4");
        Assert.Equal("2 车", Viewer.currentModel.name);
        // The row turns 30 degrees per step: model 2 is at 30 and model 7 at 6 × 30 = 180.
        Assert.Equal(30f, Viewer.transform.eulerAngles.y, 2);
        Do("drag 3");
        // Dragging turns only the front model, by -30 degrees (330).
        Assert.Equal(330f, Viewer.currentModel.eulerAngles.y, 2);
        Do("press ShutDownModelPanel");
        Assert.True(game.ui.choose.gameObject.activeSelf);
        Assert.False(game.modelScene.gameObject.activeSelf);
    }

    [Fact]
    public void RowStopsAtTheFirstAndTheSeventh()
    {
        // SwitchLeft on the first model leaves it in front with the row at 0.
        Do("press StartToChoose", "press SettingPanel", "press ModelPanel", "wait 1", "press SwitchLeft", "wait 4");
        Assert.Equal("1 兵", Viewer.currentModel.name);
        Assert.Equal(0f, Viewer.transform.eulerAngles.y);
        for (int i = 0; i < 6; i++)
            Do("press SwitchRight", "wait 4");
        Assert.Equal("7 将", Viewer.currentModel.name);
        Assert.Equal("5,6,7", Shown());
        // SwitchRight past the seventh model changes neither the model nor the angle.
        Do("press SwitchRight", "wait 4");
        Assert.Equal("7 将", Viewer.currentModel.name);
        Assert.Equal(180f, Viewer.transform.eulerAngles.y, 2);
    }
}
