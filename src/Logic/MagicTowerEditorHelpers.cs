using System.Collections.Generic;
using System.IO;

/// <summary>The node types under the level editor's name (the values of MagicTowerNodeTypeDef).</summary>
public static class MagicTowerNodeType
{
    public const int Item = (int)MagicTowerNodeTypeDef.Item;
    public const int Monster = (int)MagicTowerNodeTypeDef.Monster;
    public const int Exchange = (int)MagicTowerNodeTypeDef.Exchange;
    public const int Shop = (int)MagicTowerNodeTypeDef.Shop;
    public const int Copy = (int)MagicTowerNodeTypeDef.Copy;
}

public static class IOUtils
{
    /// <summary>Writes the text to the file, making its folders first.</summary>
    public static void WriteStringToFile(string path, string content)
    {
        string folder = Path.GetDirectoryName(path);
        if (folder != "")
        {
            Directory.CreateDirectory(folder);
        }
        File.WriteAllText(path, content);
    }
}

public static partial class RandomUtils
{
    /// <summary>count different numbers from 0 to range - 1, in random order.</summary>
    public static List<int> RandomNumbers(int range, int count, System.Random random)
    {
        List<int> numbers = new List<int>();
        for (int i = 0; i < range; i++)
        {
            numbers.Insert(random.Next(numbers.Count + 1), i);
        }
        return numbers.GetRange(0, System.Math.Min(count, range));
    }

    /// <summary>min to max - 1.</summary>
    public static int RandomNumber(int min, int max)
    {
        return UnityEngine.Random.Range(min, max);
    }
}
