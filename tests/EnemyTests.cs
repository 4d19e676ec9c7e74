using UnityEngine;
using Xunit;

/// <summary>
/// Each test enters a level, plays a blue move with Move, then uses waits to let the enemy turn
/// resolve.
/// </summary>
public class EnemyTests : Play
{
    [Fact]
    public void RedPieceStrikesABluePieceInItsReachThenTheTurnComesBack()
    {
        Enter(2);
        Transform blue = At(5, 3, "Chess"), red = At(5, 5, "Enemies");
        Move(5, 3, 5, 4);
        // The first 3-second wait only marks the struck cell: blue is still there, and the cell's
        // outline is on and red.
        Do("wait 3");
        Assert.True(blue.gameObject.activeSelf);
        Assert.True(Cell(5, 4).enabled);
        ColorUtility.TryParseHtmlString("#FF0000", out Color redColor);
        Assert.Equal(redColor, Cell(5, 4).OutlineColor);
        // The second 3-second wait resolves the strike. Blue is removed and red stands on the cell
        // blue moved to.
        Do("wait 3");
        Assert.False(blue.gameObject.activeSelf);
        Assert.Equal(red, At(5, 4, "Enemies"));
        Assert.Equal(1, Level.Find("Enemies").GetComponent<EnemiesControl>().moveCount);
        Assert.True(Turn);
        // The turn is back, so another blue move from the corner is accepted.
        Move(0, 9, 0, 8);
        Assert.NotNull(At(0, 8, "Chess"));
    }

    [Fact]
    public void TurnComesBackAtOnceWhenNothingIsInReach()
    {
        Enter(1);
        Move(2, 9, 3, 9);
        Assert.False(Turn);
        // With nothing in reach the turn returns within one second and no red piece moves.
        Do("wait 1");
        Assert.True(Turn);
        Assert.Equal(0, Level.Find("Enemies").GetComponent<EnemiesControl>().moveCount);
        Assert.NotNull(At(0, 9, "Enemies"));
    }

    [Fact]
    public void TurnSignsShowFromLevelFourOn()
    {
        Enter(4, "B1 5 5, R7 0 0, B7 9 9");
        Transform player = Level.Find("MoveTurn").Find("PlayerTurn"), enemy = Level.Find("MoveTurn").Find("EnemyTurn");
        Assert.True(player.gameObject.activeSelf);
        Move(5, 5, 5, 6);
        Assert.False(player.gameObject.activeSelf);
        Assert.True(enemy.gameObject.activeSelf);
        Do("wait 1");
        Assert.True(player.gameObject.activeSelf);
        Assert.False(enemy.gameObject.activeSelf);
        // Going back through the menus to level 1 shows that the enemy sign stays hidden there,
        // even while it is not the player's turn.
        Do("press Pause", "press BackToLevel", "press LevelChooseBack", "press level1", "press First");
        Move(2, 9, 3, 9);
        Assert.False(Turn);
        Assert.False(Level.Find("MoveTurn").Find("EnemyTurn").gameObject.activeSelf);
    }
}
