using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// A node of ColliderCheck's tree: a leaf holds the data and box of one collider, a branch the box
/// holding its two children.
/// </summary>
public class CldCheckNode
{
    public CldCheckNode parent;
    public CldCheckNode left;
    public CldCheckNode right;
    public CldBox box;
    public object data;
    public bool isStatic;

    public bool IsLeaf
    {
        get { return left == null; }
    }
}

/// <summary>
/// A dynamic bounding-box tree of colliders, to find those whose boxes intersect a box.
/// </summary>
public class ColliderCheck
{
    public string name;

    private CldCheckNode root;
    private List<CldCheckNode> leaves = new List<CldCheckNode>();

    public ColliderCheck(string name)
    {
        this.name = name;
    }

    public CldCheckNode Insert(object data, CldBox box)
    {
        CldCheckNode leaf = new CldCheckNode();
        leaf.data = data;
        leaf.box = box;
        InsertLeaf(leaf, root);
        leaves.Add(leaf);
        return leaf;
    }

    /// <summary>
    /// As Insert, for a leaf that UpdateAll leaves alone.
    /// </summary>
    public CldCheckNode InsertStatic(object data, CldBox box)
    {
        CldCheckNode leaf = Insert(data, box);
        leaf.isStatic = true;
        return leaf;
    }

    /// <summary>
    /// Puts the leaf beside the leaf nearest to it under start.
    /// </summary>
    private void InsertLeaf(CldCheckNode leaf, CldCheckNode start)
    {
        if (root == null)
        {
            root = leaf;
            return;
        }
        CldCheckNode sibling = start ?? root;
        while (!sibling.IsLeaf)
        {
            sibling = CldBox.Select(leaf.box, sibling.left.box, sibling.right.box) == 0 ? sibling.left : sibling.right;
        }
        CldCheckNode oldParent = sibling.parent;
        CldCheckNode branch = new CldCheckNode();
        branch.parent = oldParent;
        branch.left = sibling;
        branch.right = leaf;
        sibling.parent = branch;
        leaf.parent = branch;
        if (oldParent == null)
        {
            root = branch;
        }
        else if (oldParent.left == sibling)
        {
            oldParent.left = branch;
        }
        else
        {
            oldParent.right = branch;
        }
        Refit(branch);
    }

    private void Refit(CldCheckNode node)
    {
        for (; node != null; node = node.parent)
        {
            node.box = CldBox.Merge(node.left.box, node.right.box);
        }
    }

    /// <summary>
    /// Takes the leaf out of the tree; returns the node it can be inserted from again.
    /// </summary>
    private CldCheckNode Unlink(CldCheckNode leaf)
    {
        if (leaf == root)
        {
            root = null;
            return null;
        }
        CldCheckNode parent = leaf.parent;
        if (parent == null)
        {
            return root;
        }
        CldCheckNode sibling = parent.left == leaf ? parent.right : parent.left;
        CldCheckNode grand = parent.parent;
        sibling.parent = grand;
        leaf.parent = null;
        if (grand == null)
        {
            root = sibling;
            return root;
        }
        if (grand.left == parent)
        {
            grand.left = sibling;
        }
        else
        {
            grand.right = sibling;
        }
        Refit(grand);
        return grand;
    }

    /// <summary>
    /// Unlinks the leaf; returns the node it can be inserted from again.
    /// </summary>
    public CldCheckNode RemoveLeaf(CldCheckNode leaf)
    {
        leaves.Remove(leaf);
        return Unlink(leaf);
    }

    public void Remove(CldCheckNode leaf)
    {
        RemoveLeaf(leaf);
        leaf.data = null;
    }

    /// <summary>
    /// Re-fits a leaf whose box was changed in place.
    /// </summary>
    public void Update(CldCheckNode leaf)
    {
        InsertLeaf(leaf, Unlink(leaf));
    }

    public void UpdateLeaf(CldCheckNode leaf, CldBox box)
    {
        leaf.box = box;
        Update(leaf);
    }

    /// <summary>
    /// Re-fits every leaf but the static ones.
    /// </summary>
    public void UpdateAll()
    {
        foreach (CldCheckNode leaf in leaves.ToArray())
        {
            if (!leaf.isStatic)
            {
                Update(leaf);
            }
        }
    }

    /// <summary>
    /// The leaves whose boxes intersect box moved by offset.
    /// </summary>
    public CldCheckNode[] GetCldList(CldBox box, Vector3 offset)
    {
        List<CldCheckNode> list = new List<CldCheckNode>();
        CollectCld(root, box, offset, list);
        return list.ToArray();
    }

    /// <summary>
    /// Adds to list the leaves under node whose boxes intersect box moved by offset.
    /// </summary>
    public void CollectCld(CldCheckNode node, CldBox box, Vector3 offset, List<CldCheckNode> list)
    {
        CldBox moved = new CldBox(box.min + offset, box.max + offset);
        Stack<CldCheckNode> stack = new Stack<CldCheckNode>();
        if (node != null)
        {
            stack.Push(node);
        }
        while (stack.Count > 0)
        {
            CldCheckNode n = stack.Pop();
            if (!CldBox.Intersect(n.box, moved))
            {
                continue;
            }
            if (n.IsLeaf)
            {
                list.Add(n);
            }
            else
            {
                stack.Push(n.right);
                stack.Push(n.left);
            }
        }
    }

    /// <summary>
    /// The tree as text, one node a line, indented by depth.
    /// </summary>
    public string debugCldTree()
    {
        StringBuilder sb = new StringBuilder(name + "\n");
        AppendNode(sb, root, 1);
        return sb.ToString();
    }

    private void AppendNode(StringBuilder sb, CldCheckNode node, int depth)
    {
        if (node == null)
        {
            return;
        }
        sb.Append(' ', depth * 2).Append(node.IsLeaf ? "leaf " + node.data : "node").Append(' ').Append(node.box.min).Append(' ').Append(node.box.max).Append('\n');
        AppendNode(sb, node.left, depth + 1);
        AppendNode(sb, node.right, depth + 1);
    }
}
