/*
 * Checks that a removed event handler gets no more events, that the start-up scan runs private
 * static methods under both init marks once each, and that a generated maze is walled round and
 * its roads form one tree.
 */
using System;
using System.Reflection;
using Xunit;

public class CoreTests
{
    class E_TestPing : ModuleEvent
    {
        public int value;

        public E_TestPing(int value) : base(null)
        {
            this.value = value;
        }
    }

    [Fact]
    public void DispatchReachesHandlersUntilRemoved()
    {
        int got = 0;
        Action<E_TestPing> handler = e => got += e.value;
        EventManager.RegisterEventHandler(handler);
        EventManager.DispatchEvent(new E_TestPing(3));
        EventManager.RemoveEventHandler(handler);
        EventManager.DispatchEvent(new E_TestPing(5));
        // The 5 sent after removal is not counted, so got stays 3.
        Assert.Equal(3, got);
    }

    internal static int initRuns;

    [InitOnLoad]
    static void MarkedPrivately()
    {
        initRuns += 1;
    }

    [InitOnLoadMethod]
    static void MarkedAsMethod()
    {
        initRuns += 10;
    }

    [Fact]
    public void StartUpScanRunsBothMarksOnce()
    {
        initRuns = 0;
        InitOnLoadAttribute.RunAll(typeof(CoreTests).Assembly);
        // 1 + 10 = 11 shows both ran exactly once; a method run twice or skipped gives another
        // total, such as 12, 21 or 1.
        Assert.Equal(11, initRuns);
    }

    [Fact]
    public void MazeIsPerfect()
    {
        int[,] maze = MigongGenerator.Generate(6, 4);
        // A maze of 6 by 4 cells is expected as a 13 by 9 grid, 2n + 1 each way, where 1 is wall
        // and 2 is road.
        Assert.Equal(13, maze.GetLength(0));
        Assert.Equal(9, maze.GetLength(1));
        int roads = 0;
        bool[,] seen = new bool[13, 9];
        var stack = new System.Collections.Generic.Stack<int[]>();
        stack.Push(new[] { 1, 1 });
        int reached = 0;
        for (int x = 0; x < 13; x++)
            for (int y = 0; y < 9; y++)
            {
                Assert.True(maze[x, y] == 1 || maze[x, y] == 2);
                bool border = x == 0 || y == 0 || x == 12 || y == 8;
                Assert.True(!border || maze[x, y] == 1);
                if (maze[x, y] == 2) roads++;
            }
        while (stack.Count > 0)
        {
            // Indexes never leave the grid, because only road cells push neighbours and the border
            // is all wall.
            int[] p = stack.Pop();
            if (maze[p[0], p[1]] != 2 || seen[p[0], p[1]]) continue;
            seen[p[0], p[1]] = true;
            reached++;
            stack.Push(new[] { p[0] + 1, p[1] });
            stack.Push(new[] { p[0] - 1, p[1] });
            stack.Push(new[] { p[0], p[1] + 1 });
            stack.Push(new[] { p[0], p[1] - 1 });
        }
        // 24 cells joined by 23 opened walls: every road connected, no cycle.
        Assert.Equal(24 + 23, roads);
        Assert.Equal(roads, reached);
    }
}
