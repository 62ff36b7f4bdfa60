using System.Collections.Generic;
using System.Linq;
using Xunit;

public class SolverTests
{
    // From Cao Cao at the exit back to the start, each position differing from the next in the place of one piece only.
    static void AssertRun(List<string> run, string start)
    {
        Assert.NotNull(run);
        Assert.Equal(start, run.Last());
        // Cells run row by row, four to a row, so 17 and 18 are the middle of the fifth row:
        // 4×4+1=17.
        Assert.True(run[0][17] == '2' && run[0][18] == '2');
        for (int i = 1; i < run.Count; i++)
        {
            // These are the labels in the changed cells of both positions, with blanks dropped; a
            // single moved piece leaves one label.
            char[] moved = Enumerable.Range(0, 20).Where(c => run[i][c] != run[i - 1][c])
                .SelectMany(c => new[] { run[i][c], run[i - 1][c] }).Where(ch => ch != ' ').Distinct().ToArray();
            Assert.Single(moved);
        }
    }

    [Fact]
    public void ScanSolvesHengDaoLiMa()
    {
        string map = "12231223455647869  0";
        List<string> run = new Huarongdao().Scan(map);
        AssertRun(run, map);
        Assert.Equal(82, run.Count); // 81 moves, the shortest known
    }

    [Fact]
    public void ScanSolvesBingFenSanLuThroughSymmetricPositions()
    {
        string map = "72291223155348064  6";
        AssertRun(new Huarongdao().Scan(map), map);
    }

    [Fact]
    public void ScanGivesNullWithNoWayOut()
    {
        Assert.Null(new Huarongdao().Scan("13 7135542264226 089"));
    }
}
