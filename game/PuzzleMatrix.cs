/*
 * Lays out a _row by _col grid of PuzzleVO edge flags so that neighbouring pieces fit together.
 * Every east edge except the last column takes the given east value, and every south edge except
 * the last row takes the south value. Each west and north edge is the negation of its neighbour's
 * east or south edge. The constructor does all the work; doOutPut only logs the grid.
 */
using System.Collections.Generic;
using UnityEngine;

public class PuzzleMatrix
{
    public List<List<PuzzleVO>> dataMatrix;
    private int _col, _row, sliceEast, sliceSouth;

    public PuzzleMatrix(int col, int row, int east, int south)
    {
        this._col = col;
        this._row = row;
        this.setESWN(east, south);
        this.generate();
    }

    private void setESWN(int east, int south)
    {
        sliceEast = east;
        sliceSouth = south;
    }

    public void doOutPut()
    {
        string outputStr = "";
        for (int i = 0, n = _row; i < n; i++)
        {
            for (int ii = 0, nn = _col; ii < nn; ii++)
            {
                outputStr += dataMatrix[i][ii].getOutPut();
            }

            outputStr += "\n";
        }

        Debug.Log(outputStr);
    }

    void init()
    {
        dataMatrix = new List<List<PuzzleVO>>();

        for (int i = 0, n = _row; i < n; i++)
        {
            List<PuzzleVO> row = new List<PuzzleVO>();
            for (int ii = 0, nn = _col; ii < nn; ii++)
            {
                var puzzleVo = new PuzzleVO(ii, i);
                row.Add(puzzleVo);
            }

            dataMatrix.Add(row);
        }
    }

    void generate()
    {
        if (dataMatrix == null)
        {
            init();
        }

        for (int i = 0, n = _row - 1; i < n; i++)
        {
            var rowArray = dataMatrix[i];
            for (int ii = 0, nn = _col - 1; ii < nn; ii++)
            {
                rowArray[ii].E = sliceEast;
                rowArray[ii].S = sliceSouth;
            }

            // The last column gets only S, so its east edge stays 0 as the outer border.
            rowArray[_col - 1].S = sliceSouth;
        }


        // The bottom row gets E but not S, which leaves its south border at 0.
        for (int i = 0, n = _col - 1; i < n; i++)
        {
            dataMatrix[_row - 1][i].E = sliceEast;
        }

        for (int i = 1, n = _col; i < n; i++)
        {
            // With east 1, every inner west edge becomes -1, so each tab meets a socket.
            dataMatrix[0][i].W = -dataMatrix[0][i - 1].E;
        }

        for (int i = 1, n = _row; i < n; i++)
        {
            var currow = dataMatrix[i];
            var lastrow = dataMatrix[i - 1];
            // The first column's west edge is never set and stays 0.
            currow[0].N = 0 - lastrow[0].S;
            for (int ii = 1, nn = _col; ii < nn; ii++)
            {
                currow[ii].N = -lastrow[ii].S;
                currow[ii].W = -currow[(ii - 1)].E;
            }
        }
    }
}
