using System.Collections.Generic;

/// <summary>
/// The string table (Resources/StrDictionary.txt, "id TAB text" a line; \n in a text is a line break).
/// "#id" stands for the text of id; "#id#a#b" for that text with {0}, {1} filled by a, b.
/// </summary>
public static class StrDictionary
{
    static Dictionary<int, string> sStrings;

    public static string GetStr(int id)
    {
        if (sStrings == null)
        {
            sStrings = new Dictionary<int, string>();
            CsvParser csv = new CsvParser();
            csv.Load(AssetLoader.instance.LoadString("StrDictionary"), '\t');
            for (List<string> row = csv.getRow(); row != null; row = csv.getRow())
            {
                int key;
                if (row.Count > 1 && int.TryParse(row[0], out key))
                {
                    sStrings[key] = row[1].Replace("\\n", "\n");
                }
            }
        }
        string text;
        return sStrings.TryGetValue(id, out text) ? text : "#" + id;
    }

    public static string ParseStr(string str)
    {
        int id;
        if (string.IsNullOrEmpty(str) || str[0] != '#')
        {
            return str;
        }
        string[] parts = str.Substring(1).Split('#');
        if (!int.TryParse(parts[0], out id))
        {
            return str;
        }
        string[] args = new string[parts.Length - 1];
        System.Array.Copy(parts, 1, args, 0, args.Length);
        return args.Length == 0 ? GetStr(id) : string.Format(GetStr(id), args);
    }
}
