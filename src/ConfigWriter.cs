using UnityEngine;
using System.IO;
using System.Text;
using System;

/// <summary>
/// Rewrites the value of one key inside a section of a line-based settings file.
/// </summary>
public class ConfigWriter
{
    public static void WriteDictionary(string path, string mainKey, string subKey, string text)
    {
        bool setValue = false;

        string[] lines = File.ReadAllLines(path, Encoding.UTF8);

        for(int i = 0; i < lines.Length; i++)
        {
            // Once a line contains mainKey, every following line is searched, so the first subKey
            // after that point is replaced even if it lies in a later section. If subKey is not
            // found, the file is rewritten unchanged.
            if (lines[i].Contains(mainKey))
            {
                Debug.Log("包含关键字");
                setValue = true;
            }
             
            if (setValue)
            {
                if (lines[i].StartsWith(subKey))
                {
                    lines[i] = string.Format("{0}: {1}", subKey, text);

                    break;
                }
            }
        }

        // Lines are rejoined with CRLF and written as UTF-8, the encoding used for reading and the one
        // ConfigReader reads.
        string outText = string.Join("\r\n", lines);

        File.WriteAllText(path, outText);
    }
}
