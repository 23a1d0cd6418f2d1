/*
 * Defines scene ids and the remote calls a role makes inside a scene: forwarding simulation
 * messages, re-entering, querying combat info by object id and attribute data, and fetching a
 * player's scene position by uuid.
 */
using hcore;
using hEngine;


/// <summary>
/// 场景ID，与场景名称、场景中AI ID的xml文件对应
/// </summary>
public enum SceneId {
    /// <summary>
    /// Ids skip 3 and 4, so code must not assume consecutive values.
    /// </summary>
    Login = 1,
    MainCity = 2,
    Game = 5,
    Bounce = 6,                 // 弹珠赛
    FastBounce = 7,             // 急速弹珠赛
    Run = 8,                    // 乐跑训练
    CarRace = 9,                // 飞车大赛

    BasketBall = 10,            // 篮球（实时）
    FootBall = 11,              // 足球（快转）

}


public interface RoleSceneInterface {
    [ProtoFunction(1, true, 10000)]
    void sendSimulationMessage([ProtoParam(1)]NetBuffer msgBuffer);


    [ProtoFunction(2, false, 10000)]
    void reEnter();


    [ProtoFunction(3, false, 10000)]
    NetBuffer queryCombatInfoByAttr([ProtoParam(1)]int gameObjectId, [ProtoParam(2)]NetBuffer attrData);

	[ProtoFunction(4, false, 10000)]
	Vector3f queryPlayerScenePos([ProtoParam(1)]long uuid);
}
