// Stand-in for the Dranetix sign-in SDK (an outside account service that cannot be had here).
// It "sends" a verification code by printing it, checks it on login, and keeps the accounts it has issued
// tokens for in a file of the working folder, so that a saved account can refresh its token on a later start.
using System;
using System.Collections.Generic;
using System.IO;

public static class DranetixLoginInterface
{
    const string AccountFile = "DranetixAccounts.txt";
    static Dictionary<string, string> sentCodes = new Dictionary<string, string>();
    static System.Random random = new System.Random();

    public static void ReqVerifyCode(string phone, string extra, Action<int> onResult)
    {
        if (!IsPhone(phone))
        {
            onResult(10002);
            return;
        }
        string code = random.Next(100000, 1000000).ToString();
        sentCodes[phone] = code;
        Console.WriteLine("[sign-in] verification code for " + phone + ": " + code);
        onResult(0);
    }

    public static void LoginByVerifyCode(string phone, string code, string extra, Action<int> onResult, Action<string, string, bool> onOk)
    {
        string sent;
        if (!IsPhone(phone))
        {
            onResult(10002);
            return;
        }
        if (!sentCodes.TryGetValue(phone, out sent) || sent != code)
        {
            onResult(10007);
            return;
        }
        sentCodes.Remove(phone);
        Issue("phone_" + phone, onResult, onOk);
    }

    public static void UpdateAccessToken(string openid, string openkey, string extra, Action<int> onResult, Action<string, string, bool> onOk)
    {
        string saved;
        if (!LoadAccounts().TryGetValue(openid ?? "", out saved) || saved != openkey)
        {
            onResult(10013);
            return;
        }
        Issue(openid, onResult, onOk);
    }

    static void Issue(string openid, Action<int> onResult, Action<string, string, bool> onOk)
    {
        Dictionary<string, string> accounts = LoadAccounts();
        accounts[openid] = Guid.NewGuid().ToString("N");
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, string> pair in accounts)
        {
            lines.Add(pair.Key + "\t" + pair.Value);
        }
        File.WriteAllLines(AccountFile, lines);
        onResult(0);
        onOk(openid, accounts[openid], false);
    }

    static Dictionary<string, string> LoadAccounts()
    {
        Dictionary<string, string> accounts = new Dictionary<string, string>();
        if (File.Exists(AccountFile))
        {
            foreach (string line in File.ReadAllLines(AccountFile))
            {
                string[] cells = line.Split('\t');
                if (cells.Length == 2)
                {
                    accounts[cells[0]] = cells[1];
                }
            }
        }
        return accounts;
    }

    static bool IsPhone(string phone)
    {
        if (phone == null || phone.Length != 11 || phone[0] != '1')
        {
            return false;
        }
        foreach (char c in phone)
        {
            if (c < '0' || c > '9')
            {
                return false;
            }
        }
        return true;
    }
}
