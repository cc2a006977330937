/// <summary>
/// Holds one cell's column X, row Y and its four edge flags E, S, W and N, all starting at 0.
/// </summary>
public class PuzzleVO
{
    public int E;
    public int S;
    public int W;
    public int N;
    public int X;
    public int Y;

    public PuzzleVO(int x, int y)
    {
        X = x;
        Y = y;
        E = 0;
        S = 0;
        W = 0;
        N = 0;
    }

    public string getOutPut()
    {
        return "{→：" + E + ",↓：" + S + ",←：" + W + ",↑：" + N + "}";
    }
}
