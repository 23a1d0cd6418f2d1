// TEMPORARY (delete on merge): members that this windows call on classes other issues bring in
// (MagicTowerUtils with the map window, MagicTowerLevelUpUIBehavior with the package issue, MsgMagicTowerFightRankResult
// with the ranking issue); they stand here only so that this branch builds on its own.
public class MagicTowerUtils
{
    public const int SpriteLevel = 20;

    public static void OnPlayerDead()
    {
    }

    public static string GetSkillDesc2(int skillId, int level)
    {
        return "";
    }
}

public class MagicTowerLevelUpUIBehavior
{
    public static void Show(long uuid, int creatureType, int maxMp, int level)
    {
    }
}

public class MsgMagicTowerFightRankResult
{
    [hcore.ProtoMember(1)] public bool success;
    [hcore.ProtoMember(2)] public int instanceId;
}
