using System;
using System.Collections.Generic;
using hcore;

/// <summary>The role's rankings, asked of the server's RoleRank.</summary>
public class RoleRank
{
    public static RoleRank Instance = new RoleRank();

    public void loadDynamicRank(int rankType, int zoneId, Callback<List<DynamicRankFullPlayerData>> callback)
    {
        ((RoleRankProxy)hcore.System.Instance.CreateProxy("RoleRank", Role.Instance.Uuid)).loadDynamicRank(rankType, zoneId, callback);
    }
}

/// <summary>The zone the role logged in to.</summary>
public static class IdentityGenerator
{
    public static int ZoneId;
}

public enum MoneyType
{
    gold = 0,
    ticket = 1,
}

public static class TimeUtils
{
    /// <summary>A time in seconds since 1970 as its local date.</summary>
    public static string GetDateStr2(long time)
    {
        return DateTimeOffset.FromUnixTimeSeconds(time).LocalDateTime.ToString("yyyy-MM-dd");
    }
}
