/*
 * Keeps a table of five-field comma-separated records, keyed by the first field. DoInit, also
 * called by the text constructor, clears the map and parses the text line by line. Save writes
 * each record back as one line of a file in the given directory. MD5Object.TryParse and ToString
 * reverse each other as long as no field contains a comma.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;

public class MD5Object
{
    public string key;
    public string md5;
    public string path;
    public string list;
    public string size;

    public override string ToString()
    {
        return key + "," + md5 + "," + path + "," + list + "," + size;
    }

    public static MD5Object TryParse(string data)
    {
        string[] array = data.Split(',');
        // Lines with any other field count, including blank lines and fields that hold commas,
        // give null and are skipped by DoInit.
        if (array.Length == 5)
        {
            return new MD5Object()
            {
                key = array[0],
                md5 = array[1],
                path = array[2],
                list = array[3],
                size = array[4]
            };
        }
        return null;
    }
}

public class MD5Map : Dictionary<string, MD5Object>
{
    string fileName = "MD5File.csv";

    public MD5Map() {}
    public MD5Map(string text) { DoInit(text); }

    public void Save(string path)
    {
        StreamWriter writer = null;
        try
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            // The file name is appended to path with no separator, so path needs a trailing one;
            // "data/" gives "data/MD5File.csv".
            writer = new StreamWriter(path + fileName);
            foreach (MD5Object values in this.Values)
            {
                var str = values.ToString();
                writer.WriteLine(str);
            }
        }
        catch (Exception e)
        {
            // Failures are only logged, and the finally block still flushes whatever lines were
            // already written.
            Debug.Log("save md5 file err: " + e);
        }
        finally
        {
            if(writer != null)
            {
                writer.Flush();
                writer.Close();
            }

        }
    }

    public void DoInit(string text)
    {
        this.Clear();

        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        // Converting CRLF to LF first keeps a trailing '\r' out of the size field.
        text = text.Replace("\r\n", "\n");
        var lines = text.Split('\n');
        foreach (string line in lines)
        {
            MD5Object o = MD5Object.TryParse(line);
            if (o == null)
            {
                continue;
            }
            try
            {
                // Add throws on a repeated key, so the first record with that key is kept and
                // later ones are only logged.
                Add(o.key, o);
            }
            catch (Exception)
            {
                Debug.Log(o.key+"  duplicate!");
            }
        }
    }
}
