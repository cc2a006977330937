/*
 * Slices a 64 by 1024 gradient source with five 8 by 6 edge masks, placed as RawImage children of
 * a builder object. The tests check the pieces that Main.createSlice produces, the masks that
 * MaskGenerater.generate makes for given edge values, and the edge values that PuzzleMatrix
 * assigns. The gradient gives every source pixel a distinct colour, so a piece pixel shows where
 * in the source it was cut from. Expected masks are written as text and turned into colours by
 * Paint.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : GameTest
{
	// 8x6 masks, top row first: G inside, K border, R outside; an edge's region is K or G where it is not R.
	static readonly string[] Masks =
	{
		"GGGGKRRR|GGGGKRRR|GGGGKRRR|GGGGKRRR|GGGGKRRR|GGGGKRRR",
		"RRRRRRRR|RRRRRRRR|RRRKGGKR|RRRKGGKR|RRRRKRRR|RRRRRRRR",
		"RRRRRRRR|RRRRRRRR|RRRRRRRR|RRRRRRRR|RRRRRRRR|RGRRRRRR",
		"RRRRRRRR|RRRRRRRR|RRRRRRRR|RRRRRRRR|RRRRRRRR|RRRRRRRR",
		"RRRRRRRR|RRRRRRRR|RRRRRRRR|RRRRRRRR|RRRRRRRR|RRRRRRRR",
	};
	static readonly string[] Names = { "center", "east", "south", "west", "north" };
	readonly Texture2D source = new Texture2D(64, 1024);
	int ended;

	/// <summary>
	/// Texture rows count from the bottom, so row y reads text row 5 - y; C is cyan, B is blue, and
	/// any unlisted letter is white.
	/// </summary>
	static Texture2D Paint(string mask)
	{
		var rows = mask.Split('|');
		var t = new Texture2D(8, 6);
		for (int y = 0; y < 6; y++)
			for (int x = 0; x < 8; x++)
				t.SetPixel(x, y, rows[5 - y][x] switch
				{
					'G' => Color.green,
					'K' => Color.black,
					'R' => Color.red,
					'C' => new Color(0, 1, 1),
					'B' => Color.blue,
					_ => Color.white,
				});
		return t;
	}

	Main Build(int seed, int errorCnt)
	{
		for (int y = 0; y < 1024; y++)
			for (int x = 0; x < 64; x++)
				source.SetPixel(x, y, new Color(x / 64f, y / 1024f, 0.5f));
		var parent = new GameObject("parent");
		parent.transform.SetParent(new GameObject("root").transform);
		var go = new GameObject("builder");
		go.transform.SetParent(parent.transform);
		Host.Child(go.transform, "src").AddComponent<RawImage>().texture = source;
		// The child names tie each mask to its side, in the order center, east, south, west,
		// north.
		for (int i = 0; i < 5; i++) Host.Child(go.transform, Names[i]).AddComponent<RawImage>().texture = Paint(Masks[i]);
		var main = go.AddComponent<Main>();
		main.AddEndEvent(() => ended++);
		main.createSlice(2, 2, seed, 1, -1, -1, 0, 6, errorCnt);
		return main;
	}

	[Fact]
	public void CreateSliceBuildsPiecesAndDecoysThenPutsTheBuilderBack()
	{
		var main = Build(7, 1);
		// While slicing, the builder sits under root; after the frames it is back under parent and
		// inactive, and the end event has fired once.
		Assert.Equal("root", main.transform.parent.name);
		Frames(30);
		Assert.Equal("parent", main.transform.parent.name);
		Assert.False(main.gameObject.activeSelf);
		Assert.Equal(1, ended);
		var names = main.transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n);
		// Pieces are named slice_row_col, one per cell of the 2 by 2 grid, and the one decoy
		// requested through errorCnt is error_1.
		Assert.Equal(new[] { "error_1", "slice_1_1", "slice_1_2", "slice_2_1", "slice_2_2" }, names);
		main.DestroyRes();
		Frames(1);
		Assert.Equal(0, main.transform.childCount);
	}

	[Fact]
	public void PiecesAndMasksFollowTheEdgeRulesOnNonSquareMasks()
	{
		var main = Build(5, 4);
		Frames(30);
		// Reseeding with the slice seed and drawing the same two ranges gives the source offset
		// the pieces are checked against.
		UnityEngine.Random.seed = 5;
		int ox = UnityEngine.Random.Range(0, 64 - 15), oy = UnityEngine.Random.Range(0, 670 - 15);
		// Expected masks (B blue, C cyan, W white); the piece takes the source where the mask is G or C,
		// is black where it is B or K and clear where it is R or W.
		var cases = new (string piece, int row, int col, int e, int s, string mask)[]
		{
			("slice_1_1", 0, 0, 1, -1, "GGGGKRRR|GGGGKRRR|GGGCCCBR|GGGCCCBR|GGGGBRRR|GWGGKRRR"),
			("error_4", 0, 0, -1, 1, "GGGGKRRR|GGGGKRRR|GGGBWWWR|GGGBWWWR|GGGGBRRR|GCGGKRRR"),
			("slice_2_2", 1, 1, 0, 0, "GGGGKRRR|GGGGKRRR|GGGGKRRR|GGGGKRRR|GGGGBRRR|GGGGKRRR"),
		};
		var m = Masks.Select(s => Paint(s).GetPixels()).ToArray();
		foreach (var c in cases)
		{
			var want = Paint(c.mask);
			// For example, with E = 1 the east mask's G cells become C, so the piece takes the
			// source there, and its K cells become B. With E = -1, as for error_4, those G cells
			// become W and are cleared.
			var mask = MaskGenerater.generate(new PuzzleVO(c.col, c.row) { E = c.e, S = c.s }, m[0], m[1], m[2], m[3], m[4], 8, 6);
			var piece = (Texture2D)main.transform.Find(c.piece + "/" + c.piece).GetComponent<RawImage>().texture;
			for (int y = 0; y < 6; y++)
				for (int x = 0; x < 8; x++)
				{
					var w = want.GetPixel(x, y);
					Assert.Equal(w, mask.GetPixel(x, y));
					// A nonzero red channel (R, W) gives clear white, and zero green (K, B) gives
					// black; G or C gives the source pixel. Rows use 1 - row because texture y
					// counts from the bottom.
					Assert.Equal(w.r != 0 ? new Color(1, 1, 1, 0) : w.g == 0 ? Color.black
						: source.GetPixel(6 * c.col + x + ox, 6 * (1 - c.row) + y + oy + 354), piece.GetPixel(x, y));
				}
		}
	}

	[Fact]
	public void MatrixEdgesOpposeTheirNeighboursAndLogOneLineARow()
	{
		var matrix = new PuzzleMatrix(3, 2, 1, -1);
		for (int r = 0; r < 2; r++)
			for (int c = 0; c < 3; c++)
			{
				var v = matrix.dataMatrix[r][c];
				// E and S come from the constructor's 1 and -1. Each W and N is the negative of
				// the west and north neighbour's E and S, and edges on the border are 0.
				Assert.Equal((c < 2 ? 1 : 0, r < 1 ? -1 : 0, c > 0 ? -1 : 0, r > 0 ? 1 : 0), (v.E, v.S, v.W, v.N));
			}
		var lines = Logged(matrix.doOutPut).Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(2, lines.Length);
		// doOutPut logs one line per row; the last cell of row 1 shows E 0, S 0, W -1 and N 1.
		Assert.Equal("{→：0,↓：0,←：-1,↑：1}", lines[1].Substring(lines[1].LastIndexOf('{')));
	}
}
