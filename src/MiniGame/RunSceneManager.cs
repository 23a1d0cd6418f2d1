/*
 * Builds and runs a lane-based runner level. E_RunLevelStart spawns the player, one box per road
 * segment, and seeded traps or coins. UpdateFrame moves the player along x and checks for failure
 * or finish. E_RunStartMove and Jump shift the player between lanes or upward. The state fields
 * connect these handlers, and StartRun must be called after a level starts before any forward
 * movement happens.
 */
using UnityEngine;
using System.Collections.Generic;
using FrameWork.Tools;
using System;
using Spine;

public class RunSceneManager : Singleton<RunSceneManager>
{
    [InitOnLoad]
    static void OnInitOnLoad()
    {
        Singleton<RunSceneManager>.instance.Init();
    }

    public void Init()
    {
        EventManager.RegisterEventHandler<E_RunLevelStart>(OnRunLevelStart);
        EventManager.RegisterEventHandler<E_RunStartMove>(OnRunStartMove);

        TimerManager.instance.AddUpdate(UpdateFrame);

        EventManager.RegisterEventHandler<E_SwitchSceneEnd>(OnSwitchSceneEnd);
    }

    void UpdateFrame()
    {
        // playerTransform is null until a level has been built, and again after leaving the Run
        // scene, so the per-tick checks are skipped then.
        if (playerTransform != null)
        {
            if (playerTransform.position.y <= 0)
            {
                // This runs on every tick while the player is below zero; Fail's isInGaming guard
                // makes sure E_RunFailed is sent only once.
                Fail();
            }

            if (isInGaming && playerTransform.position.x > EndPos.x)
            {
                // Finishing needs three things: the player is past the last box's centre, has
                // almost stopped, and stands on that box, which the code treats as box y + 0.5.
                // Rigidbody velocity only reflects physics motion such as falling. It does not
                // include the direct x shift made below.
                if (playerRigidbody.velocity.magnitude < 0.1f &&
                    Math.Abs(playerTransform.position.y - EndPos.y - 0.5) < 0.02)
                {
                    isInGaming = false;
                    StopRun();
                    EventManager.DispatchEvent(new E_RunToLast());
                }
            }
            if (mIsRunning)
            {
                // Movement writes the transform directly instead of using physics. For example,
                // moveSpeed 3 with deltaTime 0.02 advances x by 0.06.
                playerTransform.position = new Vector3(playerTransform.position.x + Time.deltaTime * moveSpeed, playerTransform.position.y, playerTransform.position.z);
            }
        }
    }

    void OnRunLevelStart(E_RunLevelStart evt)
    {
        GameObject boxPrefab = ResUtils.Load<GameObject>("Ingame/Run/Box");

        // When startGame is false, the old level is destroyed and rebuilt. Otherwise an existing
        // root is reused and the new objects are added to it.
        if (evt.startGame == false)
        {
            GameObject.Destroy(mLevelRoot);
            mLevelRoot = null;
        }

        if (mLevelRoot == null)
        {
            mLevelRoot = new GameObject();
        }

        Avatar avatar = RoleAvatar.Instance.getAvatar();

        LogicObject player = new LogicObject(123, 16);
        player.AddComponent<Entity>(new Entity(avatar.modelId));
        player.AddComponent<AvatarOwner>(new AvatarOwner(avatar));
        player.AddComponent<EquipOwner>(new EquipOwner());
        player.AddComponent<Animate>(new Animate());
        player.Start(null);

        player.gameObject.AddComponent<RunPlayer>();
        player.gameObject.AddComponent<FollowCameraController>();
        player.gameObject.AddComponent<DragCameraController>();
        player.gameObject.AddComponent<PinchCameraController>();

        // The capsule is replaced by a thin box collider whose bottom sits at the feet: its centre
        // is at 0.82 and its height is 1.64, so it spans 0 to 1.64.
        CapsuleCollider capsule = player.gameObject.GetComponent<CapsuleCollider>();
        if (capsule != null)
        {
            GameObject.Destroy(capsule);
        }
        BoxCollider boxCollider = player.gameObject.AddComponent<BoxCollider>();

        boxCollider.center = new Vector3(0, 0.82f, 0);
        boxCollider.size = new Vector3(0.1f, 1.64f, 0.1f);

        playerRigidbody = player.gameObject.AddComponent<Rigidbody>();

        // Freezing rotation stops the rigidbody from tipping over on box edges while gravity still
        // acts on it.
        playerRigidbody.constraints = RigidbodyConstraints.FreezeRotation;

        playerTransform = player.gameObjectTransform;

        cameraTransform = Camera.main.transform;

        cameraTransform.position = new Vector3(playerTransform.position.x - 3.0f, playerTransform.position.y + 3, playerTransform.position.z - 0.5f);

        cameraTransform.LookAt(playerTransform.position + new Vector3(0, 2, 0));

        Expand.SetParent(player.gameObject, mLevelRoot);

        // The root is a fresh GameObject at the origin, so the later localPosition edits in
        // OnRunStartMove match world positions.
        player.gameObjectTransform.position = new Vector3(0, 0.5f, 0);
        player.gameObjectTransform.localRotation = Quaternion.Euler(new Vector3(0, 90, 0));

        mRoadList.Clear();

        int i = 0;
        float z = 0;
        Vector3 position;
        GameObject box;
        // boxDir, boxPosX and boxPosY are indexed in parallel with boxSizes. A direction of -1 or
        // 1 selects the lane offset by one RoadWidth on z, and any other value selects the centre
        // lane.
        for (i = 0; i < evt.boxSizes.Count; i++)
        {
            z = 0;
            if (evt.boxDir[i] == -1)
            {
                z = z - RunUtils.RoadWidth;
            }
            else if (evt.boxDir[i] == 1)
            {
                z = z + RunUtils.RoadWidth;
            }
            position = new Vector3(evt.boxPosX[i], evt.boxPosY[i], z);

            box = GameObject.Instantiate(boxPrefab);
            Expand.SetParent(box, mLevelRoot);

            box.transform.position = position;
            // The x scale is the box length. CanJump, GetCurLevel and the flag placement all read
            // length and position back from these transforms.
            box.transform.localScale = new Vector3(evt.boxSizes[i], 1, RunUtils.RoadWidth);

            mRoadList.Add(box.transform);
        }

        TotalCoinCount = 0;

        // Seeding with the level number makes the same level produce the same trap and coin layout
        // every time it is built.
        System.Random random = new System.Random(RoleGame.Instance.curLevel);

        GameObject coinPrefab = ResUtils.Load<GameObject>("Ingame/Run/Coin");
        GameObject trapPrefab = ResUtils.Load<GameObject>("Ingame/Run/Trap");

        Vector3 lastPos = Vector3.zero;

        Vector3 lastTrapPos = Vector3.zero;
        // The first and last boxes are skipped, so they never carry traps or coins.
        for (int j = 1; j < evt.boxSizes.Count - 1; j++)
        {
            int coinCount = 0;

            // In modes 1 and 3, each middle box gets exactly one slot. In other modes, boxes
            // shorter than 4 get one slot, shorter than 6 get two, and longer boxes get three.
            if (RoleGame.Instance.curMode == 1 || RoleGame.Instance.curMode == 3)
            {
                coinCount = 1;
            }
            else if (evt.boxSizes[j] < 4)
            {
                coinCount = 1;
            }
            else if (evt.boxSizes[j] < 6)
            {
                coinCount = 2;
            }
            else
            {
                coinCount = 3;
            }

            float pz = 0;
            if (evt.boxDir[j] == -1)
            {
                pz = pz - RunUtils.RoadWidth;
            }
            else if (evt.boxDir[j] == 1)
            {
                pz = pz + RunUtils.RoadWidth;
            }

            for (int k = 0; k < coinCount; k++)
            {
                bool ifCanGen = false;

                if (RoleGame.Instance.curMode == 1 || RoleGame.Instance.curMode == 3)
                {
                    ifCanGen = true;
                }
                else if (coinCount == 3 && k == 1)
                {
                    ifCanGen = true;
                }
                else if (coinCount == 2 && k == 1)
                {
                    ifCanGen = RandomUtils.RandomNumber(random, 0, 3) != 0;
                }

                // Slot outcomes by mode: mode 0 produces nothing, modes 1 and 3 produce one trap
                // per box, and mode 4 produces only coins. Any other mode puts a trap in slot 1
                // when ifCanGen is true and coins in the remaining slots.
                if (ifCanGen && RoleGame.Instance.curMode != 0 && RoleGame.Instance.curMode != 4)
                {
                    GameObject trap = GameObject.Instantiate(trapPrefab);
                    Expand.SetParent(trap, mLevelRoot);
                    Vector3 cPos = Vector3.zero;

                    // The box is cut into coinCount equal slices and x is drawn from slice k. For
                    // example, a box at x 10 of length 6 with 3 slots has a left edge at 7, so
                    // slot 1 draws from 9 to 11. The result is then clamped to 0.5 inside the box
                    // ends.
                    cPos.x = RandomUtils.RandomFloat(random, evt.boxPosX[j] - evt.boxSizes[j] / 2 + evt.boxSizes[j] / coinCount * k, evt.boxPosX[j] - evt.boxSizes[j] / 2 + evt.boxSizes[j] / coinCount * (k + 1));
                    if (cPos.x < evt.boxPosX[j] - evt.boxSizes[j] / 2 + 0.5)
                    {
                        cPos.x = evt.boxPosX[j] - evt.boxSizes[j] / 2 + 0.5f;
                    }
                    else if (cPos.x > evt.boxPosX[j] + evt.boxSizes[j] / 2 - 0.5)
                    {
                        cPos.x = evt.boxPosX[j] + evt.boxSizes[j] / 2 - 0.5f;
                    }

                    // lastTrapPos carries across boxes, so a trap within 1.25 of the previous trap
                    // is pushed 1.25 past it. This can place it beyond the clamp just applied.
                    if (Math.Abs(cPos.x - lastTrapPos.x) < 1.25f)
                    {
                        cPos.x = lastTrapPos.x + 1.25f;
                    }

                    // Traps sit at the standing height (box y + 0.5) used by CanJump and
                    // UpdateFrame.
                    cPos.y = evt.boxPosY[j] + 0.5f;
                    cPos.z = pz;

                    trap.transform.position = cPos;
                    lastTrapPos = cPos;

                    continue;
                }

                if (RoleGame.Instance.curMode != 0 && RoleGame.Instance.curMode != 1 && RoleGame.Instance.curMode != 3)
                {
                    GameObject coin = GameObject.Instantiate(coinPrefab);
                    Expand.SetParent(coin, mLevelRoot);
                    Vector3 cPos = Vector3.zero;

                    cPos.x = RandomUtils.RandomFloat(random, evt.boxPosX[j] - evt.boxSizes[j] / 2 + evt.boxSizes[j] / coinCount * k, evt.boxPosX[j] - evt.boxSizes[j] / 2 + evt.boxSizes[j] / coinCount * (k + 1));
                    cPos.y = evt.boxPosY[j] + 1.8f;
                    cPos.z = pz;

                    // Spacing is only adjusted when the lane changes from the previous coin. A
                    // coin that is not higher gets at least 0.1 of x past the previous coin, and a
                    // higher one gets 0.3. lastPos starts at the origin, so the first coin is
                    // compared against lane 0.
                    if (Math.Abs(cPos.z - lastPos.z) > 0.1f)
                    {
                        if (cPos.y - lastPos.y <= 0 && cPos.x - lastPos.x < 0.1f)
                        {
                            cPos.x = lastPos.x + 0.1f;
                        }
                        else if (cPos.y - lastPos.y > 0 && cPos.x - lastPos.x < 0.3f)
                        {
                            cPos.x = lastPos.x + 0.3f;
                        }
                    }

                    lastPos = cPos;

                    coin.transform.position = cPos;
                    coin.transform.eulerAngles = new Vector3(0, 90, 0);
                    // Only coins are counted; traps do not change TotalCoinCount.
                    TotalCoinCount++;
                }
            }
        }

        // The finish point comes from the last box and always uses z 0. These lookups need at
        // least one box, since empty lists make the indexing throw.
        EndPos = new Vector3(evt.boxPosX[evt.boxPosX.Count - 1], evt.boxPosY[evt.boxPosY.Count - 1], 0);
        EndSize = evt.boxSizes[evt.boxSizes.Count - 1];

        GameObject flag = GameObject.Instantiate(ResUtils.Load<GameObject>("Game/Common/EndFlag"));
        Expand.SetParent(flag, mLevelRoot);
        flag.transform.position = mRoadList[mRoadList.Count - 1].position + new Vector3(0.3f, 0.5f, 0);

        // The level is live but the player stands still until StartRun sets mIsRunning.
        isInGaming = true;
        mIsRunning = false;
        startJump = false;
    }

    void OnRunStartMove(E_RunStartMove evt)
    {
        if (isInGaming == false)
            return;

        Vector3 localPosition = playerTransform.localPosition;

        // A dir of 0 steps toward +z and any other value toward -z. The shift is not clamped to
        // the three lanes, and a move off the boxes lets the body drop until the y <= 0 check ends
        // the run.
        if (evt.dir == 0)
        {
            localPosition.z += RunUtils.RoadWidth;
        }
        else
        {
            localPosition.z -= RunUtils.RoadWidth;
        }

        playerTransform.localPosition = localPosition;

        // The follow camera is refreshed right after the jump sideways instead of waiting for its
        // own update.
        playerTransform.GetComponent<FollowCameraController>().RefreshPosition();

        SceneSoundManager.instance.PlaySound(ResUtils.Load<AudioClip>("Game/Common/jump"), playerTransform.position, 1);
    }

    /// <summary>
    /// This needs a built level, since playerTransform is read without a null check.
    /// </summary>
    public void StartRun()
    {
        mIsRunning = true;
        AnimateGfx ag = playerTransform.GetComponent<AnimateGfx>();
        if (ag != null)
        {
            ag.Play(4, null, true);
        }
    }

    public void StopRun()
    {
        mIsRunning = false;
        AnimateGfx ag = playerTransform.GetComponent<AnimateGfx>();
        if (ag != null)
        {
            ag.Play(0, null, true);
        }
    }

    public void Fail()
    {
        // The guard keeps failure one-shot even though UpdateFrame keeps calling it.
        if (isInGaming == false)
            return;

        isInGaming = false;

        StopRun();

        EventManager.DispatchEvent(new E_RunFailed());
        // Disabling the follow camera leaves the view where the fall began.
        playerTransform.GetComponent<FollowCameraController>().enabled = false;
    }

    public void Jump()
    {
        if (isInGaming == false)
            return;

        if (CanJump() == false)
        {
            return;
        }

        RunSceneManager.startJump = true;
        SceneSoundManager.instance.PlaySound(ResUtils.Load<AudioClip>("Game/Common/jump"), playerTransform.position, 1);
        // A jump is an instant 1.25 rise rather than an applied force, and the rigidbody's gravity
        // brings the player back down.
        playerTransform.position = new Vector3(playerTransform.position.x, playerTransform.position.y + 1.25f, playerTransform.position.z);
        playerTransform.GetComponent<FollowCameraController>().RefreshPosition();
    }

    public bool CanJump()
    {
        foreach (Transform road in mRoadList)
        {
            // For example, a box at x 10 with length 6 and y 2 accepts x from 7 to 13 and y
            // strictly between 2.45 and 2.55.
            if (playerTransform.position.x <= road.position.x + road.localScale.x / 2 &&
                playerTransform.position.x >= road.position.x - road.localScale.x / 2 &&
                Math.Abs(playerTransform.position.y - road.position.y - 0.5) < 0.05f)
            {
                return true;
            }
        }

        return false;
    }

    public int GetCurLevel()
    {
        // This returns the index of the first box whose left edge lies ahead of the player, with a
        // minimum of 1. For example, with left edges 0, 5 and 10, x 7 returns 2 and x -1 returns
        // 1. Past every left edge it returns the box count, and an empty list gives 0.
        for (int i = 0; i < mRoadList.Count; i++)
        {
            if (mRoadList[i].position.x - mRoadList[i].localScale.x / 2 > playerTransform.position.x)
            {
                if (i > 0)
                {
                    return i;
                }
                else
                {
                    return 1;
                }
            }
        }

        return mRoadList.Count;
    }

    /// <summary>
    /// This is the parent of every spawned object, so destroying it clears the whole level.
    /// </summary>
    GameObject mLevelRoot;
    Rigidbody playerRigidbody;
    Transform playerTransform;
    List<Transform> mRoadList = new List<Transform>();
    Transform cameraTransform;

    /// <summary>
    /// This is set from the last box and read by UpdateFrame's finish test.
    /// </summary>
    Vector3 EndPos;
    float EndSize;

    /// <summary>
    /// This is true from level build until failure, finish or a scene switch. OnRunStartMove, Fail
    /// and Jump ignore calls while it is false.
    /// </summary>
    public bool isInGaming;

    /// <summary>
    /// This is static, so every level shares one speed in units per second.
    /// </summary>
    public static float moveSpeed = 3.0f;
    void OnSwitchSceneEnd(E_SwitchSceneEnd evt)
    {
        // Leaving the Run scene drops every reference, since the level objects no longer exist after
        // the switch.
        if (Singleton<GameSceneManager>.instance.CurSceneId != (int)SceneId.Run)
        {
            mLevelRoot = null;
            playerRigidbody = null;
            playerTransform = null;
            cameraTransform = null;
            mIsRunning = false;
            isInGaming = false;
        }
    }

    public int TotalCoinCount;

    /// <summary>
    /// This gates the forward x shift in UpdateFrame. Only StartRun sets it, while StopRun, level
    /// build and a scene switch clear it.
    /// </summary>
    private bool mIsRunning = false;

    /// <summary>
    /// This is static. Jump sets it and each level build clears it.
    /// </summary>
    public static bool startJump = false;
}
