using Xunit;

/// <summary>The auto-play robot placed on the tower scene (host's open), driving the map window against the server stand-in.</summary>
public class TowerRobotTests
{
    static TowerRobotTests()
    {
        StartedGame.Ensure();
    }

    static void Wait(System.Func<bool> done)
    {
        for (int i = 0; i < 150 && !done(); i++)
        {
            Host.Execute("wait 1");
        }
        Assert.True(done());
    }

    [Fact]
    public void TheRobotClimbsAFloorAndComesBackToTheWeakestMonsterWithDirectMoves()
    {
        // the map window of an earlier test's role stays hidden: the robot starts once this role's floor shows
        TowerShopTests.EnterTower("13900000071", "机器人");
        MagicTowerMainWnd wnd = MagicTowerMainWnd.instance;
        try
        {
            LoginTests.Do("open MagicTowerRobot");
            Assert.True(wnd.MoveDirectly);
            MagicTowerCellItem slime = wnd.GetCell(5, 3);

            LoginTests.Do("click MagicTowerRobot GoToWeakestEnemy");
            Wait(() => MagicTowerUtils.isNeighbour(wnd.PlayerItem, slime));

            LoginTests.Do("click MagicTowerRobot GoToLevel 2");
            Wait(() => wnd.CurLevelId == 2);
            Assert.Equal(new[] { 1, 1 }, new[] { wnd.PlayerItem.x, wnd.PlayerItem.y });

            // the only monster known is on floor 1: down the stairs, then next to it
            LoginTests.Do("click MagicTowerRobot GoToWeakestEnemy");
            Wait(() => wnd.CurLevelId == 1 && MagicTowerUtils.isNeighbour(wnd.PlayerItem, wnd.GetCell(5, 3)));
        }
        finally
        {
            wnd.MoveDirectly = false;
            UnityEngine.Object.Destroy(UIManager.Root.Find("MagicTowerRobot").gameObject);
            GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        }
    }
}
