/*
 * Tests the mini-game scenes. Each test enters a scene with a role, a mode and a level, dispatches
 * the level-start event that a game screen would send, then steps the engine loop and checks
 * positions, colliders, the camera and the outcome events. A static dictionary counts how often
 * each outcome event is dispatched. Its handlers are registered once in the static constructor,
 * and Enter zeroes the counts on every scene entry. Frames steps the loop while capturing console
 * output, where played sounds are printed. Dispose returns to the login scene after each test, so
 * the next test enters its scene anew.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The mini-games in the started program: each switched to its scene, then driven by the events its game
/// screen would raise, on the stand-in physics.</summary>
public class MiniGameTests : IDisposable
{
    /// <summary>
    /// Keys are the outcome event types registered through Count; Sent reads them, so a type that
    /// was never registered throws KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<Type, int> sent = new Dictionary<Type, int>();

    static MiniGameTests()
    {
        StartedGame.Ensure();
        Count<E_BounceJumpToLast>();
        Count<E_BounceJumpFailed>();
        Count<E_FastBounceJumpToLast>();
        Count<E_FastBounceJumpFailed>();
        Count<E_RunToLast>();
        Count<E_RunFailed>();
    }

    public void Dispose()
    {
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
    }

    static void Count<T>() where T : ModuleEvent
    {
        sent[typeof(T)] = 0;
        // The handler stays registered for the whole run, so counts keep growing until Enter
        // resets them.
        EventManager.RegisterEventHandler<T>(e => sent[typeof(T)]++);
    }

    static int Sent<T>()
    {
        return sent[typeof(T)];
    }

    /// <summary>
    /// Lets the level data be written as short argument lists.
    /// </summary>
    static List<T> L<T>(params T[] items)
    {
        return items.ToList();
    }

    /// <summary>Enters the scene as the game screen does, with a role and the mode and level to play.</summary>
    static void Enter(SceneId scene, int mode, int level = 1)
    {
        // Gender 2 gives the female bone controller that the bounce test checks.
        Role.Instance = new Role(new RoleData { gender = 2 });
        RoleGame.Instance.curMode = mode;
        RoleGame.Instance.curLevel = level;
        GameSceneManager.instance.ChangeScene((int)scene);
        // Zeroed after the scene change, so outcome events raised while leaving the previous scene
        // are not counted.
        foreach (Type t in sent.Keys.ToList())
        {
            sent[t] = 0;
        }
    }

    static Transform Player
    {
        // The player is logic object 123, and its parent holds the built level that Level
        // searches.
        get { return LogicObjectManager.instance.GetLogicObject(123).gameObjectTransform; }
    }

    static List<Transform> Level(string name)
    {
        Transform root = Player.parent;
        // Only direct children of the player's parent are searched, in child order; tests rely on
        // that order when they index coins and traps.
        return Enumerable.Range(0, root.childCount).Select(root.GetChild).Where(t => t.name == name).ToList();
    }

    /// <summary>Runs frames, returns the sounds played meanwhile.</summary>
    static string Frames(int n, Action first = null)
    {
        TextWriter console = Console.Out;
        StringWriter printed = new StringWriter();
        // Restored in finally, so a frame that throws still leaves the console as it was.
        Console.SetOut(printed);
        try
        {
            if (first != null)
            {
                // Runs inside the capture, so a sound the action plays at once is included in the
                // result.
                first();
            }
            EngineLoop.Run(n);
        }
        finally
        {
            Console.SetOut(console);
        }
        return printed.ToString();
    }

    static void StartBounce(int mode = 0)
    {
        Enter(SceneId.Bounce, mode, 3);
        // Four boxes with widths 1, 2, 2 and 3 at x 0, 3, 6 and 10, at level 3 of the given mode;
        // the five frames that follow let the level build.
        EventManager.DispatchEvent(new E_BounceLevelStart(L(1f, 2f, 2f, 3f), L(0f, 3f, 6f, 10f), L(0f, 0f, 0f, 0f), false));
        EngineLoop.Run(5);
    }

    [Fact]
    public void BounceLevelIsBuiltWithItsCoinsOrTrapsAndFlag()
    {
        // Mode 1 gives two coins at y 0.65, one between x 2 and 4 and one between 5 and 7, plus a
        // flag past the last box.
        StartBounce(1);
        GameObject oldRoot = Player.parent.gameObject;
        Assert.Equal(new Vector3(0, 0.5f, 0), Player.position);
        Assert.Equal(new Vector3(0, 90, 0), Player.localRotation.eulerAngles);
        Assert.Equal("FemaleBoneController", Player.GetComponent<BoneController>().controllerData.name);
        // The capsule is replaced by a thin box collider, and the body moves only in x and y
        // without rotating.
        Assert.Null(Player.GetComponent<CapsuleCollider>());
        Assert.Equal(new Vector3(0.1f, 1.64f, 0.1f), Player.GetComponent<BoxCollider>().size);
        Assert.Equal(RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation, Player.GetComponent<Rigidbody>().constraints);
        Assert.Equal(new[] { 1f, 2f, 2f, 3f }, Level("Box").Select(b => b.localScale.x));
        List<Transform> coins = Level("Coin");
        Assert.Equal(2, BounceSceneManager.instance.TotalCoinCount);
        Assert.InRange(coins[0].position.x, 2f, 4f);
        Assert.InRange(coins[1].position.x, 5f, 7f);
        Assert.Equal(0.65f, coins[0].position.y, 4);
        Assert.Equal(new Vector3(11.2f, 0.5f, 0), Level("EndFlag")[0].position);
        Assert.True(BounceSceneManager.instance.isInGaming);

        StartBounce(2);
        // Starting again destroys the previous level root; Unity's == reports a destroyed object
        // as null.
        Assert.True(oldRoot == null);
        // Mode 2 puts a trap near x 3 in place of coins, and the coin total drops to 0.
        Assert.Empty(Level("Coin"));
        Assert.Equal(0, BounceSceneManager.instance.TotalCoinCount);
        Assert.InRange(Level("Trap")[0].position.x, 2.5f, 3.5f);
    }

    [Fact]
    public void BounceForceLeansTheAvatar()
    {
        StartBounce();
        EventManager.DispatchEvent(new E_BounceForceChanged(0.4f));
        Assert.Equal(0.4f, Player.GetComponent<BoneController>().percent);
    }

    [Fact]
    public void BounceJumpsBoxToBoxToTheLastOne()
    {
        StartBounce();
        Rigidbody body = Player.GetComponent<Rigidbody>();
        // A force of 0.25 plays the jump sound at the start position. Mid-air no jump is allowed,
        // so a force of 1 leaves the velocity unchanged.
        string sounds = Frames(3, () => EventManager.DispatchEvent(new E_BounceStartJump(0.25f)));
        Assert.Contains("sound Game/Common/jump at (0, 0.5", sounds);
        Assert.False(BounceSceneManager.instance.CanJump());
        Vector3 flying = body.velocity;
        EventManager.DispatchEvent(new E_BounceStartJump(1f));
        Assert.Equal(flying, body.velocity);
        // Within 60 frames the player lands on the second box, near x 3, with the bounce sound,
        // and can jump again.
        sounds = Frames(60);
        Assert.Contains("sound Game/Common/bounce at", sounds);
        Assert.InRange(Player.position.x, 2f, 4f);
        Assert.True(BounceSceneManager.instance.CanJump());
        Assert.True(BounceSceneManager.instance.isInGaming);
        Frames(70, () => EventManager.DispatchEvent(new E_BounceStartJump(0.25f)));
        Assert.InRange(Player.position.x, 5f, 7f);
        // A force of 0.5 carries the player from the box at 6 onto the last box at 10. This ends
        // the game with one JumpToLast and no failure.
        Frames(90, () => EventManager.DispatchEvent(new E_BounceStartJump(0.5f)));
        Assert.InRange(Player.position.x, 8.5f, 11.5f);
        Assert.Equal(1, Sent<E_BounceJumpToLast>());
        Assert.False(BounceSceneManager.instance.isInGaming);
        Assert.Equal(0, Sent<E_BounceJumpFailed>());
    }

    [Fact]
    public void BounceFallFailsOnceAndTheCameraStopsFollowing()
    {
        StartBounce();
        // A force of 0 drops the player into the gap. While falling, the camera keeps the offset
        // (1.45, 2.11, -2.52) from the player; once the player is below 0 it has stopped following
        // and stays above y 2.
        Frames(10, () => EventManager.DispatchEvent(new E_BounceStartJump(0f)));
        Assert.Equal(Player.position + new Vector3(1.45f, 2.11f, -2.52f), Camera.main.transform.position);
        Frames(60);
        Assert.True(Player.position.y < 0);
        Assert.Equal(1, Sent<E_BounceJumpFailed>());
        Assert.False(BounceSceneManager.instance.isInGaming);
        Assert.True(Camera.main.transform.position.y > 2f);
    }

    [Fact]
    public void BounceLevelGoesWithItsScene()
    {
        StartBounce();
        Transform player = Player;
        // Leaving the scene destroys the player, and later frames raise neither outcome event.
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        Assert.True(player == null);
        Frames(5);
        Assert.Equal(0, Sent<E_BounceJumpFailed>());
        Assert.Equal(0, Sent<E_BounceJumpToLast>());
    }

    static void StartFastBounce(int mode, int level = 1)
    {
        Enter(SceneId.FastBounce, mode, level);
        // Five boxes with widths 2, 3, 5, 7 and 2 at x 0, 4, 9, 16 and 22.
        EventManager.DispatchEvent(new E_FastBounceLevelStart(L(2f, 3f, 5f, 7f, 2f), L(0f, 4f, 9f, 16f, 22f), L(0f, 0f, 0f, 0f, 0f), false));
        EngineLoop.Run(5);
    }

    [Fact]
    public void FastBounceSlotsHoldCoinsOrTraps()
    {
        StartFastBounce(3, 2);
        Assert.Equal(new Vector3(-1f, 4f, -4f), Camera.main.transform.position);
        List<Transform> traps = Level("Trap");
        int slotTwoTraps = traps.Count(t => t.position.x > 9f && t.position.x < 11.5f);
        // The level has six slots, each holding a coin or a trap, so the coin total is six minus
        // the traps. A varying number of traps may fall between x 9 and 11.5, but exactly one lies
        // past x 12.
        Assert.Equal(1 + slotTwoTraps, traps.Count);
        Assert.InRange(traps.Single(t => t.position.x > 12f).position.x, 14.33f, 17.67f);
        Assert.Equal(6 - traps.Count, FastBounceSceneManager.instance.TotalCoinCount);
        Assert.All(Level("Coin"), c => Assert.InRange(c.position.y, 2.8f, 3.0f));
        Assert.Equal(new Vector3(22.3f, 0.5f, 0), Level("EndFlag")[0].position);

        // Mode 1 fills all six slots with coins; mode 2 at level 1 gives three traps and no coins.
        StartFastBounce(1, 2);
        Assert.Empty(Level("Trap"));
        Assert.Equal(6, FastBounceSceneManager.instance.TotalCoinCount);
        StartFastBounce(2);
        Assert.Equal(3, Level("Trap").Count);
        Assert.Equal(0, FastBounceSceneManager.instance.TotalCoinCount);
    }

    [Fact]
    public void FastBounceJumpsByModeAndLandsWithItsSound()
    {
        StartFastBounce(0);
        Rigidbody body = Player.GetComponent<Rigidbody>();
        string sounds = Frames(1, () => EventManager.DispatchEvent(new E_FastBounceStartJump(0.7f)));
        Assert.Contains("sound Game/Common/jump", sounds);
        // In mode 0 a force of 0.7 gives a horizontal speed of 5.8; in mode 1 a force of 0.5 gives
        // the velocity (3.5, 7, 0).
        Assert.Equal(5.8f, body.velocity.x, 3);
        Assert.False(FastBounceSceneManager.instance.CanJump());
        sounds = Frames(70);
        Assert.Contains("sound Game/Common/bounce1", sounds);
        Assert.True(FastBounceSceneManager.instance.CanJump());
        Assert.InRange(Player.position.x, 6.5f, 11.5f);
        // GetCurLevel counts boxes from 1, so landing on the box at x 9 gives 3.
        Assert.Equal(3, FastBounceSceneManager.instance.GetCurLevel());

        StartFastBounce(1);
        EventManager.DispatchEvent(new E_FastBounceStartJump(0.5f));
        Assert.Equal(new Vector3(3.5f, 7f, 0f), Player.GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void FastBounceAutoRunsToTheEdgeAndFails()
    {
        StartFastBounce(0);
        FastBounceSceneManager.instance.StartRun();
        // StartRun sets animation 4 and moves the player 0.1 in x per frame, as x 0.6 after six
        // frames shows. Running off the first box fails once, resets the animation to 0, and turns
        // off the follow camera.
        Assert.Equal(4, Player.GetComponent<AnimateGfx>().curAnimId);
        Frames(6);
        Assert.Equal(0.6f, Player.position.x, 3);
        Frames(60);
        Assert.Equal(1, Sent<E_FastBounceJumpFailed>());
        Assert.Equal(0, Player.GetComponent<AnimateGfx>().curAnimId);
        Assert.False(Player.GetComponent<FollowCameraController>().enabled);
        Assert.False(FastBounceSceneManager.instance.isInGaming);
    }

    [Fact]
    public void FastBounceFinishesOnTheLastBoxAndLeavesCleanly()
    {
        Enter(SceneId.FastBounce, 0);
        // Two boxes at x 0 and 9; a run followed by a 0.7 jump reaches the last one.
        EventManager.DispatchEvent(new E_FastBounceLevelStart(L(2f, 5f), L(0f, 9f), L(0f, 0f), false));
        EngineLoop.Run(5);
        FastBounceSceneManager.instance.StartRun();
        Frames(90, () => EventManager.DispatchEvent(new E_FastBounceStartJump(0.7f)));
        Assert.Equal(1, Sent<E_FastBounceJumpToLast>());
        Assert.Equal(0, Player.GetComponent<AnimateGfx>().curAnimId);
        Assert.False(FastBounceSceneManager.instance.isInGaming);

        StartFastBounce(0);
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        // Leaving the scene mid-game ends the game, and no failure is counted afterwards.
        Assert.False(FastBounceSceneManager.instance.isInGaming);
        Frames(2);
        Assert.Equal(0, Sent<E_FastBounceJumpFailed>());
    }

    [Fact]
    public void FootBallPlacesTheAvatarWithItsCollidersOff()
    {
        Enter(SceneId.FootBall, 0);
        // The football scene adds a drag camera controller, turns the avatar to -90 and disables
        // its capsule. A second start in the same scene keeps the level root, while a start after
        // leaving the scene builds a new one.
        EventManager.DispatchEvent(new E_FootBallLevelStart(true));
        Assert.NotNull(Camera.main.GetComponent<SimpleDragCameraController>());
        Assert.Equal(new Vector3(0, -90, 0), Player.localRotation.eulerAngles);
        Assert.False(Player.GetComponent<CapsuleCollider>().enabled);
        Transform root = Player.parent;
        EventManager.DispatchEvent(new E_FootBallLevelStart(true));
        Assert.Equal(root, Player.parent);
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        EventManager.DispatchEvent(new E_FootBallLevelStart(true));
        Assert.NotEqual(root, Player.parent);
    }

    static void StartRun(int mode, List<int> lanes)
    {
        Enter(SceneId.Run, mode, 5);
        // Four boxes with lengths 4, 6, 5 and 4 at x 1, 6, 11.5 and 16. The lanes list sets each
        // box's z: 0 stays at 0, 1 goes to 1.5 and -1 to -1.5, all boxes 1.5 deep.
        EventManager.DispatchEvent(new E_RunLevelStart(L(4f, 6f, 5f, 4f), L(1f, 6f, 11.5f, 16f), L(0f, 0f, 0f, 0f), lanes, false));
        EngineLoop.Run(5);
    }

    [Fact]
    public void RunLevelLaysLanesCoinsAndTraps()
    {
        // Mode 4 gives only coins, five of them on the two side boxes: three at z 1.5 and two at z
        // -1.5, each turned to 90.
        StartRun(4, L(0, 1, -1, 0));
        Assert.Equal(new[] { 0f, 1.5f, -1.5f, 0f }, Level("Box").Select(b => b.position.z));
        Assert.All(Level("Box"), b => Assert.Equal(1.5f, b.localScale.z));
        Assert.Empty(Level("Trap"));
        List<Transform> coins = Level("Coin");
        Assert.Equal(5, RunSceneManager.instance.TotalCoinCount);
        Assert.Equal(new[] { 1.5f, 1.5f, 1.5f, -1.5f, -1.5f }, coins.Select(c => c.position.z));
        Assert.All(coins, c => Assert.Equal(new Vector3(0, 90, 0), c.eulerAngles));
        Assert.True(coins[3].position.x >= coins[2].position.x + 0.1f);
        Assert.Equal(new Vector3(16.3f, 0.5f, 0), Level("EndFlag")[0].position);

        // Mode 1 gives two traps at least 1.25 apart and no coins; mode 0 gives neither traps nor
        // coins.
        StartRun(1, L(0, 0, 0, 0));
        List<Transform> traps = Level("Trap");
        Assert.Equal(2, traps.Count);
        Assert.True(traps[1].position.x - traps[0].position.x >= 1.25f);
        Assert.Equal(0, RunSceneManager.instance.TotalCoinCount);
        StartRun(0, L(0, 0, 0, 0));
        Assert.Empty(Level("Trap").Concat(Level("Coin")));
    }

    [Fact]
    public void RunChangesLanesAndJumps()
    {
        Enter(SceneId.Run, 0);
        EventManager.DispatchEvent(new E_RunLevelStart(L(4f, 4f, 4f), L(1f, 1f, 5f), L(0f, 0f, 0f), L(0, 1, 0), false));
        EngineLoop.Run(5);
        // E_RunStartMove(0) plays the jump sound and puts the player at z 1.5, with the camera at
        // the offset (-3, 2.5, -0.5); E_RunStartMove(1) then brings it back to z 0.
        string sounds = Frames(1, () => EventManager.DispatchEvent(new E_RunStartMove(0)));
        Assert.Contains("sound Game/Common/jump", sounds);
        Assert.Equal(1.5f, Player.position.z);
        Assert.Equal(Player.position + new Vector3(-3f, 2.5f, -0.5f), Camera.main.transform.position);
        EventManager.DispatchEvent(new E_RunStartMove(1));
        Assert.Equal(0f, Player.position.z);
        // Jump sets y to 1.75 at once, and a second Jump in the air changes nothing; 30 frames
        // bring the player back to 0.5 with the bounce sound.
        RunSceneManager.instance.Jump();
        Assert.Equal(1.75f, Player.position.y, 3);
        RunSceneManager.instance.Jump();
        Assert.Equal(1.75f, Player.position.y, 3);
        sounds = Frames(30);
        Assert.Equal(0.5f, Player.position.y, 3);
        Assert.Contains("sound Game/Common/bounce", sounds);
        Assert.True(RunSceneManager.instance.CanJump());
        Assert.Equal(2, RunSceneManager.instance.GetCurLevel());
    }

    [Fact]
    public void RunRunsToTheEndOrOffTheRoad()
    {
        StartRun(0, L(0, 0, 0, 0));
        RunSceneManager.instance.StartRun();
        Assert.Equal(4, Player.GetComponent<AnimateGfx>().curAnimId);
        Frames(30);
        // At 0.1 per frame, 30 frames give x 3 and 36 frames put the player on the second box.
        // After the remaining frames the run stops on the last box between 16 and 16.2, with one
        // RunToLast.
        Assert.Equal(3f, Player.position.x, 1);
        Frames(6);
        Assert.Equal(2, RunSceneManager.instance.GetCurLevel());
        Frames(144);
        Assert.Equal(1, Sent<E_RunToLast>());
        Assert.Equal(0, Player.GetComponent<AnimateGfx>().curAnimId);
        Assert.InRange(Player.position.x, 16f, 16.2f);

        StartRun(0, L(0, 0, 0, 0));
        // With every box in lane 0, a side move takes the player off the road, so the run fails
        // once and the follow camera stops.
        EventManager.DispatchEvent(new E_RunStartMove(1));
        Frames(30);
        Assert.Equal(1, Sent<E_RunFailed>());
        Assert.False(Player.GetComponent<FollowCameraController>().enabled);
        Assert.False(RunSceneManager.instance.isInGaming);
    }

    [Fact]
    public void RunLeavesItsLevelOnASceneChange()
    {
        StartRun(0, L(0, 0, 0, 0));
        GameSceneManager.instance.ChangeScene((int)SceneId.Login);
        Assert.False(RunSceneManager.instance.isInGaming);
        // After leaving the scene, a move event prints no sound at all.
        Assert.Equal("", Frames(1, () => EventManager.DispatchEvent(new E_RunStartMove(0))));
    }
}
