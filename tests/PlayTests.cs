using UnityEngine;
using Xunit;

public class PlayTests : Play
{
    [Fact]
    public void ClickSelectsABluePieceAndASecondClickPutsItBack()
    {
        Enter(1);
        Transform piece = At(8, 6, "Chess");
        Click(8, 6);
        Assert.False(piece.Find("model").gameObject.activeSelf);
        Assert.True(piece.Find("chess").GetComponent<Outline>().enabled);
        // A selected piece outlines the four cells next to it.
        Assert.Equal("7,6 8,5 8,7 9,6", Outlined());
        ColorUtility.TryParseHtmlString("#00BFFF", out Color blue);
        Assert.Equal(blue, Cell(8, 7).OutlineColor);
        Click(8, 6);
        Assert.True(piece.Find("model").gameObject.activeSelf);
        Assert.Equal("", Outlined());
        Assert.False(Total.alreadyClicked);
    }

    [Fact]
    public void MovesToAnEmptyCellAndPassesTheTurn()
    {
        Enter(1);
        Transform piece = At(8, 6, "Chess");
        Move(8, 6, 8, 7);
        Assert.Equal(piece, At(8, 7, "Chess"));
        // In the board array, 3 marks a blue piece, 1 a rock and 0 an empty cell.
        Assert.Equal(3, Total.array[8, 7]);
        Assert.Equal(0, Total.array[8, 6]);
        Assert.Equal(1, Total.moveCount);
        Assert.Equal(0, Total.hitCount);
        Assert.False(Turn);
    }

    [Fact]
    public void TakesARedPiece()
    {
        Enter(7, "B1 4 4, R1 4 5, R1 0 0");
        Transform red = At(4, 5, "Enemies");
        Move(4, 4, 4, 5);
        Assert.False(red.gameObject.activeSelf);
        Assert.NotNull(At(4, 5, "Chess"));
        Assert.Equal(3, Total.array[4, 5]);
        Assert.Equal(1, Total.moveCount);
    }

    [Fact]
    public void ChariotPushesARockOneCellOn()
    {
        Enter(7, "B2 2 2, o 2 5");
        Transform rock = At(2, 5, "Stones");
        // The chariot stops on the rock's cell and the rock moves one cell further. This counts as
        // one hit as well as one move.
        Move(2, 2, 2, 5);
        Assert.NotNull(At(2, 5, "Chess"));
        Assert.Equal(rock, At(2, 6, "Stones"));
        Assert.Equal(1, Total.array[2, 6]);
        Assert.Equal(1, Total.hitCount);
        Assert.Equal(1, Total.moveCount);
    }

    [Fact]
    public void PushedRockKnocksOutAPieceItRunsInto()
    {
        Enter(7, "B1 2 2, o 2 3, R1 2 4, R1 9 9");
        Transform red = At(2, 4, "Enemies");
        // The pushed rock moves into the red piece's cell and removes that piece.
        Move(2, 2, 2, 3);
        Assert.False(red.gameObject.activeSelf);
        Assert.NotNull(At(2, 4, "Stones"));
        Assert.Equal(1, Total.array[2, 4]);
    }

    [Fact]
    public void EachMoveModeOutlinesItsCells()
    {
        Enter(7, "B1 0 0, B2 1 0, o 4 0, B4 9 9, B1 9 8, B6 5 5, B1 6 6, B5 3 5, o 2 6, B3 7 2, o 7 3, B1 7 5");
        string Outlines(int x, int z)
        {
            // Each probe clicks the piece a second time to put it back, so the next probe starts
            // with nothing selected.
            Click(x, z);
            string cells = Outlined();
            Click(x, z);
            return cells;
        }
        Assert.Equal("0,1", Outlines(0, 0));
        // The chariot's list ends at the rock's cell 4,0 and does not reach the blue piece at 0,0.
        Assert.Equal("1,1 1,2 1,3 1,4 1,5 1,6 1,7 1,8 1,9 2,0 3,0 4,0", Outlines(1, 0));
        // From 7,2 the list includes 7,4, on the far side of the rock at 7,3.
        Assert.Equal("6,2 7,1 7,4 8,2", Outlines(7, 2));
        Assert.Equal("7,8", Outlines(9, 9));
        Assert.Equal("1,3 5,3 5,7", Outlines(3, 5));
        Assert.Equal("4,4 4,6 6,4", Outlines(5, 5));
    }

    [Fact]
    public void ClickOnAnUnmarkedCellOrWhilePausedDoesNothing()
    {
        Enter(1);
        Transform piece = At(8, 6, "Chess");
        Click(8, 6);
        // Clicking a cell that is not outlined leaves the piece selected and in place.
        Click(5, 5);
        Do("wait 1");
        Assert.Equal(piece, At(8, 6, "Chess"));
        Assert.Equal(0, Total.moveCount);
        Assert.True(Total.alreadyClicked);
        Click(8, 6);
        Do("press Pause");
        // Clicking while paused clears the selection and all outlines.
        Click(8, 6);
        Assert.False(Total.alreadyClicked);
        Assert.Equal("", Outlined());
    }
}
