/*
 * Keeps the login history as one PlayerPrefs string, entries split by ';' and each entry's openid
 * and openkey split by ','. Each read parses the whole string afresh. Adding parses it, drops
 * every entry with the same openid, puts the new one first and writes the whole list back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>The accounts logged in on this device, most recent first, kept in PlayerPrefs across runs.</summary>
public class PlayerLoginData
{
    public class UserInfo
    {
        public string openid;
        public string openkey;
    }

    const string Key = "LoginHistory";

    List<UserInfo> History()
    {
        List<UserInfo> history = new List<UserInfo>();
        foreach (string account in PlayerPrefs.GetString(Key, "").Split(';'))
        {
            string[] cells = account.Split(',');
            // Entries that do not split into exactly two cells are skipped; an empty stored string
            // gives one empty entry, so the history is empty.
            if (cells.Length == 2)
            {
                history.Add(new UserInfo { openid = cells[0], openkey = cells[1] });
            }
        }
        return history;
    }

    public UserInfo GetRecentAccount()
    {
        List<UserInfo> history = History();
        return history.Count > 0 ? history[0] : null;
    }

    public void AddHistoryAccount(string openid, string openkey)
    {
        List<UserInfo> history = History();
        history.RemoveAll(u => u.openid == openid);
        history.Insert(0, new UserInfo { openid = openid, openkey = openkey });
        PlayerPrefs.SetString(Key, string.Join(";", history.ConvertAll(u => u.openid + "," + u.openkey)));
    }
}
