// Stand-in for the game server's homes (part of the server stand-in): keeps each role's home and the videos put
// on its fitment items, and sends the home's messages through the first commit's ClientRoleScene proxy.
using System.Collections.Generic;
using hcore;

public static class ServerHome
{
    public const int HomeScene = 20;
    public static Dictionary<long, HomeData> homes = new Dictionary<long, HomeData>();
    public static Dictionary<long, MediaData> videos = new Dictionary<long, MediaData>();

    static ServerSession Find(long roleUuid)
    {
        return ServerOnline.sessions[roleUuid];
    }

    public static HomeData Home(long roleUuid)
    {
        if (!homes.ContainsKey(roleUuid))
            homes[roleUuid] = new HomeData();
        return homes[roleUuid];
    }

    static void Send(ServerSession state, object msg)
    {
        new ClientRoleSceneProxy("ClientRoleScene", state.role.uuid) { Session = state.session }.sendSimulationMessage(RoleScene.ToBuffer(msg));
    }

    /// <summary>Puts the role in its home scene, then sends it the whole home.</summary>
    public static void EnterHome(long roleUuid)
    {
        ServerSession state = Find(roleUuid);
        state.sceneId = HomeScene;
        Send(state, new MsgResponseEnterScene { sceneClassId = HomeScene, sceneId = HomeScene, sceneResPath = "Home" });
        Send(state, new MsgSyncHomeData { homeData = Home(roleUuid) });
    }

    /// <summary>Places an item, or moves one already placed, with the video put on it.</summary>
    public static void PlaceFitment(long roleUuid, long itemId, FitmentData data)
    {
        MediaData video;
        data.videoUuid = videos.TryGetValue(itemId, out video) ? video.uuid : 0;
        Home(roleUuid).fitmentData[itemId] = data;
        Send(Find(roleUuid), new MsgPlaceFitment { fitmentItemId = itemId, homeId = roleUuid, fitmentData = data });
    }

    /// <summary>Takes an item away, with every item standing on it.</summary>
    public static void UnPlaceFitment(long roleUuid, long itemId)
    {
        Remove(Home(roleUuid).fitmentData, itemId);
        Send(Find(roleUuid), new MsgUnPlaceFitment { fitmentItemId = itemId });
    }

    static void Remove(Dictionary<long, FitmentData> fitments, long itemId)
    {
        fitments.Remove(itemId);
        foreach (KeyValuePair<long, FitmentData> fitment in new List<KeyValuePair<long, FitmentData>>(fitments))
        {
            if (fitment.Value.parentItemId == itemId)
                Remove(fitments, fitment.Key);
        }
    }
}

public partial class ServerRolePackage : RolePackageServlet
{
    ServerSession state;

    public ServerRolePackage(ServerSession state) : base(false, 0)
    {
        this.state = state;
    }

    /// <summary>Puts the video on a placed item, which the client hears as the item placed again.</summary>
    public override void setFitmentVideo(long itemUuid, long ownerUuid, long mediaUuid, string path)
    {
        if (state.role == null || !ServerHome.Home(state.role.uuid).fitmentData.ContainsKey(itemUuid))
            return;
        ServerHome.videos[itemUuid] = new MediaData { ownerUuid = ownerUuid, uuid = mediaUuid, path = path };
        ServerHome.PlaceFitment(state.role.uuid, itemUuid, ServerHome.Home(state.role.uuid).fitmentData[itemUuid]);
    }
}
