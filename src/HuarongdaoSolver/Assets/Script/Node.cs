/// <summary>
/// 搜索树的节点：局面，以及它在上一层中的父节点索引
/// </summary>
public class Node
{
    public string map;
    public int parent;

    /// <summary>
    /// Stores both values as given, with no check on either.
    /// </summary>
    public Node(string map, int parent)
    {
        this.map = map;
        this.parent = parent;
    }
}
