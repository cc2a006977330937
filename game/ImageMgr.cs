/*
 * Saves sprites as JPG files under persistentDataPath and loads them back as sprites. Each job
 * runs as a coroutine on the MonoBehaviour given to Init and reports its result through a
 * callback.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
public class ImageMgr {
	private static ImageMgr _inst;
	private MonoBehaviour ticker;

	public static ImageMgr Inst {
		get {
			if (_inst == null) {
				_inst = new ImageMgr();
			}
			return _inst;
		}
	}

	public void Init (MonoBehaviour iTick) {
		ticker = iTick;
	}

	public void SaveImage (Sprite img, string pathName, Action<UnityEngine.Object> callback) {
		ticker.StartCoroutine(DoSaveImage(img, pathName, callback));
	}

	private IEnumerator DoSaveImage (Sprite sprite, string fileName, Action<UnityEngine.Object> callback) {
		byte[] bytes = sprite.texture.EncodeToJPG(100);
		// The file name is appended directly, so it must begin with a path separator.
		File.WriteAllBytes(Application.persistentDataPath + fileName, bytes);
		// The write is synchronous; the callback runs one frame later.
		yield return 0;
		callback(sprite);
	}

	public void LoadImage (string path, int spriteWidth, int spriteHeight, Action<UnityEngine.Object> callback) {
		ticker.StartCoroutine(DownLoadImage(path, spriteWidth, spriteHeight, callback));
	}

	private IEnumerator DownLoadImage (string path, int spriteWidth, int spriteHeight, Action<UnityEngine.Object> callback) {
		string url = "file:///" + Application.persistentDataPath + path;
		WWW w = new WWW(url);
		yield return w;
		if (!string.IsNullOrEmpty(w.error)) {
			Debug.Log(w.error);
			callback(null);
			yield break;
		}
		// The 2x2 size is only a starting point; LoadImageIntoTexture resizes the texture to the
		// image's dimensions.
		Texture2D texture = new Texture2D(2, 2, TextureFormat.RGB24, true, true);
		w.LoadImageIntoTexture(texture);
		// The pivot is the centre at 100 pixels per unit; on a load error the callback got null
		// instead.
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f), 100f);
		callback(sprite);
	}

}
