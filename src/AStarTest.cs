/*
 * Finds a walking route across a grid read from a tab-separated file, using an A*-style search
 * built on stacks. DoWalk closes the start cell and then loops: InitAroundPoint scores a cell's
 * usable neighbours into topen, orderOpen merges them into open with the lowest F on top, and that
 * top is popped into close. delInvalidPoint then unwinds close into finalclose, keeping only cells
 * adjacent to the last kept one. The stacks are shared fields and are not cleared between runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

    public class AStarTest : MonoBehaviour
    {
        //地图的存储数据
        private Dictionary<Vector2, PointInfo> mapInfo = new Dictionary<Vector2, PointInfo>();
        /// <summary>
        /// Indexed [x, y] with x below hang (20) and y below lie (40); a value of 1 keeps the cell
        /// from being opened, whatever the file column is called.
        /// </summary>
        private int[,] navMap = new int[20,40];

        //地图大小
        private int hang = 20;
        private int lie = 40;

        //开启的点
        Stack<PointInfo> open = new Stack<PointInfo>();
        Stack<PointInfo> close = new Stack<PointInfo>();
        /// <summary>
        /// Scratch stack for newly scored neighbours and for open entries lifted off during
        /// insertion; orderOpen leaves it empty.
        /// </summary>
        Stack<PointInfo> topen = new Stack<PointInfo>();

        /// <summary>
        /// Holds the resulting route; the last cell pushed is the earliest-expanded one kept, so
        /// enumerating it lists the route from the start side.
        /// </summary>
        Stack<PointInfo> finalclose = new Stack<PointInfo>();

        // Use this for initialization
        private void Start()
        {
            string path = @"D:\rts.txt";
            LoadMapInfo(path);
            Vector2 pointStart = new Vector2(4, 0);
            Vector2 pointEnd   = new Vector2(4, 30);
            DoWalk(pointStart, pointEnd);

            foreach (PointInfo point in finalclose)
            {
                Debuger.Log("走动路线：" + point.point);
            }
        }

        /// <summary>
        /// 读取地图的信息
        /// </summary>
        /// <param name="path">文件路径</param>
        private void LoadMapInfo(string path)
        {
            mapInfo.Clear();

            // Each line holds tab-separated grid x, y, world x, y, z and then the flag stored in
            // navMap; fewer than six fields or a non-integer field throws.
            StreamReader sr = new StreamReader(path, Encoding.Default);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                string[] str = line.Split('\t');
                int x = Convert.ToInt32(str[0]);
                int y = Convert.ToInt32(str[1]);
                int walkAble = Convert.ToInt32(str[5]);
                navMap[x, y] = walkAble;
                PointInfo pointInfo = new PointInfo(new Vector2(x,y));
                pointInfo.walkAble = walkAble;
                pointInfo.point = new Vector2(x, y);
                pointInfo.worldPosition = new Vector3(Convert.ToInt32(str[2]), Convert.ToInt32(str[3]), Convert.ToInt32(str[4]));
                mapInfo.Add(new Vector2(x, y), pointInfo);
            }
        }


        //初始化地图
        private void InitMapInfo()
        {
            mapInfo.Clear();
            //需要自己根据地图原始数据进行初始化
            for (int i = 0; i < 6; i++)
            {
                for (int j = 0; j < 6; j++)
                {
                    PointInfo point = new PointInfo(new Vector2(i, j));
                    point.walkAble = navMap[i, j];
                    mapInfo.Add(new Vector2(i, j), point);
                }
            }
        }

        //寻找走动的路线
        private void DoWalk(Vector2 pointStart,Vector2 pointEnd)
        {
            //将起始点放入关闭的集合，作为原始点
            close.Push(mapInfo[pointStart]);
            InitAroundPoint(mapInfo[pointStart], mapInfo[pointEnd]);
            orderOpen();
            bool isFirst = true;
            // Stops once the end cell is closed or open runs out; isFirst forces one expansion, if
            // open is non-empty, even when the start equals the end.
            while ((close.Contains(mapInfo[pointEnd]) == false && open.Count != 0)||isFirst && open.Count != 0)
            {
                isFirst = false;
                PointInfo point = open.Pop();
                // A point opened more than once is expanded only once, so the search ends when nothing is left to open.
                if (close.Contains(point)) continue;
                close.Push(point);
                InitAroundPoint(point, mapInfo[pointEnd]);
                orderOpen();
            }

            delInvalidPoint();
        }

        //删除无效点，每个点的周围必须包含下一个点
        private void delInvalidPoint()
        {
            finalclose.Push(close.Pop());
            while (close.Count != 0)
            {
                PointInfo inPoint = finalclose.Peek();
                PointInfo outpoint = close.Pop();
                // Scans the 3×3 block around the current route head, so outpoint is kept only if
                // it touches the head and is not already in finalclose; other closed cells are
                // dropped.
                for (int x = (int)inPoint.point.x - 1; x < inPoint.point.x + 2; x++)
                {
                    for (int y = (int)inPoint.point.y - 1; y < inPoint.point.y + 2; y++)
                    {
                        // The && short-circuits, so mapInfo is indexed only when x and y equal
                        // outpoint's coordinates, whose cell is in mapInfo, even though the scan
                        // reaches -1.
                        if (outpoint.point.x == x && outpoint.point.y == y&&finalclose.Contains(mapInfo[new Vector2(x, y)])==false)
                        {
                            finalclose.Push(outpoint);
                        }
                    }
                }
            }
        }


        //对开启点进行排序
        private void orderOpen()
        {
            // Inserts each topen entry into open so that F rises from top to bottom, and uses
            // topen to hold open entries with smaller F while a point is placed below them.
            if (topen.Count == 0)
            {
                return;
            }
            else if (topen.Count == 1)
            {
                if (open.Count == 0)
                {
                    open.Push(topen.Pop());
                }
                else
                {
                    PointInfo point = topen.Pop();
                    if (point.F <= open.Peek().F)
                    {
                        open.Push(point);
                    }
                    else
                    {
                        // Example: open holds F 300 then 314 from the top, and point has F 310.
                        // The 300 moves to topen, 310 is pushed, and then 300 returns on top.
                        while (open.Count != 0 && point.F > open.Peek().F)
                        {
                            topen.Push(open.Pop());
                        }
                        open.Push(point);
                        while (topen.Count != 0)
                        {
                            open.Push(topen.Pop());
                        }
                    }
                }
            }
            else
            {
                PointInfo point;
                if (open.Count == 0) open.Push(topen.Pop());
                while (topen.Count != 0)
                {
                    point = topen.Pop();

                    // Here the lifted entries stay in topen and are re-inserted by later passes of
                    // the outer loop, which ends only when topen is empty.
                    if (point.F <= open.Peek().F)
                    {
                        open.Push(point);
                    }
                    else
                    {
                        while (open.Count != 0 && point.F > open.Peek().F)
                        {
                            topen.Push(open.Pop());
                        }
                        open.Push(point);
                    }
                }
            }
        }

        //获取周围可行走的点
        public void InitAroundPoint(PointInfo currentPoint, PointInfo endPoint)
        {

            int centerX = (int)currentPoint.point.x;
            int centerY = (int)currentPoint.point.y;
            // Clamps the 3×3 window to the grid; the end bounds are exclusive, so a centre at x =
            // 19 scans x = 18 and x = 19 only.
            int startX = centerX - 1 < 0 ? 0 : centerX - 1;
            int startY = centerY - 1 < 0 ? 0 : centerY - 1;
            int endX = centerX + 2 > hang ? hang : centerX + 2;
            int endY = centerY + 2 > lie ? lie : centerY + 2;
            for (int i = startX; i < endX; i++)
            {
                for (int j = startY; j < endY; j++)
                {
                    if (i == currentPoint.point.x && j == currentPoint.point.y)
                        continue;
                    if (navMap[i, j] == 1)
                        continue;
                    if (close.Contains(mapInfo[new Vector2(i, j)]))
                        continue;

                    Vector2 point = new Vector2(i, j);
                    // For a neighbour both offsets are 0 or 1, so the loop runs once: G becomes 14
                    // for a diagonal step and 10 for a straight one.
                    int gridX = System.Math.Abs(i - centerX);
                    int gridY = System.Math.Abs(j - centerY);
                    while (gridX != 0 || gridY != 0)
                    {
                        if (gridX > 0 && gridY > 0)
                        {
                            mapInfo[point].G = 14;
                            gridX--;
                            gridY--;
                        }
                        else if (gridX == 0 && gridY > 0)
                        {
                            mapInfo[point].G = 10;
                            gridY--;
                        }
                        else
                        {
                            mapInfo[point].G = 10;
                            gridX--;
                        }
                    }

                    int disX = (int)System.Math.Abs(i - endPoint.point.x);
                    int disY = (int)System.Math.Abs(j - endPoint.point.y);

                    // H is the Manhattan distance times 10. Example from (4,0) toward (4,30):
                    // neighbour (5,1) gets G 14, H 300, F 314, and (4,1) gets G 10, H 290, F 300.
                    mapInfo[point].H = (disX + disY) * 10;

                    mapInfo[point].F = mapInfo[point].G + mapInfo[point].H;

                    topen.Push(mapInfo[point]);

                }
            }
        }
    }
