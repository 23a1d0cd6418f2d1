/*
 * Finds a shortest four-way route on a grid of editor items and collects every walkable cell
 * reachable from a start. Items must be stored row by row, TowerWidth per row, because both
 * lookups index by y * TowerWidth + x. FindingPath wraps each item in a new NodeItem, so costs and
 * parents from one search never reach another. GenerateAllRoads runs that search and then a
 * recursive flood fill over the raw items.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MagicTowerEditorUtils
{
    /// <summary>
    /// Search record for one cell: gCost is the cost from the start, hCost the estimate to the
    /// goal, and parent the cell the best known route came from.
    /// </summary>
    public class NodeItem
    {
        public int x { get { return item.x; } }
        public int y { get { return item.y; } }
        public int gCost;
        public int hCost;
        public int fCost { get { return gCost + hCost; } }
        public bool canWalk { get { return item.canMoveTo; } }
        public MagicTowerEditorItem item;
        public NodeItem parent;

        public NodeItem(MagicTowerEditorItem item)
        {
            this.item = item;
        }
    }

    /// <summary>
    /// The delegate takes itself as an argument, which lets the lambda in GenerateAllRoads recurse.
    /// </summary>
    private delegate void RoadVisitor(RoadVisitor self, MagicTowerEditorItem curNode);

    public static List<MagicTowerEditorItem> FindingPath(List<MagicTowerEditorItem> allItems, int srcX, int srcY, int dstX, int dstY)
    {
        List<NodeItem> allNodes = new List<NodeItem>();
        foreach (var item in allItems)
        {
            allNodes.Add(new NodeItem(item));
        }
        return FindingPath(allNodes, srcX, srcY, dstX, dstY);
    }

    /// <summary>
    /// A* search that rescans the open list each round. It returns the cells after the start up to
    /// and including the goal. The result is empty when the open list runs out, or when start and
    /// goal are the same cell. Blocked and already-closed neighbours are skipped.
    /// </summary>
    private static List<MagicTowerEditorItem> FindingPath(List<NodeItem> allNodes, int srcX, int srcY, int dstX, int dstY)
    {
        var startNode = GetNodeItem(allNodes, srcX, srcY);
        var endNode = GetNodeItem(allNodes, dstX, dstY);
        var openSet = new List<NodeItem>();
        var closeSet = new HashSet<NodeItem>();
        openSet.Add(startNode);
        while (openSet.Count > 0)
        {
            var curNode = openSet[0];
            for (int i = 0, len = openSet.Count; i < len; i++)
            {
                // The lowest f is picked; on equal f, the lower h.
                if (openSet[i].fCost < curNode.fCost || openSet[i].fCost == curNode.fCost && openSet[i].hCost < curNode.hCost)
                {
                    curNode = openSet[i];
                }
            }
            openSet.Remove(curNode);
            closeSet.Add(curNode);
            if (curNode == endNode)
            {
                return generatePath(startNode, endNode);
            }

            var curNeighborList = new List<NodeItem>();
            if (curNode.x - 1 >= 0)
                curNeighborList.Add(GetNodeItem(allNodes, curNode.x - 1, curNode.y));
            if (curNode.x + 1 < MagicTowerUtils.TowerWidth)
                curNeighborList.Add(GetNodeItem(allNodes, curNode.x + 1, curNode.y));
            if (curNode.y - 1 >= 0)
                curNeighborList.Add(GetNodeItem(allNodes, curNode.x, curNode.y - 1));
            if (curNode.y + 1 < MagicTowerUtils.TowerHeight)
                curNeighborList.Add(GetNodeItem(allNodes, curNode.x, curNode.y + 1));
            foreach (var neighbor in curNeighborList)
            {
                if (neighbor.canWalk && !closeSet.Contains(neighbor))
                {
                    int newCost = curNode.gCost + getDistanceNodes(curNode, neighbor);
                    // A neighbour not yet in the open list always takes the new cost, since its
                    // gCost is still 0 from construction.
                    if (newCost < neighbor.gCost || !openSet.Contains(neighbor))
                    {
                        neighbor.gCost = newCost;
                        neighbor.hCost = getDistanceNodes(neighbor, endNode);
                        neighbor.parent = curNode;
                        if (!openSet.Contains(neighbor))
                        {
                            openSet.Add(neighbor);
                        }
                    }
                }
            }
        }
        return generatePath(startNode, null);
    }

    private static NodeItem GetNodeItem(List<NodeItem> allNodes, int x, int y)
    {
        // For example, with a TowerWidth of 11, cell (3, 2) sits at index 2 * 11 + 3 = 25.
        return allNodes[y * MagicTowerUtils.TowerWidth + x];
    }

    /// <summary>
    /// Walks parent links back from the goal, stops before reaching the start, then reverses, so
    /// the start cell is left out.
    /// </summary>
    private static List<MagicTowerEditorItem> generatePath(NodeItem startNode, NodeItem endNode)
    {
        var ret = new List<MagicTowerEditorItem>();
        if (endNode != null)
        {
            var curNode = endNode;
            while (curNode != startNode)
            {
                ret.Add(curNode.item);
                curNode = curNode.parent;
            }
            ret.Reverse();
        }
        return ret;
    }

    /// <summary>
    /// Scaled octile distance: 10 per straight step, 14 per diagonal. For dx = 3 and dy = 1 it
    /// gives 14 * 1 + 10 * 2 = 34. Moves are four-way, so each real step costs 10 and this estimate
    /// never exceeds the true cost.
    /// </summary>
    private static int getDistanceNodes(NodeItem a, NodeItem b)
    {
        int absX = Math.Abs(a.x - b.x);
        int absY = Math.Abs(a.y - b.y);
        if (absX > absY)
        {
            return 14 * absY + 10 * (absX - absY);
        }
        else
        {
            return 14 * absX + 10 * (absY - absX);
        }
    }

    private static MagicTowerEditorItem GetItem(List<MagicTowerEditorItem> allNodes, int x, int y)
    {
        return allNodes[y * MagicTowerUtils.TowerWidth + x];
    }

    /// <summary>
    /// The result begins with the start cell and then the shortest path in order. After that come
    /// the other walkable cells reachable from the start, in depth-first order, each listed once.
    /// If the goal is unreachable, only the start and the flood-filled cells appear.
    /// </summary>
    public static List<MagicTowerEditorItem> GenerateAllRoads(List<MagicTowerEditorItem> allItems, int srcX, int srcY, int dstX, int dstY)
    {
        List<MagicTowerEditorItem> path = FindingPath(allItems, srcX, srcY, dstX, dstY);
        List<MagicTowerEditorItem> ret = new List<MagicTowerEditorItem>();
        var start = GetItem(allItems, srcX, srcY);
        ret.Add(start);
        ret.AddRange(path);

        List<MagicTowerEditorItem> openSet = new List<MagicTowerEditorItem>();
        HashSet<MagicTowerEditorItem> closeSet = new HashSet<MagicTowerEditorItem>();
        openSet.Add(start);
        RoadVisitor visit = null;
        // Each neighbour is added to openSet and visited at once, and the visit removes it again.
        // So the first call from the while loop drains openSet. Recursion depth can reach the
        // number of reachable cells.
        visit = (self, curNode) =>
        {
            if (!ret.Contains(curNode))
            {
                ret.Add(curNode);
            }
            openSet.Remove(curNode);
            closeSet.Add(curNode);
            var curNeighborList = new List<MagicTowerEditorItem>();
            if (curNode.x - 1 >= 0)
                curNeighborList.Add(GetItem(allItems, curNode.x - 1, curNode.y));
            if (curNode.x + 1 < MagicTowerUtils.TowerWidth)
                curNeighborList.Add(GetItem(allItems, curNode.x + 1, curNode.y));
            if (curNode.y - 1 >= 0)
                curNeighborList.Add(GetItem(allItems, curNode.x, curNode.y - 1));
            if (curNode.y + 1 < MagicTowerUtils.TowerHeight)
                curNeighborList.Add(GetItem(allItems, curNode.x, curNode.y + 1));
            foreach (var neighbor in curNeighborList)
            {
                if (neighbor.canMoveTo && !closeSet.Contains(neighbor) && !openSet.Contains(neighbor))
                {
                    openSet.Add(neighbor);
                    self(self, neighbor);
                }
            }
        };
        while (openSet.Count > 0)
        {
            var curNode = openSet[0];
            visit(visit, curNode);
        }
        return ret;
    }
}
