/*
 * Finds a place for a new tile of a given size in a gridster layout. It first paints the existing
 * items into a matrix of rows by columns, where true marks an occupied cell and false a free one.
 * It then scans that matrix row by row, left to right, and picks the first free top-left cell
 * where the whole tile fits. With no items, or with no spot that fits, it falls back to fixed
 * positions.
 */
using System.Collections.Generic;
using System.Linq;
using Selratia.Ui.Gridster.Models;

namespace Selratia.Ui.Gridster.ViewModels
{
    public class GridsterWidgetService
    {
        /// <summary>
        /// sizeX is the tile's width in columns and sizeY its height in rows. A null or empty list
        /// returns (0,0) without building a matrix, which also keeps Max from running on an empty
        /// sequence, where it would throw.
        /// </summary>
        public static void GetBestPositionOfNewElement(IList<GridsterItem> gridsterItems, int gridsterColumnCount, int sizeX, int sizeY, out int positionX, out int positionY)
        {
            positionX = 0;
            positionY = 0;
            if (gridsterItems == null || gridsterItems.Count == 0)
            {
                return;
            }

            var gridMatrix = CreateMatrixOfGridster(gridsterItems, gridsterColumnCount);

            GetBestPositionFromMatrix(gridMatrix, sizeX, sizeY, out positionX, out positionY);
        }

        private static bool?[,] CreateMatrixOfGridster(IList<GridsterItem> gridsterItems, int gridsterColumnCount)
        {
            // The matrix is as tall as the lowest item edge reaches: for example, an item at y 3
            // with 2 rows gives 5 rows, indexed 0 to 4.
            var maxY = gridsterItems.Max(g => g.y + g.rows);

            bool?[,] matrix = new bool?[maxY, gridsterColumnCount];

            for (int y = 0; y <= maxY; y++)
            {
                for (int x = 0; x <= gridsterColumnCount; x++)
                {
                    if (y >= matrix.GetLength(0) || x >= matrix.GetLength(1))
                        continue;
                    if (matrix[y, x] != null)
                        continue;
                    // An item is found only through its top-left cell. Once found, all of its rows
                    // by cols cells are marked as occupied, clipped to the matrix, so the item's
                    // other cells are later skipped because they are already set.
                    var currentItem = gridsterItems.FirstOrDefault(g => g.x == x && g.y == y);
                    if (currentItem == null)
                    {
                        if (matrix.GetLength(0) >= y && matrix.GetLength(1) >= x)
                            matrix[y, x] = false;
                        continue;
                    }
                    matrix[y, x] = true;
                    for (int i = 0; i < currentItem.rows; i++)
                    {
                        for (int j = 0; j < currentItem.cols; j++)
                        {
                            if (matrix.GetLength(0) <= y + i || matrix.GetLength(1) <= x + j)
                                continue;
                            matrix[y + i, x + j] = true;
                        }
                    }
                }
            }

            return matrix;
        }

        /// <summary>
        /// Example: with 4 columns, one 2×2 item at (0,0) and a new 2×2 tile, the cells (0,2),
        /// (0,3), (1,2) and (1,3) are all false, so the result is x 2, y 0. A tile must fit
        /// entirely inside the matrix. If no spot fits, x stays 0 and y becomes the matrix height,
        /// which is the row below every item.
        /// </summary>
        private static void GetBestPositionFromMatrix(bool?[,] gridMatrix, int sizeX, int sizeY, out int positionX, out int positionY)
        {
            positionX = 0;
            positionY = 0;

            for (int y = 0; y < gridMatrix.GetLength(0); y++)
            {
                for (int x = 0; x < gridMatrix.GetLength(1); x++)
                {
                    if (gridMatrix[y, x] != false)
                        continue;
                    bool isSpotFree = true;

                    for (int i = 0; i < sizeY; i++)
                    {
                        for (int j = 0; j < sizeX; j++)
                        {
                            if (gridMatrix.GetLength(0) > y + i && gridMatrix.GetLength(1) > x + j)
                            {
                                if (!gridMatrix[y + i, x + j].GetValueOrDefault())
                                    continue;

                                isSpotFree = false;
                            }
                            else
                                isSpotFree = false;
                            break;
                        }
                        if (!isSpotFree)
                            break;
                    }

                    if (isSpotFree)
                    {
                        positionX = x;
                        positionY = y;
                        return;
                    }
                }
            }

            positionY = gridMatrix.GetLength(0);
        }
    }
}
