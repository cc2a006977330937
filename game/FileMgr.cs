/*
 * Provides the disk access and MD5 hashing used by the download code: it reads files through WWW,
 * writes text or bytes after creating missing directories, and turns bytes into a lowercase hex
 * hash.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class FileMgr {
	static FileMgr _inst;
	string pkgPath;
	string writeablePath;

	public static FileMgr Inst {
		get {
			if (_inst == null) {
				_inst = new FileMgr();
			}
			return _inst;
		}
	}

	public string GetFileHash (string filePath) {
		try {
			FileStream fs = new FileStream(filePath, FileMode.Open);
			int len = (int)fs.Length;
			byte[] data = new byte[len];
			fs.Read(data, 0, len);
			fs.Close();

			return GetHash(data);
		} catch (FileNotFoundException e) {
			Debug.LogError(e.StackTrace);
			return null;
		}
	}

	public string GetHash (byte[] data) {
		// Produces 32 lowercase hex characters, with BitConverter's dashes removed, which is the
		// form compared against manifest entries.
		return BitConverter.ToString(MD5.Create().ComputeHash(data)).Replace("-", "").ToLower();
	}

	public bool SaveFile (string path, string txt) {
		StreamWriter sw = null;
		try {
			string direPath = Path.GetDirectoryName(path);
			if (!Directory.Exists(direPath)) {
				Directory.CreateDirectory(direPath);
			}
			// false means overwrite rather than append; the finally block flushes and closes the
			// writer even when Write throws.
			sw = new StreamWriter(path, false);
			sw.Write(txt);
			return true;
		} catch (Exception e) {
			Debug.Log(e + "\npath:" + path);
			return false;
		} finally {
			if (sw != null) {
				sw.Flush();
				sw.Close();
			}
		}
	}

	public bool SaveFile (string path, byte[] txt) {
		try {
			string direPath = Path.GetDirectoryName(path);
			if (!Directory.Exists(direPath)) {
				Directory.CreateDirectory(direPath);
			}
			System.IO.File.WriteAllBytes(path, txt);
			return true;
		} catch (Exception e) {
			Debug.LogWarning(e + "\npath:" + path);
			return false;
		}
	}

	public string ReadFile (string path) {
		WWW www = new WWW(path);
		// Spins until the request completes, blocking the caller; any error gives null.
		while (!www.isDone) { }
		if (string.IsNullOrEmpty(www.error)) {
			return www.text;
		} else {
			return null;
		}
	}

    /// <summary>
    /// Treats txt as a directory name under the writable path and returns the full path whether or
    /// not the directory already existed.
    /// </summary>
    public string CreateFile(string txt) {
        string path = PathMgr.Inst.WriteablePath + txt;
        if (!Directory.Exists(path)) {
            Directory.CreateDirectory(path);
        }
        return path;
    }
}
