/*
 * Builds a random perfect maze as an int grid indexed [x, y], where 1 is wall and 2 is passage.
 * Generate sizes the static Migong array from the room counts, marks every room cell, then runs
 * the depth-first carver to knock out walls between rooms. The static fields carry the size and
 * the grid from Generate into the carving methods, so Generate must set them first.
 */
using UnityEngine;

public class MigongGenerator
{
    private static int MWidth = 14; //迷宫的宽度,该迷宫生成算法的长度为实际长度的1/2 
    private static int MHeight = 10; //迷宫的高度
    private static int[,] Migong; //保存迷宫的二维数组
    /// <summary>
    /// 总入口
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns></returns>
    public static int[,] Generate(int width, int height)
    {
        MWidth = width;
        MHeight = height;
        // Rooms sit on odd coordinates, with a wall slot between each pair. Width 2 and height 1
        // give a 5 by 3 array with rooms at (1,1) and (3,1).
        int realWidth = 2 * MWidth + 1;
        int realHeight = 2 * MHeight + 1;
        Migong = new int[realWidth, realHeight];
        for (int i = 0; i < realWidth; i++)
            for (int j = 0; j < realHeight; j++)
                Migong[i, j] = 1; //把迷宫数组全部初始化为墙

        for (int i = 0; i < MWidth; i++) //把基点和可通过位置的标识变成2
            for (int j = 0; j < MHeight; j++)
                Migong[2 * i + 1, 2 * j + 1] = 2;

        accLabDFS(); //调用深度优先搜索
        return Migong;
    }

    /// <summary>
    /// 迷宫生成算法：随机普里姆算法（Randomly Prime）
    /// </summary>
    private static void accLabPrime()
    {
        int vexnum = MWidth * MHeight; //图中的定点数
        int[] TwoVex = new int[vexnum]; //存储路的点集合（即已访问过的点）
        int[] Venum = new int[vexnum]; //用于标识是否已经访问过

        int Arcnum = 0;

        for (int i = 0; i < vexnum; i++) //初始化
        {
            TwoVex[i] = 0;
            Venum[i] = 0;
        }
        TwoVex[0] = Random.Range(0, vexnum); //随机出基点
        int curVex = TwoVex[0]; //基点标识
        Venum[curVex] = 1; //标记为已访问过
        int[] direction = {-1, 1, 0, 0};
        int[] direction2 = {0, 0, 1, -1};
        int[] direction3 = {-1, 1, MWidth, -MWidth};
        while (Arcnum < vexnum)
        {
            int x, y, z = -1, count = 0;
            x = curVex % MWidth; //坐标系
            y = curVex / MWidth;
            while (++count < 5) //如果在迷宫边界的话，那么向边界外随机可能会无法修建通路
            {
                int randDir = Random.Range(0, 4); //随机确定方向
                int curr = curVex + direction3[randDir]; //要增加的点 
                int cux = x + direction[randDir];
                int cuy = y + direction2[randDir];
                if ((cuy > -1) && (cux > -1) && (cux < MWidth) && (cuy < MHeight) && (curr >= 0) && (curr < vexnum)
                    && Venum[curr] != 1) ///判断这个点是否被访问过
                {
                    Venum[curr] = 1; //标识为已访问过
                    TwoVex[++Arcnum] = curr; //将新访问的添加到路径的点过回集合中
                    curVex = curr; //将新访问的节点设置为当前节点                                   
                    z = randDir; //设置方向标识
                    Migong[2 * x + 1 + direction[randDir], 2 * y + 1 + direction2[randDir]] = 2; //修建通路
                    break;
                }
                if (Arcnum == vexnum - 1) //如果节点已经都修建好了，则退出
                    return;
            }

            if (z < 0) //如果没有未访问的节点（即影响通路修建的情况），随机孤立节点，重新修建
            {
                curVex = TwoVex[Random.Range(0, Arcnum + 1)];
            }
        }
    }

    /// <summary>
    /// 迷宫生成算法：深度优先算法（DFS）
    /// </summary>
    private static void accLabDFS()
    {
        // LabG marks visited rooms, numbered v = y * MWidth + x. The room grid is connected, so
        // the search from room 0 reaches every room and later iterations find all of them visited.
        // The carved passages form one tree spanning all rooms.
        int vexnum = MWidth * MHeight; //图中的定点数=迷宫的长度
        int[] LabG = new int[vexnum]; //迷宫

        //初始化迷宫
        for (int i = 0; i < vexnum; i++)
        {
            LabG[i] = 0;
        }

        for (int i = 0; i < vexnum; i++)
        {
            if (LabG[i] != 1)
            {
                DFS(LabG, i);
            }
        }
    }

    /// <summary>
    /// 深度优先搜索遍历图
    /// </summary>
    /// <param name="LabG">图</param>
    /// <param name="v">节点</param>
    private static void DFS(int[] LabG, int v)
    {
        LabG[v] = 1; //把节点标识为已访问过 

        // Indices 0 to 3 step y+1, y-1, x-1 and x+1. direction2 and direction3 hold the matching x
        // and y offsets into Migong.
        int[] direction = {v + MWidth, v - MWidth, v - 1, v + 1}; //节点的连线（与图中该节点连接的节点的下标）

        #region 更改ACCLab生成出的迷宫的方向（默认方向为右侧开口）

        int[] direction2 = {0, 0, -1, 1};
        int[] direction3 = {1, -1, 0, 0};

        #endregion

        int[] choiced = {-1, -1, -1, -1}; //用于存储已经进行判断的连线
        int i = 0;
        // Draws directions at random and skips ones already tried, until all four are done. Each
        // neighbour is therefore tried once, in random order.
        while (i < 4)
        {
            //随机选择方向
            int x = Random.Range(0, 4);
            if (choiced[x] != 1)
            {
                choiced[x] = 1;
                i++;
                int point = direction[x]; //要判断的节点
                // The range check alone would let v - 1 and v + 1 wrap to another row, so the edge
                // tests below reject those moves. With MWidth 3, room 3 at (0,1) moving x-1 gives
                // index 2, which is (2,0); it is refused because curX is 0.
                if (point <= LabG.Length - 1 && point >= 0)
                {
                    int curX = v % MWidth; //转化成迷宫的坐标系以便进行四个方向的移动
                    int curY = v / MWidth;
                    //根据当前方向查找出相应的节点加入选中的四个方向中的一个,将选中的点对应到迷宫上，其中10和01分别对应迷宫中相应的由
                    //两个点构成的通路（墙壁为1，为上下和左右两个方向要选出来的节点，想要理解这段代码应该自己先手动模仿
                    //生成算法的过程，拿下张纸画一下过程），point是下一个要判断的节点
                    if (!(x == 0 && curY == MHeight - 1) && !(x == 1 && curY == 0) && !(x == 2 && curX == 0) &&
                        !(x == 3 && curX == MWidth - 1))
                        if (LabG[point] != 1)
                        {
                            // Carves before recursing. From room (1,0) toward x+1 this sets
                            // Migong[4, 1], the wall between (3,1) and (5,1). Recursion depth can
                            // reach MWidth * MHeight.
                            Migong[2 * curX + 1 + direction2[x], 2 * curY + 1 + direction3[x]] = 2; //修建通路
                            DFS(LabG, point);
                        }
                }
            }
        }
    }
}
