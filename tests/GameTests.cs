using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The jobs through MoveController in the host's scene and frame loop; one class, so one scene at a time.
public class GameTests
{
    /// <summary>
    /// The menu list that follows the saved level's name: one line per level, with its index.
    /// </summary>
    const string Levels = "\n  0 小试牛刀\n  1 横刀立马\n  2 兵分三路";
    /// <summary>
    /// Level 1 as laid out: the title with the step count, then five rows of four cells, with '.'
    /// for a free cell.
    /// </summary>
    const string HengDaoLiMa = "关卡:横刀立马  步数:0\n1223\n1223\n4556\n4786\n9..0";

    // The typed lines played one a frame, as the host plays them; then what is on screen.
    static string Play(Host host, params string[] lines)
    {
        foreach (string line in lines)
            host.Type(line);
        // A do-while loop, so a frame runs even when no line is typed, and frames go on until the
        // host is no longer busy.
        do
            host.Frame();
        while (host.Busy);
        return host.Screen();
    }

    // The AI button, once the rewarded ad has loaded 1 s after the start.
    static string AskTheAI(Host host)
    {
        for (int frame = 0; frame < 60; frame++)
            host.Frame();
        return Play(host, "ai");
    }

    static string[] AIGrid(string screen) => screen.Split('\n').Where(line => line.StartsWith("AI ")).Select(line => line.Substring(3)).ToArray();

    [Fact]
    public void StartShowsTheLevelsOnTheSavedOne()
    {
        // PlayerPrefs outlives a Host, so the level saved here is the name the menu opens on.
        PlayerPrefs.SetInt("level", 2);
        Assert.Equal("兵分三路" + Levels, Play(new Host()));
    }

    [Fact]
    public void BeginLaysOutTheLevelAndSavesIt()
    {
        Assert.Equal(HengDaoLiMa, Play(new Host(), "pick 1", "begin"));
        Assert.Equal(1, PlayerPrefs.GetInt("level"));
    }

    [Fact]
    public void MoveGoesIntoAFreeCellOnly()
    {
        Host host = new Host();
        Play(host, "pick 1", "begin");
        string moved = "关卡:横刀立马  步数:1\n1223\n1223\n4556\n4786\n.9.0";
        // The 9 shifts one cell right and the step count becomes 1.
        Assert.Equal(moved, Play(host, "drag -3 -3 2 1"));
        // down into the cell the 9 now takes, then off the board
        Assert.Equal(moved, Play(host, "drag -1 -1 0 -2", "drag 3 -3 2 0"));
    }

    [Fact]
    public void WinStopsTheMovesAndNextLaysOutTheNextLevel()
    {
        Host host = new Host();
        string won = Play(host, "pick 0", "begin", "drag -1 -3 -2 0", "drag 1 -3 2 0", "drag -1 1 0 -2");
        Assert.Contains("恭喜通关:\n<b>小试牛刀</b>\n您的步数为:3\n", won);
        // Once the level is won, a further drag leaves the screen as it was.
        Assert.Equal(won, Play(host, "drag -3 -3 2 0"));
        Assert.Equal(HengDaoLiMa, Play(host, "next"));
        // after the last level, the first again
        Assert.Equal("关卡:小试牛刀  步数:0\n1553\n1783\n4226\n4226\n.90.", Play(host, "next", "next"));
    }

    [Fact]
    public void BackShowsTheMenuOnTheSavedLevel()
    {
        Host host = new Host();
        Play(host, "pick 0", "begin", "next");
        Assert.Contains("loading", AskTheAI(host));
        // Next saved level 1, so back opens the menu on 横刀立马.
        Assert.Equal("横刀立马" + Levels, Play(host, "back"));
    }

    [Fact]
    public void QuitEndsTheGame()
    {
        Play(new Host(), "quit");
        Assert.True(Application.quitRequested);
    }

    [Fact]
    public void AIShowsTheWayOutFromThePositionReached()
    {
        Host host = new Host();
        Play(host, "pick 2", "begin", "drag -1 -1 0 -2");
        AskTheAI(host);
        // Waits up to 3000 frames 10 ms apart, about 30 s, for the loading panel to close.
        for (int wait = 0; wait < 3000 && host.game.UILoading.activeSelf; wait++)
        {
            Thread.Sleep(10);
            host.Frame();
        }
        string[] start = { "PCCP", "HCCM", "HZZM", "Y.PG", "YP.G" };
        // A positive step at the first position stays there.
        Assert.Equal(start, AIGrid(Play(host, "step 1")));
        // A negative step goes one move forward along the way out.
        string[] next = AIGrid(Play(host, "step -1"));
        Assert.NotEqual(start, next);
        Assert.Equal(start, AIGrid(Play(host, "step 1")));
        // A large step stops at the goal, with Cao Cao's CC in the middle of the two bottom rows.
        string[] goal = AIGrid(Play(host, "step -1000"));
        Assert.Equal("CC", goal[3].Substring(1, 2));
        Assert.Equal("CC", goal[4].Substring(1, 2));
        Assert.Equal(goal, AIGrid(Play(host, "step -1")));
    }
}
