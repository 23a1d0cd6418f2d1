using System;
using System.Collections.Generic;
using hcore;

/// <summary>
/// The role's scene: sends scene messages to the server (RoleScene.sendSimulationMessage), takes the server's
/// back (ClientRoleScene) to the message dispatchers, and follows the scene the server puts the role in.
/// </summary>
public class RoleScene
{
    public static RoleScene Instance = new RoleScene();

    public Table_SceneClass CurSceneClass;

    [InitOnLoad]
    static void Init()
    {
        MainLogic.GameMessageDispatcher.RegisterMessageHandler<MsgResponseEnterScene>((ushort)MessageId.MID_MsgResponseEnterScene, Instance.OnEnterScene);
    }

    /// <summary>The home scene (SceneClass type 3) is switched by HomeSceneManager.</summary>
    void OnEnterScene(MsgResponseEnterScene msg)
    {
        CurSceneClass = Table_SceneClass.getById(msg.sceneClassId);
        if (CurSceneClass == null || CurSceneClass.Type != 3)
        {
            GameSceneManager.instance.ChangeScene(msg.sceneId, msg.enterPos, msg.sceneResPath);
        }
    }

    public void sendSimulationMessage(object msg)
    {
        ((RoleSceneProxy)hcore.System.Instance.CreateProxy("RoleScene", Role.Instance.Uuid)).sendSimulationMessage(ToBuffer(msg));
    }

    /// <summary>The combat attributes a creature of that GameObject row has with those attributes.</summary>
    public void queryCombatInfoByAttr(int gameObjectId, NetBuffer attrData, Callback<NetBuffer> callback)
    {
        ((RoleSceneProxy)hcore.System.Instance.CreateProxy("RoleScene", Role.Instance.Uuid)).queryCombatInfoByAttr(gameObjectId, attrData, callback);
    }

    /// <summary>A message as its MessageId code (MID_ and its class name) and then its fields.</summary>
    public static NetBuffer ToBuffer(object msg)
    {
        NetOutStream outStream = new NetOutStream();
        outStream.Write((ushort)(MessageId)Enum.Parse(typeof(MessageId), "MID_" + msg.GetType().Name));
        Serializer.Save(outStream, 1, msg.GetType(), msg);
        return new NetBuffer(outStream.ToArray());
    }

    public static object FromBuffer(NetBuffer buffer, out ushort code)
    {
        NetInStream inStream = new NetInStream(buffer);
        code = inStream.ReadUInt16();
        Type type = MessageType(code);
        object msg = null;
        Serializer.Load(inStream, Serializer.ParseDataType(inStream.ReadCount()), type, ref msg);
        return msg;
    }

    static Dictionary<ushort, Type> sMessageTypes;

    /// <summary>The message class of a code: its MID_ name (a code can have other names too) less the prefix.</summary>
    static Type MessageType(ushort code)
    {
        if (sMessageTypes == null)
        {
            sMessageTypes = new Dictionary<ushort, Type>();
            foreach (string name in Enum.GetNames(typeof(MessageId)))
            {
                if (name.StartsWith("MID_"))
                {
                    sMessageTypes[(ushort)(MessageId)Enum.Parse(typeof(MessageId), name)] = Type.GetType(name.Substring(4));
                }
            }
        }
        return sMessageTypes[code];
    }

    public class ClientRoleScene : ClientRoleSceneServlet
    {
        public ClientRoleScene(bool reg, long id) : base(reg, id)
        {
        }

        public override void sendSimulationMessage(NetBuffer msgBuffer)
        {
            ushort code;
            object msg = FromBuffer(msgBuffer, out code);
            MainLogic.GameMessageDispatcher.Dispatch(code, msg);
        }

        public override void sendIngameMessage(NetBuffer msgBuffer)
        {
            sendSimulationMessage(msgBuffer);
        }
    }
}

/// <summary>The tower game runs in the scene SceneId.Game.</summary>
public class MagicTowerSceneManager : Singleton<MagicTowerSceneManager>
{
    public bool IsInMagicTowerScene
    {
        get { return GameSceneManager.instance.CurSceneId == (int)SceneId.Game; }
    }
}

/// <summary>The role's tower data; made when the role enters the tower.</summary>
public partial class RoleMagicTower
{
    public static RoleMagicTower Instance;

    public bool IsInMagicTowerScene
    {
        get { return Singleton<MagicTowerSceneManager>.instance.IsInMagicTowerScene; }
    }
}
