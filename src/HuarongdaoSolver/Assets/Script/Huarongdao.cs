/*
 * Solves a sliding-block puzzle with a breadth-first search. The board is a 20-character string
 * read row by row, four columns by five rows. Digits mark piece cells and spaces mark empty cells.
 * Scan expands one depth level at a time. For each layout it calls Move, which writes new child
 * layouts into the shared nextList, tagged with the shared index as their parent. IsDuplicate
 * filters these children through the history set. When a goal layout appears, GetPath follows the
 * parent indexes back through allNodes.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Text;
using System;

public class Huarongdao
{
    /// <summary>
    /// Values are index offsets on the four-wide board: ±1 moves one column, ±4 moves one row.
    /// </summary>
    enum Direct
    {
        Left = -1,
        Right = 1,
        Up = -4,
        Down = 4
    }
    #region 华容道求解算法
    /// <summary>
    /// Holds one list per search depth. Each Node's parent is a position in the previous depth's
    /// list.
    /// </summary>
    private List<List<Node>> allNodes = new List<List<Node>>();//记录路径
    private HashSet<string> history = new HashSet<string>();//记录历史
    private List<Node> nextList = null; //访问节点的子节点
    private int index = 0;　　//只是为了方便使用，使用全局变量
    
    private void Move(Direct dir, string map, char ch, bool first = true)
    {
        StringBuilder mapBuilder = new StringBuilder(map);
        // Clearing every cell of the piece first lets it slide onto cells it already covers, such
        // as a piece two cells tall moving down by 4 onto its own lower cell.
        mapBuilder.Replace(ch, ' ');
        for (int i = 0; i < 20; i++)
        {
            if (map[i] == ch) //如果是值等于移动的棋子值
            {
                //移动后的索引
                int toIndex = i + (int)dir;
                int col = i % 4;
                // The column check stops row wrap-around: index 4 moving Left would otherwise land
                // on index 3, at the end of the row above.
                if ((dir == Direct.Left && col == 0)
                    || (dir == Direct.Right && col == 3)
                    || toIndex < 0 || toIndex >= 20) //这个就是超出边界
                    return;
                if (mapBuilder[toIndex] != ' ') //位置有棋子不能移动
                    return;
                //移动一个位置
                mapBuilder[toIndex] = ch;
            }
        }
        string nextMap = mapBuilder.ToString();  //字符串复制出了新的map,相当于复制了一个地图
        if (IsDuplicate(nextMap)) //判断是不是重复的局面，如果是重复了就不要动了
            return;
        nextList.Add(new Node(nextMap, index)); //把新移动的地图，放进index子节点中
        // The extra step lets one piece move two cells per turn, including L-shaped paths. The
        // reverse direction is skipped so the piece does not go straight back.
        if(first) //第一步移动后，同一棋子再尝试移动一步（不退回原位）
        {
            if (dir != Direct.Right)
                Move(Direct.Left, nextMap, ch, false);
            if (dir != Direct.Left)
                Move(Direct.Right, nextMap, ch, false);
            if (dir != Direct.Down)
                Move(Direct.Up, nextMap, ch, false);
            if (dir != Direct.Up)
                Move(Direct.Down, nextMap, ch, false);
        }
    }

    /// <summary>
    /// 重复性判断
    /// </summary>
    private bool IsDuplicate(string map)
    {
        // Pieces in the same group map to one character, so layouts that differ only by swapping
        // those pieces count as one state.
        StringBuilder mapBuilder = new StringBuilder(map);
        //形状相同的棋子视为同一种
        mapBuilder
            .Replace('3', '1')//(1,3,4,6)
            .Replace('4', '1')
            .Replace('6', '1')
            .Replace('7', '0')//(0,7,8,9)
            .Replace('8', '0')
            .Replace('9', '0');
        if (!history.Add(mapBuilder.ToString()))
            return true;
        //镜像,镜像以后
        StringBuilder mirror = new StringBuilder(mapBuilder.ToString());
        for (int i = 0; i < 20; i++)
        {
            // For example, index 5 (row 1, column 1) maps to index 6.
            int inRow = 3 - (i % 4);//镜像以后在行中的位置.3-计算机的索引除以4的余数.例如:計算机的索引1,镜像以后就是3-1=2的位置
            int row = i / 4;//在行数
            mirror[row * 4 + inRow] = mapBuilder[i];
        }
        //如果镜像相等
        if (mirror.ToString() != mapBuilder.ToString() && history.Contains(mirror.ToString())) 
        {
            return true; 
        }
        return false;
    }
    /// <summary>
    /// 从终点沿父节点回溯，返回路径上的各个局面（从终点到起点）
    /// </summary>
    public List<string> GetPath(int index)
    {
        List<string> path = new List<string>();
        int tempIndex = index; //子节点
        // Walks back from the deepest level, so the path runs goal first and start last.
        for (int i = allNodes.Count - 1; i >= 0; i--) //循环路径
        {
            string temp = allNodes[i][tempIndex].map; //节点路径上的 map
            tempIndex = allNodes[i][tempIndex].parent; //让索引tempIndex:等于父级索引
            path.Add(temp);//path加入temp:map
        }
        return path;
    }

    public List<string> Scan(string map)
    {
        List<Node> start = new List<Node>();//初始化路径
        start.Add(new Node(map, 0));
        for (List<Node> list = start; list.Count>0 ; list = nextList)//check 华容道，如果检查完了，里面的List.Count==0那么就跳出循环
        {
            allNodes.Add(list);//添加路径
            // Resetting index keeps each child's parent value equal to the parent's position in
            // list.
            nextList = new List<Node>();
            index = 0;
            while (index < list.Count)
            {
                string map1 = list[index].map; //map节点list索引等于Index
                // Goal: cells 17 and 18, the middle two columns of the bottom row, both hold '2'.
                if (map1[17] == '2' && map1[18] == '2')//终点
                {
                    return GetPath(index);
                }
                for (char ch = '0'; ch <= '9'; ch++)//依次移动所有物体
                {
                    Move(Direct.Left, map1, ch);//向四个方向移动
                    Move(Direct.Right, map1, ch);
                    Move(Direct.Up, map1, ch);
                    Move(Direct.Down, map1, ch);
                }
                index++;
            }
        }
        // Reached when a level produces no new layouts, meaning every reachable state has been
        // explored.
        Debug.Log("无解");
        return null;
    }
    #endregion
}
