using UnityEngine;

/// <summary>
/// An axis-aligned collision box from min to max.
/// </summary>
public class CldBox
{
    public Vector3 min;
    public Vector3 max;

    public CldBox()
    {
    }

    public CldBox(Vector3 min, Vector3 max)
    {
        this.min = min;
        this.max = max;
    }

    public Vector3 Center()
    {
        return (min + max) / 2;
    }

    public Vector3 Lengths()
    {
        return max - min;
    }

    public Vector3 Mins()
    {
        return min;
    }

    public Vector3 Maxs()
    {
        return max;
    }

    /// <summary>
    /// Grows this box to hold the point.
    /// </summary>
    public void Merge(Vector3 point)
    {
        min = Vector3.Min(min, point);
        max = Vector3.Max(max, point);
    }

    /// <summary>
    /// A new box holding both.
    /// </summary>
    public static CldBox Merge(CldBox a, CldBox b)
    {
        return new CldBox(Vector3.Min(a.min, b.min), Vector3.Max(a.max, b.max));
    }

    /// <summary>
    /// Twice the Manhattan distance of the centres.
    /// </summary>
    public static float Proximity(CldBox a, CldBox b)
    {
        Vector3 d = (a.min + a.max) - (b.min + b.max);
        return Mathf.Abs(d.x) + Mathf.Abs(d.y) + Mathf.Abs(d.z);
    }

    public static float Distance(CldBox a, CldBox b)
    {
        return Vector3.Distance(a.Center(), b.Center());
    }

    /// <summary>
    /// 0 when ori is nearer left by Proximity, else 1.
    /// </summary>
    public static int Select(CldBox ori, CldBox left, CldBox right)
    {
        return Proximity(ori, left) < Proximity(ori, right) ? 0 : 1;
    }

    /// <summary>
    /// True when b lies inside a.
    /// </summary>
    public static bool Contain(CldBox a, CldBox b)
    {
        return a.min.x <= b.min.x && a.min.y <= b.min.y && a.min.z <= b.min.z
            && b.max.x <= a.max.x && b.max.y <= a.max.y && b.max.z <= a.max.z;
    }

    public static bool Equal(CldBox a, CldBox b)
    {
        return a.min == b.min && a.max == b.max;
    }

    /// <summary>
    /// True when the boxes overlap; touching counts.
    /// </summary>
    public static bool Intersect(CldBox a, CldBox b)
    {
        return a.min.x <= b.max.x && b.min.x <= a.max.x
            && a.min.y <= b.max.y && b.min.y <= a.max.y
            && a.min.z <= b.max.z && b.min.z <= a.max.z;
    }

    /// <summary>
    /// Draws the box's 12 edges.
    /// </summary>
    public static void DrawLine(CldBox box, float duration)
    {
        Vector3[] c = new Vector3[8];
        for (int i = 0; i < 8; i++)
        {
            c[i] = new Vector3((i & 1) == 0 ? box.min.x : box.max.x, (i & 2) == 0 ? box.min.y : box.max.y, (i & 4) == 0 ? box.min.z : box.max.z);
        }
        for (int i = 0; i < 8; i++)
        {
            for (int bit = 1; bit < 8; bit <<= 1)
            {
                if ((i & bit) == 0)
                {
                    Debug.DrawLine(c[i], c[i | bit], Color.green, duration);
                }
            }
        }
    }
}
