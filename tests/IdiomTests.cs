/*
 * Plays the idiom level through the built scene with scripted taps, then reads each cell's text
 * and sprite name to follow which cell is selected and whether its word is right.
 */
using Xunit;

public class IdiomTests : Scene
{
    [Fact]
    public void LevelIsLaidOutAndAWordFillsTheSelectedCell()
    {
        Host.Program.BuildScene(true);
        Do("wait 1.1");
        Assert.Equal(("一", "check", "quastion", "empty"), (Text("cell0/Text"), SpriteOf("cell1"), SpriteOf("cell3"), SpriteOf("cell5")));
        Assert.Equal(("心", "意", "当", false), (Text("word0/Text"), Text("word1/Text"), Text("word2/Text"), Active("word3")));
        // Tapping a blank moves the check mark from cell1 to it. A tapped word then fills
        // whichever cell is checked.
        Do("tap cell3");
        Assert.Equal(("quastion", "check"), (SpriteOf("cell1"), SpriteOf("cell3")));
        Do("tap word1");
        Assert.Equal("意", Text("cell3/Text"));
        Do("tap word0");
        // A wrong word goes into the next selected cell, cell8, and marks it wrong.
        Assert.Equal(("心", "wrong"), (Text("cell8/Text"), SpriteOf("cell8")));
    }

    [Fact]
    public void FillingEverySolutionCellMarksThemAllRight()
    {
        Host.Program.BuildScene(true);
        Do("wait 1.1", "tap word0", "tap word1");
        Assert.Equal("check", SpriteOf("cell8"));
        Do("tap word2");
        // After two words the check has moved to cell8. The third word completes the idiom, and
        // all three cells turn right.
        Assert.Equal(("right", "right", "right"), (SpriteOf("cell1"), SpriteOf("cell3"), SpriteOf("cell8")));
    }
}
