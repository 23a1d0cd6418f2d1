/*
 * Drives the home scene end to end. The static constructor logs one role in once and hooks six
 * event types into a shared list. Each test writes ServerHome's stored home data and enters it,
 * then repeats host waits until the scene or the collected events show the result. EnterHome and
 * LeaveForTower clear the list first, so Count only sees events since the last switch. Dispose
 * sends the client back to the login scene after every test.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The home, driven by the server stand-in's messages to a logged-in role and by the events its screens raise.</summary>
public class HomeTests : IDisposable
{
    static readonly long uuid;
    /// <summary>
    /// The handlers are added only in the static constructor, so this list stays registered for
    /// every test, and tests clear it before counting.
    /// </summary>
    static readonly List<ModuleEvent> events = new List<ModuleEvent>();
    /// <summary>
    /// xUnit makes a new instance for each test, so this reads the singleton at the start of every
    /// test.
    /// </summary>
    HomeSceneManager home = HomeSceneManager.instance;

    static HomeTests()
    {
        StartedGame.Ensure();
        LoginTests.PhoneLogin("13900000140");
        LoginTests.CreateRole("家主");
        StartedGame.Until("AutoLoginPanel");
        uuid = Role.Instance.Uuid;
        EventManager.RegisterEventHandler<E_SwitchSceneEnd>(events.Add);
        EventManager.RegisterEventHandler<E_EnterSceneComplete>(events.Add);
        EventManager.RegisterEventHandler<E_PutFitmentInHome>(events.Add);
        EventManager.RegisterEventHandler<E_RemoveFitmentFromHome>(events.Add);
        EventManager.RegisterEventHandler<E_ChooseVideo>(events.Add);
        EventManager.RegisterEventHandler<E_ShowMediaByUuid>(events.Add);
    }

    /// <summary>Back on the login screen, as the other tests expect.</summary>
    public void Dispose()
    {
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        // Gives the host time to carry out the scene change before the next test starts.
        Host.Execute("wait 2");
    }

    /// <summary>
    /// Places a fitment along x only. A parent of 0 means none: the move test checks that such a
    /// fitment ends up under LogicObjectManager's Root with parentItemId 0.
    /// </summary>
    static FitmentData At(int fitmentId, long parent, float x, int angle = 0)
    {
        return new FitmentData { fitmentId = fitmentId, parentItemId = parent, pos = new Vector3f(x, 0, 0), rotateAngle = angle };
    }

    static void Until(Func<bool> done)
    {
        // After at most 100 waits the final assert fails, instead of looping forever on a
        // condition that is never met.
        for (int i = 0; i < 100 && !done(); i++)
        {
            Host.Execute("wait 1");
        }
        Assert.True(done());
    }

    static int Count<T>()
    {
        return events.FindAll(e => e is T).Count;
    }

    void EnterHome(int homeType, Dictionary<long, FitmentData> fitments)
    {
        // Replaces the role's whole stored home. The first test shows that homeType 1 loads house
        // fitment 3000, while homeType 0 leaves houseFitment null.
        ServerHome.homes[uuid] = new HomeData { homeType = homeType, homeFitmentId = 3000, fitmentData = fitments };
        events.Clear();
        ServerHome.EnterHome(uuid);
        Until(() => Count<E_EnterSceneComplete>() > 0);
        Host.Execute("wait 3");
    }

    void LeaveForTower()
    {
        events.Clear();
        RoleScene.Instance.sendSimulationMessage(new MsgOpenMagicTowerScene());
        Until(() => GameSceneManager.instance.CurSceneId == (int)SceneId.Game);
        Assert.Equal(1, Count<E_SwitchSceneEnd>());
    }

    Transform T(long itemId)
    {
        return home.GetFitment(itemId).gameObjectTransform;
    }

    [Fact]
    public void WholeHomeLoadsOnceWithAndWithoutHouseAndGoesOnLeaving()
    {
        LeaveForTower();
        EnterHome(0, new Dictionary<long, FitmentData>());
        Assert.Empty(home.AllFitmentObjects);
        // Fitment 103 is listed ahead of its parent 102, so the parenting checked below must not
        // depend on listing order.
        EnterHome(1, new Dictionary<long, FitmentData> { { 103, At(3003, 102, 0.5f) }, { 101, At(3001, 0, 1, 90) }, { 102, At(3002, 0, 2) } });
        Assert.Equal(20, GameSceneManager.instance.CurSceneId);
        Assert.Equal(1, Count<E_EnterSceneComplete>());
        Assert.Equal(3000, home.houseFitment.GetComponent<Fitment>().fitmentId);
        Assert.Same(T(102), T(103).parent);
        Assert.Equal(new Vector3(1, 0, 0), T(101).localPosition);
        Assert.Equal(new Vector3(0, 90, 0), T(101).localRotation.eulerAngles);
        GameObject shell = home.houseFitment.gameObject;
        EnterHome(0, new Dictionary<long, FitmentData> { { 104, At(3002, 0, 3) } });
        // Entering again while already at home still completes once and swaps the whole content:
        // the house is destroyed and only 104 is left.
        Assert.Equal(1, Count<E_EnterSceneComplete>());
        Assert.Null(home.houseFitment);
        // Compared with == rather than Assert.Null, because a destroyed Unity object equals null
        // only through that operator.
        Assert.True(shell == null);
        Assert.Equal(new[] { 104L }, new List<long>(home.AllFitmentObjects.Keys));
        GameObject table = home.GetFitment(104).gameObject;
        LeaveForTower();
        Assert.Empty(home.AllFitmentObjects);
        Assert.True(table == null);
    }

    [Fact]
    public void FitmentPlacedMovedOffItsParentAndRemovedWithWhatStandsOnIt()
    {
        EnterHome(1, new Dictionary<long, FitmentData>());
        ServerHome.PlaceFitment(uuid, 201, At(3002, 0, 2));
        ServerHome.PlaceFitment(uuid, 202, At(3003, 201, 0.5f));
        Until(() => Count<E_PutFitmentInHome>() == 2);
        Assert.Equal(uuid, ((E_PutFitmentInHome)events.Find(e => e is E_PutFitmentInHome)).homeId);
        Assert.Same(T(201), T(202).parent);
        ServerHome.PlaceFitment(uuid, 202, At(3003, 0, 4, 180));
        Until(() => T(202).parent != T(201));
        Assert.Same(LogicObjectManager.instance.Root, T(202).parent);
        Assert.Equal(new Vector3(4, 0, 0), T(202).localPosition);
        Assert.Equal(0, home.GetFitment(202).GetComponent<Fitment>().parentItemId);
        ServerHome.PlaceFitment(uuid, 202, At(3003, 201, 0.5f));
        ServerHome.PlaceFitment(uuid, 203, At(3002, 0, 6));
        // 203 is sent last, so once it exists, the move of 202 back onto 201 is taken to be
        // handled too.
        Until(() => home.GetFitment(203) != null);
        Assert.Same(T(201), T(202).parent);
        // Three puts, for 201, 202 and 203: the two moves of 202 raise no E_PutFitmentInHome.
        Assert.Equal(3, Count<E_PutFitmentInHome>());
        GameObject vase = home.GetFitment(202).gameObject;
        ServerHome.UnPlaceFitment(uuid, 201);
        // Removing 201 also takes away 202, which stands on it, in one remove event, and the
        // server's data keeps only 203.
        Until(() => Count<E_RemoveFitmentFromHome>() == 1);
        Assert.Equal(new[] { 203L }, new List<long>(home.AllFitmentObjects.Keys));
        Assert.True(vase == null);
        Assert.Equal(new[] { 203L }, new List<long>(ServerHome.homes[uuid].fitmentData.Keys));
    }

    [Fact]
    public void EditModeGivesEveryFitmentItsHandlesUntilItEnds()
    {
        EnterHome(0, new Dictionary<long, FitmentData> { { 301, At(3001, 0, 0) } });
        EventManager.DispatchEvent(new E_StartEdit());
        Assert.True(T(301).GetComponent<EditableObjectGfx>().enabled);
        ServerHome.PlaceFitment(uuid, 302, At(3002, 0, 1));
        Until(() => home.GetFitment(302) != null);
        Assert.True(T(302).GetComponent<EditableObjectGfx>().enabled);
        EventManager.DispatchEvent(new E_EndEdit());
        Assert.False(T(301).GetComponent<EditableObjectGfx>().enabled || T(302).GetComponent<EditableObjectGfx>().enabled);
        // Ending edit turns the handles off but leaves the EditableObjectGfx components on both
        // fitments.
        Assert.Equal(2, home.GetFitmentCountByComponent<EditableObjectGfx>());
        home.ShowAllFitments(false);
        Assert.Equal(0, home.GetFitmentCountByComponent<FitmentGfx>());
    }

    /// <summary>The scene's queries as the camera, picking, walking, loading and equipping code ask them.</summary>
    static string Ask(GameObject on)
    {
        // Each query starts with a value that is kept when no handler changes it. The answers come
        // back in this order: mask, scaleMax, canMoveOn, completed, the two rigidbody flags, then
        // the two items.
        E_CollectSelectObjectMask mask = new E_CollectSelectObjectMask(1);
        E_GetCameraScaleRange scale = new E_GetCameraScaleRange(1, 9f);
        E_CheckCanMoveOn move = new E_CheckCanMoveOn(on);
        E_CheckEnterSceneComplete done = new E_CheckEnterSceneComplete();
        E_CheckEnableMoveRigidbody body = new E_CheckEnableMoveRigidbody(true);
        E_CheckEnableControlMoveRigidbody control = new E_CheckEnableControlMoveRigidbody(false);
        E_CheckCanEquipItem car = new E_CheckCanEquipItem(501001, true);
        E_CheckCanEquipItem bike = new E_CheckCanEquipItem(501002, true);
        foreach (ModuleEvent e in new ModuleEvent[] { mask, scale, move, done, body, control, car, bike })
        {
            EventManager.DispatchEvent(e);
        }
        return string.Join(" ", mask.mask, scale.scaleMax, move.canMoveOn, done.completed, body.enable, control.enable, car.can, bike.can);
    }

    [Fact]
    public void HomeAnswersTheSceneQueriesAndRefusesAVehicleIndoors()
    {
        EnterHome(0, new Dictionary<long, FitmentData> { { 401, At(3001, 0, 0) }, { 402, At(3002, 0, 1) } });
        GameObject tile = new GameObject("tile");
        tile.transform.SetParent(T(401));
        // The tile under fitment 401 can be moved on, while fitment 402 itself cannot. Item 501001
        // is refused at home, and its refusal shows on the screen.
        Assert.Equal("4097 4.5 True False False True False True", Ask(tile));
        Assert.Contains("该坐骑不能在室内使用！", Host.Execute("screen"));
        Assert.Equal("4097 4.5 False False False True False True", Ask(T(402).gameObject));
        LeaveForTower();
        // Out of the home, the mask, scale, rigidbody and item answers are back to the values Ask
        // starts with.
        Assert.Equal("1 9 False True True False True True", Ask(tile));
    }

    [Fact]
    public void VideoFitmentClickChoosesAVideoOrOffersItsMenu()
    {
        EnterHome(0, new Dictionary<long, FitmentData> { { 501, At(3002, 0, 0) } });
        Fitment tv = home.GetFitment(501).GetComponent<Fitment>();
        events.Clear();
        // The first click, with no video set, raises E_ChooseVideo; calling its onChoose stands
        // for the player choosing media 77.
        EventManager.DispatchEvent(new E_OnClickVideoFitment(tv, new Item { ItemUuid = 501 }));
        ((E_ChooseVideo)events.Find(e => e is E_ChooseVideo)).onChoose(new MediaData { ownerUuid = uuid, uuid = 77, path = "v/77.mp4" });
        Until(() => ServerHome.videos.ContainsKey(501));
        Assert.Equal(uuid + " 77 v/77.mp4", ServerHome.videos[501].ownerUuid + " " + ServerHome.videos[501].uuid + " " + ServerHome.videos[501].path);
        Until(() => tv.gfx.videoUuid == 77);
        // With video 77 set, the same click opens a menu with two entries instead, and clicking
        // entry 1 asks to show media 77.
        EventManager.DispatchEvent(new E_OnClickVideoFitment(tv, new Item { ItemUuid = 501 }));
        string screen = Host.Execute("screen");
        Assert.Contains("PopMenuUIBehavior/m_ItemGrid/0/m_BtnLabel \"选择视频\"", screen);
        Assert.Contains("PopMenuUIBehavior/m_ItemGrid/1/m_BtnLabel \"全屏播放\"", screen);
        Host.Execute("click PopMenuUIBehavior/m_ItemGrid/1 OnBtnClick");
        Assert.Equal(77, ((E_ShowMediaByUuid)events.Find(e => e is E_ShowMediaByUuid)).uuid);
    }
}
