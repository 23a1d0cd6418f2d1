using System.Collections.Generic;
using Xunit;

public class TowerTests
{
    const string A = "PrivateLoginUIBehavior/AutoLoginPanel";

    static TowerTests()
    {
        StartedGame.Ensure();
    }

    static void Wait(System.Func<bool> done)
    {
        for (int i = 0; i < 100 && !done(); i++)
        {
            Host.Execute("wait 1");
        }
    }

    [Fact]
    public void EnteringTheTowerSyncsTheHeroAndTakingAnItemFillsThePackage()
    {
        LoginTests.PhoneLogin("13900000080");
        LoginTests.CreateRole("登塔");
        StartedGame.Until(A);
        List<MsgPlayerEnterMagicTower> entered = new List<MsgPlayerEnterMagicTower>();
        List<MsgMagicTowerExploreNode> explored = new List<MsgMagicTowerExploreNode>();
        System.Action<MsgPlayerEnterMagicTower> onEnter = entered.Add;
        System.Action<MsgMagicTowerExploreNode> onExplore = explored.Add;
        MainLogic.GameMessageDispatcher.RegisterMessageHandler((ushort)ServerMessageDef.SMSG_MAGICTOWER_PLAYER_ENTER_LEVEL, onEnter);
        MainLogic.GameMessageDispatcher.RegisterMessageHandler((ushort)ProtoCommon.MagicTower.MSG_MTExploreNode, onExplore);
        try
        {
            LoginTests.Do("click " + A + "/EnterGameButton OnBtnEnterGame");
            Wait(() => entered.Count > 0);
            Assert.Equal(new Vector3f(1, 1, 1), entered[0].enterPos);
            Assert.Equal(RoleMagicTower.Instance.Uuid, entered[0].uuid);
            Creature hero = Role.Instance.logicObject.GetComponent<Creature>();
            Assert.Equal(100, hero.HP);
            Assert.Equal(100, hero.MaxHP);
            Assert.Equal(1, RoleMagicTower.Instance.Level);
            Assert.False(hero.Die);

            // the potion at (3, 1) is two cells away: refused; one cell away: taken and explored
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerGainItem(new Vector3f(3, 1, 1)));
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerPlayerMove(new List<Vector3f> { new Vector3f(2, 1, 1) }));
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerGainItem(new Vector3f(3, 1, 1)));
            Wait(() => explored.Count > 0);
            Assert.Single(explored);
            Assert.Equal(1, RolePackage.Instance.getItemCount(102000160));

            // up to floor 2 onto its down entry; the top floor has no floor above
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, true, new List<int>()));
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, true, new List<int>()));
            RoleScene.Instance.sendSimulationMessage(new MsgMagicTowerTransfer(Role.Instance.logicObjectId, false, new List<int>()));
            Wait(() => entered.Count > 2);
            Assert.Equal(new Vector3f(1, 1, 2), entered[1].enterPos);
            Assert.Equal(new Vector3f(27, 17, 1), entered[2].enterPos);
            Assert.Equal(new List<int> { 102 }, entered[2].exploredNodes);
        }
        finally
        {
            GameSceneManager.instance.ChangeScene((int)SceneId.Login);
            MainLogic.GameMessageDispatcher.RemoveMessageHandler((ushort)ServerMessageDef.SMSG_MAGICTOWER_PLAYER_ENTER_LEVEL, onEnter);
            MainLogic.GameMessageDispatcher.RemoveMessageHandler((ushort)ProtoCommon.MagicTower.MSG_MTExploreNode, onExplore);
        }
    }
}
