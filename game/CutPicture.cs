/*
 * Captures a 256 by 256 block of the rendered screen, centred on this object's screen position,
 * and shows it as this object's Image sprite. Awake records the position and original size, hides
 * the image, and starts the coroutine. The coroutine waits for the end of the frame so ReadPixels
 * sees a finished frame. It then restores the original size, shows the image, and hands the sprite
 * to the callbacks registered through AddCallback. Those callbacks only fire if they were added
 * before the capture completes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class CutPicture : MonoBehaviour {

    public Texture2D tex;
    public Image img;

    private int width = UnityEngine.Screen.width / 2;
    private int height = UnityEngine.Screen.height / 4;
    private int initWidth;
    private int initHeight;
    private Vector3 screenPos;
    private RectTransform rectTransform;

    private Action<UnityEngine.Object> callback;

    void Awake() {
        rectTransform = gameObject.GetComponent<RectTransform>();

        img = gameObject.GetComponent<Image>();
        img.enabled = false;

        // The screen position comes from the camera on the object named UICamera and is taken once
        // here, so moving the object later does not shift the capture.
        Camera camera = GameObject.Find("UICamera").transform.GetComponent<Camera>();
        screenPos = camera.WorldToScreenPoint(transform.position);
        initWidth = (int)rectTransform.rect.width;
        initHeight = (int)rectTransform.rect.height;

        double rateW = UnityEngine.Screen.width * 1D / 720;
        double rateH = UnityEngine.Screen.height * 1D / 1280;
        width = (int)(rectTransform.rect.width * rateW);
        height = (int)(rectTransform.rect.height * rateH);

        // The capture size ends up fixed at 256 square, and the RectTransform takes that size
        // until the capture finishes.
        width = 256;
        height = 256;
        rectTransform.sizeDelta = new Vector2(width, height);
		
        StartCoroutine(cutPicture());
    }

	private IEnumerator cutPicture()
	{
		yield return new WaitForEndOfFrame();
		
		tex = new Texture2D(width, height, TextureFormat.RGB24, true);
		// The read rectangle is centred on screenPos. With screenPos (400, 600) it reads x 272 to
		// 528 and y 472 to 728 into the texture's bottom-left corner.
		tex.ReadPixels(new Rect(screenPos.x - width/2, screenPos.y - height/2, width, height), 0, 0);
        tex.Apply();
		
		
		Sprite sp = Sprite.Create(tex, new Rect(0, 0, width, height), new Vector2(0, 0));
		img.sprite = sp;

        rectTransform.sizeDelta = new Vector2(initWidth, initHeight);
        img.enabled = true;

        // Handlers added with += form one delegate, so each registered function receives the
        // sprite once, in the order it was added.
        if (callback != null) callback(sp);
	}

    public void AddCallback(Action<UnityEngine.Object> func) {
        callback += func;
    }

    public void DestroySome() {
        GameObject.Destroy(tex);
    }
}
