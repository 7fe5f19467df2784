using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The settings table in Resources/PD: DATA[sheet][row][column]. The rows of most sheets are the
/// platforms ("Home", "Editor"); the rows of "ShootOutData" are the rounds "1", "2", ...
/// </summary>
public static class PD
{
    public static Dictionary<string, Dictionary<string, Dictionary<string, object>>> DATA = Load();

    /// <summary>
    /// Tab-separated text: a "[sheet]" line, then a line of column names (the first names the row
    /// key), then one line per row. Lines starting with '#' are comments.
    /// </summary>
    private static Dictionary<string, Dictionary<string, Dictionary<string, object>>> Load()
    {
        var data = new Dictionary<string, Dictionary<string, Dictionary<string, object>>>();
        TextAsset table = Resources.Load<TextAsset>("PD");
        if (table == null)
        {
            Debug.LogError("PD table missing");
            return data;
        }
        Dictionary<string, Dictionary<string, object>> sheet = null;
        string[] columns = null;
        foreach (string rawLine in table.text.Split('\n'))
        {
            string line = rawLine.TrimEnd('\r');
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            if (line.StartsWith("["))
            {
                sheet = new Dictionary<string, Dictionary<string, object>>();
                data[line.Trim('[', ']')] = sheet;
                columns = null;
                continue;
            }
            string[] cells = line.Split('\t');
            if (columns == null)
            {
                columns = cells;
                continue;
            }
            var row = new Dictionary<string, object>();
            for (int i = 1; i < cells.Length && i < columns.Length; i++)
            {
                row[columns[i]] = cells[i];
            }
            sheet[cells[0]] = row;
        }
        return data;
    }
}
