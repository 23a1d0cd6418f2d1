/*
 * Runs the bounce minigame. On load it subscribes to level, force, jump and scene-switch events,
 * and adds a per-frame update. A level-start event builds the player, the boxes, the coins or
 * traps and an end flag. Force events tune the player's balance, and jump events launch the player
 * when it is at rest. Each frame the camera follows the player; falling to y 0 or below raises a
 * failure event, and coming to rest on the last box raises E_BounceJumpToLast. isInGaming gates
 * all of this, and the static startJump tells BouncePlayer when to start playing landing sounds.
 */
using System;
using UnityEngine;

/// <summary>弹跳</summary>
public class BounceSceneManager : Singleton<BounceSceneManager>
{
    /// <summary>加载时初始化</summary>
    [InitOnLoad]
    private static void OnLoad()
    {
        Singleton<BounceSceneManager>.instance.Init();
    }
    /// <summary>场景初始化</summary>
    public void Init()
    {
        EventManager.RegisterEventHandler<E_BounceLevelStart>(OnLevelStart);
        EventManager.RegisterEventHandler<E_BounceForceChanged>(OnForceChanged);
        EventManager.RegisterEventHandler<E_BounceStartJump>(OnStartJump);
        // OnUpdate runs every frame even before any level exists, so it depends on its null check
        // of _playerTransform.
        Singleton<TimerManager>.instance.AddUpdate(OnUpdate);
        EventManager.RegisterEventHandler<E_SwitchSceneEnd>(OnSceneChanged);

    }
    /// <summary>游戏物体</summary>
    private GameObject _gameNode;
    /// <summary>玩家</summary>
    private BoneController _playerBC;
    /// <summary>玩家Rigidbody</summary>
    private Rigidbody _playerRigidbody;
    /// <summary>玩家transform</summary>
    private Transform _playerTransform;
    /// <summary>摄像机transform</summary>
    private Transform _cameraTransform;
    /// <summary>终点位置</summary>
    private Vector3 _endPos;
    /// <summary>终点大小</summary>
    private float _endSize;
    /// <summary>每帧更新</summary>
    private void OnUpdate()
    {
        if(_playerTransform!=null)
        {
            if (_playerTransform.position.y > 0)
            {
                // The camera keeps a fixed offset from the player. Fail returns at once when no
                // game is running, so the failure event is sent once even though this branch
                // repeats every frame.
                _cameraTransform.position = new Vector3(_playerTransform.position.x + 1.45f, _playerTransform.position.y + 2.11f, _playerTransform.position.z - 2.52f);
            }
            else
            {
                Fail();
            }

            // Arrival needs an exactly zero velocity, x within half the end box width plus 0.1,
            // and feet within 0.02 of the box top. For example, an end box at x 10 with size 2
            // accepts x from 8.9 to 11.1. Clearing isInGaming stops a second dispatch.
            if (isInGaming && _playerRigidbody.velocity == Vector3.zero && Math.Abs(_playerTransform.position.x - _endPos.x) < _endSize / 2 + 0.1 && Math.Abs(_playerTransform.position.y - _endPos.y - 0.5) < 0.02)
            {
                isInGaming = false;
                EventManager.DispatchEvent(new E_BounceJumpToLast());
            }
        }
    }
    /// <summary>设置游戏关卡</summary>
    private void OnLevelStart(E_BounceLevelStart a)
    {
        GameObject boxMould = ResUtils.Load<GameObject>("Ingame/Bounce/Box");
        //建节点
        if(!a.startGame)
        {
            // Destroying the node also removes every child it holds: the old player, boxes, coins
            // and flag. With startGame true, an existing node is kept and the new objects are
            // added to it.
            GameObject.Destroy(_gameNode);  
            _gameNode=null;
        }
        if (_gameNode == null)
        {
            _gameNode = new GameObject();
        }

        //建小人
        Avatar avatar = RoleAvatar.Instance.getAvatar();
        LogicObject player = new LogicObject(123, 16);
        player.AddComponent<Entity>(new Entity(avatar.modelId));
        player.AddComponent<AvatarOwner>(new AvatarOwner(avatar));
        player.AddComponent<EquipOwner>(new EquipOwner());
        player.AddComponent<Animate>(new Animate());
        player.Start(null);
        player.gameObject.AddComponent<BouncePlayer>();
        _playerBC = player.gameObject.AddComponent<BoneController>();
        // A gender value of 2 selects the female balance data; any other value selects the male
        // data.
        if (Role.Instance.Gender == 2)
        {
            GameObject controllerModel = ResUtils.Load<GameObject>("Ingame/Bounce/FemaleBoneController");
            _playerBC.controllerData = controllerModel.GetComponent<BoneControllerData>();
        }
        else
        {
            GameObject controllerModel = ResUtils.Load<GameObject>("Ingame/Bounce/MaleBoneController");
            _playerBC.controllerData = controllerModel.GetComponent<BoneControllerData>();
        }
        // The capsule is swapped for a thin box spanning local y 0 to 1.64. This puts the
        // collider's bottom at the origin, which the 0.5 height checks rely on.
        CapsuleCollider cc = player.gameObject.GetComponent<CapsuleCollider>();
        if(cc!=null)
        {
            GameObject.Destroy(cc);
        }
        BoxCollider boxCollider=player.gameObject.AddComponent<BoxCollider>();
        boxCollider.center = new Vector3(0, 0.82f, 0);
        boxCollider.size = new Vector3(0.1f, 1.64f, 0.1f);
        
        _playerRigidbody = player.gameObject.AddComponent<Rigidbody>();
        // Motion stays in the x-y plane and the body never tips over; only the bone controller
        // shows the balance.
        _playerRigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        _playerTransform = player.gameObjectTransform;
        _cameraTransform = Camera.main.transform;

        Expand.SetParent(player.gameObject, _gameNode);
        player.gameObjectTransform.position = new Vector3(0, 0.5f, 0);
        player.gameObjectTransform.localRotation = Quaternion.Euler(new Vector3(0, 90f, 0));
        
        //初始化箱子
        for(int i=0;i<a.boxSizes.Count;i++)
        {
            Vector3 pos=new Vector3(a.boxPosX[i], a.boxPosY[i], 0);
            GameObject go=GameObject.Instantiate(boxMould);
            Expand.SetParent(go, _gameNode);
            go.transform.position = pos;
            go.transform.localScale = new Vector3(a.boxSizes[i], 1, 1);
        }
        //初始化金币和路障
        TotalCoinCount = 0;
        // Mode 1 places coins, mode 2 places traps, and any other mode places neither. Seeding
        // with the level number gives the same layout on every replay. The first and last boxes
        // are skipped, so 5 boxes give 3 coins, and fewer than 3 boxes give none.
        if (RoleGame.Instance.curMode == 1)
        {
            System.Random ran = new System.Random(RoleGame.Instance.curLevel);
            GameObject gameObjMould = ResUtils.Load<GameObject>("Ingame/Bounce/Coin");
            for (int i = 1; i < a.boxSizes.Count - 1; i++)
            {
                GameObject go = GameObject.Instantiate(gameObjMould);
                Expand.SetParent(go, _gameNode);
                Vector3 pos = Vector3.zero;
                pos.x = RandomUtils.RandomFloat(ran, a.boxPosX[i] - a.boxSizes[i] / 2, a.boxPosX[i] + a.boxSizes[i] / 2);
                // Both bounds are the same, so a coin's height is always 0.65 above its box.
                pos.y = RandomUtils.RandomFloat(ran, a.boxPosY[i] + 0.65f, a.boxPosY[i] + 0.65f);
                go.transform.position = pos;
                TotalCoinCount++;
            }
        }
        else if(RoleGame.Instance.curMode==2)
        {
            System.Random ran = new System.Random(RoleGame.Instance.curLevel);
            GameObject trapMould = ResUtils.Load<GameObject>("Ingame/Bounce/Trap");
            for (int i = 1; i < a.boxSizes.Count - 1; i++)
            {
                GameObject go = GameObject.Instantiate(trapMould);
                Expand.SetParent(go, _gameNode);
                Vector3 pos = Vector3.zero;
                // Traps are kept 0.5 in from each box edge. A box at x 4 with width 3 gives a
                // range of 3 to 5.
                pos.x = RandomUtils.RandomFloat(ran, a.boxPosX[i] - a.boxSizes[i] / 2+0.5f, a.boxPosX[i] + a.boxSizes[i] / 2-0.5f);
                pos.y = a.boxPosY[i] + 0.5f;
                go.transform.position = pos;
            }

        }
        //初始化终点
        _endPos = new Vector3(a.boxPosX[a.boxPosX.Count - 1], a.boxPosY[a.boxPosY.Count - 1], 0);
        _endSize = a.boxSizes[a.boxSizes.Count - 1];
        GameObject flagMould = ResUtils.Load<GameObject>("Game/Common/EndFlag");
        GameObject endFlag = GameObject.Instantiate(flagMould);
        Expand.SetParent(endFlag, _gameNode);
        // The flag stands 0.3 inside the end box's right edge, at its top.
        endFlag.transform.position = _endPos + new Vector3(a.boxSizes[a.boxSizes.Count - 1] / 2 - 0.3f, 0.5f, 0);

        //开始游戏
        isInGaming = true;
        // Resetting this keeps BouncePlayer silent until the first jump of the new level.
        startJump = false;
    }
    /// <summary>角色平衡事件(与服务器无关)</summary>
    private void OnForceChanged(E_BounceForceChanged a)
    {
        if (!isInGaming)
        {
            return;
        }
        // The force only changes the balance pose here; OnStartJump reads the force from its own
        // event.
        _playerBC.percent = a.force;
    }
    /// <summary>开始跳跃</summary>
    private void OnStartJump(E_BounceStartJump a)
    {
        if (!isInGaming)
        {
            return;
        }
        if(!CanJump())
        {
            return;
        }
        startJump = true;
        Singleton<SceneSoundManager>.instance.PlaySound(ResUtils.Load<AudioClip>("Game/Common/jump"), _playerTransform.position, 1f);
        // Velocity grows linearly with force: force 0 gives (2, 3) and force 1 gives (5, 7.5).
        _playerRigidbody.velocity = new Vector3(2 + 3 * a.force,3 + 4.5f* a.force, 0);
    }
    /// <summary>失败</summary>
    public void Fail()
    {
        if(!isInGaming)
        {
            return;
        }
        isInGaming = false;
        EventManager.DispatchEvent(new E_BounceJumpFailed());
    }
    /// <summary>是否能跳(只认为在落地的时候才可以跳)</summary>
    public bool CanJump()
    {
        // Horizontal speed is at least 2 while airborne, so this is true only once the player has
        // landed and stopped.
        return _playerRigidbody.velocity.magnitude < 0.01f;
    }

    //deal with memory problems
    private void OnSceneChanged(E_SwitchSceneEnd a)
    {
        // Drops references when leaving the Bounce scene so destroyed objects are not touched; OnUpdate
        // then stops on the null transform.
        if(Singleton<GameSceneManager>.instance.CurSceneId!=(int)SceneId.Bounce)
        {
            _gameNode = null;
            _playerBC=null;
            _playerRigidbody=null;
            _playerTransform=null;
            _cameraTransform=null;
        }
    }

    //变量
    /// <summary>游戏中</summary>
    public bool isInGaming;
    /// <summary>
    /// Reset to zero for each level and counts only spawned coins, so it stays 0 outside mode 1.
    /// </summary>
    public int TotalCoinCount;
    /// <summary>
    /// Static so BouncePlayer can read it without a manager reference.
    /// </summary>
    public static bool startJump;



}
