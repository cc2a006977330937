/*
 * Cuts a source image into a grid of jigsaw pieces plus a chosen number of decoy pieces, spreading
 * the work over frames in a coroutine. createSlice stores the settings, seeds Unity's random
 * generator and starts sliceThread. sliceThread builds two PuzzleMatrix edge layouts, renders each
 * piece through PuzzleGenerater into combinedTexture, then wraps each piece in a GameObject under
 * this transform. When it finishes it restores the parent, hides itself, removes the template
 * children and calls the handlers added through AddEndEvent. DestroyRes expects the arrays from a
 * finished build, because they are null before createSlice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
	private Action endEvent;
	/// <summary>
	/// Grid rows and columns; the defaults are overwritten by createSlice.
	/// </summary>
	private int _row = 2;
	private int _col = 3;
	/// <summary>
	/// Edge flags applied to every inner east and south edge of the real pieces; _eastError feeds
	/// the decoy layout instead.
	/// </summary>
	private int _east;
	private int _south;
	private int _eastError;
	/// <summary>
	/// Number of decoy pieces; it must not exceed _row * _col, or the picking loop in sliceThread
	/// never ends.
	/// </summary>
	private int _errorCnt;
	private GameObject[] piecesObjArray;
	private GameObject[] errorObjArray;
	/// <summary>
	/// The first _row * _col slots hold the real pieces and the next _row * _col hold the decoys
	/// for the same cells; decoy slots for cells that were not picked stay blank textures.
	/// </summary>
	private Texture2D[] combinedTexture;
	private Transform originalParent;
	/// <summary>
	/// Random offset of the cut region in the source image, shared by every piece so that the
	/// pieces line up.
	/// </summary>
	private int _offsetWidth;
	private int _offsetHeight;
	/// <summary>
	/// Cell size in pixels, used both as the cut spacing and as the size of each piece's touch
	/// area.
	/// </summary>
	private int _space;

	public void DestroyRes()
	{
		foreach (GameObject obj in piecesObjArray)
		{
			Destroy(obj);
		}

		foreach (GameObject obj in errorObjArray)
		{
			Destroy(obj);
		}

		foreach (Texture2D obj in combinedTexture)
		{
			Destroy(obj);
		}
		GC.Collect();
	}

	public void AddEndEvent(Action func)
	{
		this.endEvent += func;
	}

	/// <summary>
	/// Range(-1, 2) draws -1, 0 or 1, and 0 is redrawn, so the result is -1 or 1.
	/// </summary>
	private int getRandom()
	{
		var i = 0;
		while (i == 0)
		{
			i = UnityEngine.Random.Range(-1, 2);
		}

		return i;
	}

	public void createSlice(int iRow, int iCol, int seed, int e, int s, int eError, int sError, int space, int errorCnt)
	{
		_row = iRow;
		_col = iCol;
		// A fixed seed makes the offsets and the decoy picks repeat for the same seed.
		UnityEngine.Random.seed = seed;
		_east = e;
		_south = s;
		_eastError = eError;
		originalParent = transform.parent;
		_space = space;
		_errorCnt = errorCnt;

		StartCoroutine(sliceThread());
	}

	private IEnumerator sliceThread()
	{
		// Moved up one level while building and put back under originalParent at the end.
		transform.SetParent(transform.parent.parent);

		PuzzleMatrix matrix = new PuzzleMatrix(_col, _row, _east, _south);
		// The decoy layout uses eError for east edges and flips the sign of the south edges.
		PuzzleMatrix errorMatrix = new PuzzleMatrix(_col, _row, _eastError, 0 - _south);

		piecesObjArray = new GameObject[_col * _row];
		errorObjArray = new GameObject[_col * _row];

		Texture2D srcImg = (Texture2D) transform.Find("src").GetComponent<RawImage>().texture;
		Texture2D srcCenter = (Texture2D) transform.Find("center").GetComponent<RawImage>().texture;
		Texture2D srcEast = (Texture2D) transform.Find("east").GetComponent<RawImage>().texture;
		Texture2D srcSouth = (Texture2D) transform.Find("south").GetComponent<RawImage>().texture;
		Texture2D srcWest = (Texture2D) transform.Find("west").GetComponent<RawImage>().texture;
		Texture2D srcNorth = (Texture2D) transform.Find("north").GetComponent<RawImage>().texture;

		// The int Range excludes its upper bound; with _space 100 and _col 3 the region needs 350
		// px, so the offset falls in [0, width - 350).
		_offsetWidth = UnityEngine.Random.Range(0, srcImg.width - (int) (_space * (_col + 0.5)));
		_offsetHeight = UnityEngine.Random.Range(0, 670 - (int) (_space * (_row + 0.5)));

		Color[] centerPs = srcCenter.GetPixels();
		Color[] eastPs = srcEast.GetPixels();
		Color[] southPs = srcSouth.GetPixels();
		Color[] westPs = srcWest.GetPixels();
		Color[] northPs = srcNorth.GetPixels();

		int srcW = srcCenter.width;
		int srcH = srcCenter.height;
		var puzzleGenerater = new PuzzleGenerater(_col, _row, srcW, srcH);
		puzzleGenerater.Init(srcImg, centerPs, eastPs, southPs, westPs, northPs);

		int[,] errorArr = new int[_row, _col];
		int cnt = 0;
		// Picks _errorCnt distinct cells by redrawing until an unmarked cell comes up; for
		// example, 2 on a 2x3 grid marks two of the six cells.
		while (cnt < _errorCnt)
		{
			int x = UnityEngine.Random.Range(0, _row);
			int y = UnityEngine.Random.Range(0, _col);
			if (errorArr[x, y] == 0)
			{
				errorArr[x, y] = 1;
				cnt++;
			}
		}

		// For _row 2, _col 3 and cell (1,2), the real piece sits in slot 5 and its decoy in slot
		// 11.
		combinedTexture = new Texture2D[_row * _col * 2];
		for (var x = 0; x < _row; x++)
		{
			for (var y = 0; y < _col; y++)
			{
				combinedTexture[x * _col + y] = new Texture2D(srcW, srcH);
				combinedTexture[(x + _row) * _col + y] = new Texture2D(srcW, srcH);
				puzzleGenerater.SetMatrix(matrix);
				Texture2D puzzleTexture = puzzleGenerater.generater(y, x, _space, _space, _offsetWidth, _offsetHeight,
					Color.blue);
				// Yielding after each generated piece spreads the pixel work over frames instead
				// of stalling one frame.
				yield return 0;

				var width = puzzleTexture.width;
				var height = puzzleTexture.height;
				// The generated pixels are copied into the preallocated srcW x srcH texture, and
				// the temporary texture is freed just after.
				combinedTexture[x * _col + y].SetPixels(0, 0, width, height, puzzleTexture.GetPixels());
				combinedTexture[x * _col + y].Apply();
				Destroy(puzzleTexture);

				if (errorArr[x, y] == 1)
				{
					puzzleGenerater.SetMatrix(errorMatrix);
					Texture2D puzzleErrorTexture = puzzleGenerater.generater(y, x, _space, _space, _offsetWidth,
						_offsetHeight, Color.blue);
					yield return 0;
					combinedTexture[(x + _row) * _col + y].SetPixels(0, 0, width, height,
						puzzleErrorTexture.GetPixels());
					combinedTexture[(x + _row) * _col + y].Apply();
					yield return 0;
					Destroy(puzzleErrorTexture);
				}
			}
		}

		// Dropping the mask pixel arrays lets the garbage collector reclaim them before the
		// objects are built.
		centerPs = null;
		eastPs = null;
		southPs = null;
		westPs = null;
		northPs = null;

		for (var x = 0; x < _row; x++)
		{
			for (var y = 0; y < _col; y++)
			{
				piecesObjArray[x * _col + y] = new GameObject();
				piecesObjArray[x * _col + y].AddComponent<RectTransform>();

				var touchImg = new GameObject();
				touchImg.transform.name = "touchImg";
				Image image = touchImg.AddComponent<Image>();
				// A fully transparent Image gives each piece an invisible _space-sized square that
				// still receives input.
				image.color = new Color(1, 1, 1, 0);
				image.rectTransform.sizeDelta = new Vector2(_space, _space);
				touchImg.transform.SetParent(piecesObjArray[x * _col + y].transform);

				GameObject puzzleObj = new GameObject();
				RawImage puzzleRawImage = puzzleObj.AddComponent<RawImage>();
				string objName = string.Format("slice_{0}_{1}", x + 1, y + 1);
				piecesObjArray[x * _col + y].transform.name = objName;
				puzzleObj.transform.name = objName;
				piecesObjArray[x * _col + y].transform.SetParent(transform);
				puzzleObj.transform.SetParent(piecesObjArray[x * _col + y].transform);
				puzzleRawImage.texture = combinedTexture[x * _col + y];
				puzzleRawImage.SetNativeSize();
				piecesObjArray[x * _col + y].transform.localScale = new Vector3(1, 1, 1);

				if (errorArr[x, y] == 1)
				{
					errorObjArray[x * _col + y] = new GameObject();
					errorObjArray[x * _col + y].AddComponent<RectTransform>();

					var errorTouchImg = new GameObject();
					errorTouchImg.transform.name = "touchImg";
					Image errorImage = errorTouchImg.AddComponent<Image>();
					errorImage.color = new Color(1, 1, 1, 0);
					errorImage.rectTransform.sizeDelta = new Vector2(_space, _space);
					errorImage.transform.SetParent(errorObjArray[x * _col + y].transform);

					GameObject errorObj = new GameObject();
					RawImage errorObjRawImage = errorObj.AddComponent<RawImage>();
					// cnt equals _errorCnt after the picking loop, so the decoys are named error_N
					// down to error_1 in row-major order.
					string errorName = string.Format("error_{0}", cnt--);
					errorObjArray[x * _col + y].transform.name = errorName;
					errorObj.transform.name = errorName;
					errorObjArray[x * _col + y].transform.SetParent(transform);
					errorObj.transform.SetParent(errorObjArray[x * _col + y].transform);
					errorObjRawImage.texture = combinedTexture[(x + _row) * _col + y];
					errorObjRawImage.SetNativeSize();
					errorObjArray[x * _col + y].transform.localScale = new Vector3(1, 1, 1);
				}

				yield return 0;
			}
		}

		yield return 0;

		// The coroutine calls endEvent without a null check, so at least one handler must be added
		// through AddEndEvent before it reaches this point.
		transform.SetParent(originalParent);
		gameObject.SetActive(false);
		Destroy(gameObject.transform.Find("src").gameObject);
		Destroy(gameObject.transform.Find("center").gameObject);
		Destroy(gameObject.transform.Find("east").gameObject);
		Destroy(gameObject.transform.Find("south").gameObject);
		Destroy(gameObject.transform.Find("west").gameObject);
		Destroy(gameObject.transform.Find("north").gameObject);
		endEvent();
	}
}
