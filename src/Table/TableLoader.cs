/*
 * Loads tab-separated data tables from Unity Resources on demand. TableLoader.RegisterAll finds
 * each Table subclass named Table_X and hands it a callback. The first lookup on that table runs
 * LoadRows, which reads the text through AssetLoader, skips the header with CsvParser and passes
 * each remaining row to a fresh instance's Load.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using hcore;

/// <summary>
/// Reads a tab-separated text: one line a call, cells kept even when empty.
/// </summary>
public class CsvParser
{
    string[] mLines = new string[0];
    int mLine;
    char mSeparator;

    public void Load(string text, char separator)
    {
        // Removing \r lets files with CRLF endings split cleanly. A null text becomes one empty
        // line, so getRow then returns null at once.
        mLines = (text ?? "").Replace("\r", "").Split('\n');
        mLine = 0;
        mSeparator = separator;
    }

    public string getLine()
    {
        // Returns null once past the last line; a blank line comes back as "".
        return mLine < mLines.Length ? mLines[mLine++] : null;
    }

    public List<string> getRow()
    {
        string line = getLine();
        // Empty lines are skipped, but a line of only tabs still counts as a row, made of empty
        // cells.
        while (line == "")
        {
            line = getLine();
        }
        return line == null ? null : new List<string>(line.Split(mSeparator));
    }
}

public class AssetLoader : Singleton<AssetLoader>
{
    public string LoadString(string path)
    {
        UnityEngine.TextAsset asset = UnityEngine.Resources.Load<UnityEngine.TextAsset>(path);
        return asset == null ? null : asset.text;
    }

    /// <summary>Art is not shipped: the texture is a blank placeholder named after the path.</summary>
    public void LoadTexture(string path, System.Action<UnityEngine.Texture2D> onLoaded)
    {
        // "icons/sword" gives the name "sword". A path with no '/' gives LastIndexOf -1, which
        // becomes 0, so the whole path is kept. onLoaded runs before LoadTexture returns.
        onLoaded(new UnityEngine.Texture2D { name = path.Substring(path.LastIndexOf('/') + 1) });
    }
}

/// <summary>
/// Registers every Table_X to read Resources/Table/X.txt (4 header lines, then a row a line) through its own Load.
/// </summary>
public static class TableLoader
{
    static bool registered;

    public static void RegisterAll(Assembly assembly)
    {
        // A second call returns at once. This matters because SetLoadFileCallback adds with +=, so
        // registering twice would run LoadRows twice per table.
        if (registered)
        {
            return;
        }
        registered = true;
        foreach (Type type in assembly.GetTypes())
        {
            if (!type.IsSubclassOf(typeof(Table)) || !type.Name.StartsWith("Table_"))
            {
                continue;
            }
            // Copied to a local so that each lambda captures its own table type.
            Type table = type;
            LoadFileCallback callback = () => LoadRows(table);
            table.GetMethod("SetLoadFileCallback").Invoke(null, new object[] { callback });
        }
    }

    static void LoadRows(Type table)
    {
        // Substring(6) drops the "Table_" prefix, so Table_Item reads the Resources path
        // "Table/Item".
        string text = AssetLoader.instance.LoadString("Table/" + table.Name.Substring(6));
        if (text == null)
        {
            GameLog.Error("table file not found: " + table.Name);
            return;
        }
        CsvParser csv = new CsvParser();
        csv.Load(text, '\t');
        // getLine does not skip blanks, so a blank line among the first four still counts as a
        // header line.
        for (int i = 0; i < 4; i++)
        {
            csv.getLine();
        }
        MethodInfo load = table.GetMethod("Load");
        for (List<string> row = csv.getRow(); row != null; row = csv.getRow())
        {
            // Each row gets a new instance, and that instance's Load stores it in the table's own
            // static map.
            load.Invoke(Activator.CreateInstance(table), new object[] { row });
        }
    }
}
