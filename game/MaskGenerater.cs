/*
 * Builds one piece texture by combining five same-size masks pixel by pixel: a base shape plus one
 * mask for each side. A pixel that has nonzero red in any mask becomes blue, cyan, white or the
 * base color. The choice depends on which side mask has zero red and on that side's flag in
 * PuzzleVO. Pixels with zero red in every mask keep the default all-zero Color.
 */
using UnityEngine;

public class MaskGenerater
{
    public static Color CYAN = new Color(0, 1, 1, 1);
    public static Color BLUE = new Color(0, 0, 1, 1);

    public static Texture2D generate(PuzzleVO puzzleVO, Color[] baseColor, Color[] eastColor, Color[] southColor,
        Color[] westColor, Color[] northColor, int srcW, int srcH)
    {
        var texture2D = new Texture2D(srcW, srcH);


        // Entries start as (0,0,0,0), so any pixel that no branch sets stays transparent black.
        var result = new Color[baseColor.Length];
        for (int x = 0; x < srcW; x++)
        {
            for (int y = 0; y < srcH; y++)
            {
                // Row-major index from the bottom row, matching GetPixels; with srcW 4, the pixel
                // at x 1, y 2 is index 9. Every array must hold srcW * srcH entries.
                int index = x + y * srcW;
                Color basePixel = baseColor[index];
                Color east = eastColor[index];
                Color south = southColor[index];
                Color west = westColor[index];
                Color north = northColor[index];
                if (basePixel.r != 0 || east.r != 0 || south.r != 0 || west.r != 0 || north.r != 0)
                {
                    // A black base pixel that equals any side mask becomes BLUE before the side
                    // checks run.
                    if ((basePixel == east) || (basePixel == south) || (basePixel == west) || (basePixel == north))
                    {
                        if (basePixel == Color.black)
                        {
                            result[x + y * srcW] = BLUE;
                            continue;
                        }
                    }

                    // The sides are checked in the fixed order E, S, W, N, and the first one with
                    // zero red decides the pixel.
                    if (east.r == 0)
                    {
                        result[x + y * srcW] = getResultColor(east, basePixel, puzzleVO.E);
                        continue;
                    }

                    if (south.r == 0)
                    {
                        result[x + y * srcW] = getResultColor(south, basePixel, puzzleVO.S);
                        continue;
                    }

                    if (west.r == 0)
                    {
                        result[x + y * srcW] = getResultColor(west, basePixel, puzzleVO.W);
                        continue;
                    }

                    if (north.r == 0)
                    {
                        result[x + y * srcW] = getResultColor(north, basePixel, puzzleVO.N);
                        continue;
                    }

                    result[x + y * srcW] = basePixel;
                }
            }
        }

        texture2D.SetPixels(result);
        texture2D.Apply();
        result = null;
        return texture2D;
    }

    /// <summary>
    /// With zero mask green, flag 1 gives CYAN where the source red is 0 and BLUE elsewhere, and
    /// flag -1 gives BLUE or white. With nonzero green, flag 1 gives CYAN and flag -1 gives white.
    /// Any other flag keeps the source color.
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
