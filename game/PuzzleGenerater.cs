/*
 * Builds one puzzle piece texture from a centre mask and four edge masks, using the PuzzleMatrix
 * cell for that piece, and copies source-image pixels into the piece's inner region. Init stores
 * the source and mask pixels, and SetMatrix stores the matrix; generater reads all of these, so
 * both must be called before it. Main switches between a true and a decoy matrix through
 * SetMatrix, so each call uses whichever matrix was set last. Every mask array is indexed as x + y
 * * srcW and must hold at least srcW * srcH entries.
 */
using UnityEngine;

/// <summary>
/// Cuts one piece out of the source image, using the same mask rules as MaskGenerater.
/// </summary>
public class PuzzleGenerater
{
    /// <summary>
    /// These are the coded colours that getResultColor returns; generater later compares only their
    /// red and green against compColor.
    /// </summary>
    public static Color CYAN = new Color(0, 1, 1, 1);
    public static Color BLUE = new Color(0, 0, 1, 1);

    private Texture2D _srcImg;
    /// <summary>
    /// Used only to flip the row index in generater; the column count passed to the constructor is
    /// not kept.
    /// </summary>
    private int _rowNum;
    private int _srcW, _srcH;
    private Color[] srcPixels, bPixels, ePixels, sPixels, wPixels, nPixels;
    private PuzzleMatrix _matrix;

    public PuzzleGenerater(int colNum, int rowNum, int srcW, int srcH)
    {
        this._rowNum = rowNum;
        this._srcW = srcW;
        this._srcH = srcH;
    }

    public void Init(Texture2D srcImg, Color[] baseColor, Color[] eastColor, Color[] southColor, Color[] westColor,
        Color[] northColor)
    {
        this._srcImg = srcImg;
        // The source pixels are read once here, so each generater call indexes this array instead
        // of reading the texture again.
        this.srcPixels = srcImg.GetPixels();
        this.bPixels = baseColor;
        this.ePixels = eastColor;
        this.sPixels = southColor;
        this.wPixels = westColor;
        this.nPixels = northColor;
    }

    public void SetMatrix(PuzzleMatrix matrix)
    {
        this._matrix = matrix;
    }

    /// <summary>
    /// Mask pixels matching compColor in red and green become black, those matching red only take
    /// the source pixel, and all others become transparent.
    /// </summary>
    public Texture2D generater(int maskCol, int maskRow, int pixelWidthLength, int pixelHeightLength,
        int offsetX, int offsetY, Color compColor)
    {
        int srcW = this._srcW;
        int srcH = this._srcH;

        var texture2D = new Texture2D(srcW, srcH);
        var result = new Color[bPixels.Length];

        // The matrix is indexed row first: maskRow picks the inner list and maskCol picks the
        // cell.
        PuzzleVO puVO = _matrix.dataMatrix[maskRow][maskCol];
        int startX, startY, endX, endY;
        startX = 0;
        startY = 0;
        endX = srcW;
        endY = srcH;

        for (int x = startX; x < endX; x++)
        {
            for (int y = startY; y < endY; y++)
            {
                int index = x + y * srcW;
                Color basePixel = bPixels[index];
                Color e = ePixels[index];
                Color s = sPixels[index];
                Color w = wPixels[index];
                Color n = nPixels[index];
                // A black base pixel that matches any edge mask is written as black directly and
                // skips the edge rules and the compColor test.
                if ((basePixel == e) || (basePixel == s) || (basePixel == w) || (basePixel == n))
                {
                    if (basePixel == Color.black)
                    {
                        result[x + y * srcW] = Color.black;
                        continue;
                    }
                }

                Color resultColor;
                // Only the first edge mask with zero red is used; a pixel with zero red in both
                // the east and south masks follows puVO.E alone.
                if (e.r == 0)
                {
                    resultColor = getResultColor(e, basePixel, puVO.E);
                }
                else if (s.r == 0)
                {
                    resultColor = getResultColor(s, basePixel, puVO.S);
                }
                else if (w.r == 0)
                {
                    resultColor = getResultColor(w, basePixel, puVO.W);
                }
                else if (n.r == 0)
                {
                    resultColor = getResultColor(n, basePixel, puVO.N);
                }
                else
                {
                    resultColor = basePixel;
                }


                // Example: pixelWidthLength 100, maskCol 2, x 5 and offsetX 30 give sX 235.
                var sX = pixelWidthLength * maskCol + x + offsetX;
                // Row 0 is the top piece, and texture rows count from the bottom, hence _rowNum -
                // maskRow - 1. The +1024-670 lifts the crop into the top 670 rows of the source,
                // which assumes a source 1024 pixels high.
                var sY = pixelHeightLength * (_rowNum - maskRow - 1) + y + offsetY + 1024 - 670;


                // With compColor blue (0,0,1,1), CYAN shares red 0 but not green, so it copies the
                // source pixel; BLUE matches both channels and becomes black; white or any pixel
                // with red becomes clear.
                if (resultColor.r != compColor.r)
                {
                    result[x + y * srcW] = new Color(1, 1, 1, 0);
                }
                else if (resultColor.g == compColor.g)
                {
                    result[x + y * srcW] = Color.black;
                }
                else
                {
                    // The source is read with _srcImg.width as the row stride, so sX and sY must
                    // fall inside the source image.
                    result[x + y * srcW] = srcPixels[sX + sY * _srcImg.width];
                }
            }
        }


        // Apply is not called. Main only reads these pixels back with GetPixels.
        texture2D.SetPixels(result);
        result = null;
        return texture2D;
    }

    /// <summary>
    /// Example: a tab (flag 1) on an edge pixel with green 0 gives CYAN over a red-free base pixel
    /// and BLUE otherwise; a flag of 0 passes the base pixel through unchanged.
    /// </summary>
    private static Color getResultColor(Color maskColor, Color srcColor, int flag)
    {
        Color result;
        if (maskColor.g == 0)
        {
            if (flag == 1)
            {
                result = srcColor.r == 0 ? CYAN : BLUE;
            }
            else if (flag == -1)
            {
                result = srcColor.r == 0 ? BLUE : Color.white;
            }
            else
            {
                result = srcColor;
            }
        }
        else
        {
            if (flag == 1)
            {
                result = CYAN;
            }
            else if (flag == -1)
            {
                result = Color.white;
            }
            else
            {
                result = srcColor;
            }
        }


        return result;
    }
}
