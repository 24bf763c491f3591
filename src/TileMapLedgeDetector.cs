/*
 * Finds ledge points on one layer of a tk2d tile map. Every filled tile is compared with its eight
 * neighbours and the tiles two away in each straight direction, and fixed patterns yield LedgeData
 * tagged Internal or External. A ledge holds its start, a unit direction toward a diagonal tile,
 * and a ledge location. OnDrawGizmos recomputes and draws the grid, filled tiles and ledges in the
 * editor. DetectLedges is the entry point for subclasses: it calls OnClearList, then OnLedgeFound
 * for each ledge, then PonParedes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TileMapLedgeDetector : MonoBehaviour
{
    public enum LedgeType
    {
        Internal,
        External
    }
	public tk2dTileMap tileMap;
	public int tileMapLayer = 0;
    /// <summary>
    /// When true, only ledges whose type matches ledgeTypeFilter are added; when false, both types
    /// are added.
    /// </summary>
    public bool limitLedgeType = false;
    public LedgeType ledgeTypeFilter = LedgeType.Internal;
    public bool drawGrid = false;

    #region debug info
    public bool drawGizmos = true;

    public Color xGridColor = Color.gray;
    public Color yGridColor = Color.gray;

    public bool drawPoints = true;
    public Color pointColor = Color.blue;
    public float pointGizmoSize = 1.2f;

    public bool drawLedges = true;
    public Color ledgeColor = Color.yellow;
    public Color ledgeColorExternal = Color.cyan;
    public float ledgeGizmoSize = 1.0f;
    public float ledgeDirectionSize = 1.0f;
    #endregion

    /// <summary>
    /// Every gizmo pass rebuilds the point and ledge lists, so the cost grows with map width times
    /// height.
    /// </summary>
    public void OnDrawGizmos()
    {
        if(drawGizmos == false || tileMap == null)
        {
            return;
        }

        if(drawGrid)
        {
            DrawGrid();
        }


        if(drawPoints)
        {
            var list = new List<Vector3>();
            GetAllPoints(ref list);
            Gizmos.color = pointColor;
            foreach (var location in list)
            {
                Gizmos.DrawSphere(location, pointGizmoSize);
            }
        }

        if(drawLedges)
        {
            var dataList = new List<LedgeData>();
            GetLedges(ref dataList);
            foreach(var data in dataList)
            {
                if(data.LedgeType == LedgeType.Internal)
                {
                    Gizmos.color = ledgeColor;
                }
                else
                {
                    Gizmos.color = ledgeColorExternal;
                }
                Gizmos.DrawSphere(data.LedgeLocation, ledgeGizmoSize);
                Gizmos.DrawLine(data.LedgeLocation, data.LedgeLocation + data.LedgeDirection * ledgeDirectionSize);
            }
        }
    }

    private void DrawGrid()
    {
        var bottomLeft = tileMap.GetTilePosition(0, 0);
        // Indices width and height lie one past the last tile, which gives the far corner of the
        // grid.
        var topRight = tileMap.GetTilePosition(tileMap.width, tileMap.height);
        float width = Mathf.Abs(topRight.x - bottomLeft.x);
        float height = Mathf.Abs(topRight.y - bottomLeft.y);
        Gizmos.color = xGridColor;
        // The step equals one tile, so a vertical line is drawn per column starting at bottomLeft,
        // with none at the far edge.
        for(float i = 0.0f; i < width; i += (width / tileMap.width))
        {
            Vector3 start;
            start.x = bottomLeft.x + i;
            start.y = bottomLeft.y;
            start.z = 0.0f;
            Vector3 end;
            end.x = start.x;
            end.y = topRight.y;
            end.z = 0.0f;
            Gizmos.DrawLine(start, end);
        }

        Gizmos.color = yGridColor;
        for (float j = 0.0f; j < height; j += (height / tileMap.height))
        {
            Vector3 start;
            start.x = bottomLeft.x;
            start.y = bottomLeft.y + j;
            start.z = 0.0f;
            Vector3 end;
            end.x = topRight.x;
            end.y = start.y;
            end.z = 0.0f;
            Gizmos.DrawLine(start, end);
        }
    }


    /// <summary>
    /// The hooks run in a fixed order: clear, one call per ledge in scan order, then PonParedes
    /// once at the end.
    /// </summary>
    public virtual void DetectLedges()
    {
        if(tileMap == null)
        {
            return;
        }
        OnClearList();
        var dataList = new List<LedgeData>();
        GetLedges(ref dataList);
        foreach (var data in dataList)
        {
            OnLedgeFound(data);
        }
        PonParedes();
    }

    /// <summary>
    /// These hooks are empty here and exist for subclasses to override.
    /// </summary>
    protected virtual void PonParedes() { }

    protected virtual void OnLedgeFound(LedgeData data) { }

    protected virtual void OnClearList() { }


    /// <summary>
    /// Walks columns outer and rows inner, and adds the world position of each filled tile.
    /// </summary>
    private void GetAllPoints(ref List<Vector3> pointList)
    {
        for (int i = 0; i < tileMap.width; i++)
        {
            for (int j = 0; j < tileMap.height; j++)
            {
                if (IsTileLocationValid(i,j))
                {
                    Vector3 location = tileMap.GetTilePosition(i,j);
                    pointList.Add(location);
                }
            }
        }
    }

    /// <summary>
    /// One tile can match several patterns, so it may add several ledges, each subject to the type
    /// filter.
    /// </summary>
    protected virtual void GetLedges(ref List<LedgeData> ledgeList)
    {
        for (int i = 0; i < tileMap.width; i++)
        {
            for (int j = 0; j < tileMap.height; j++)
            {
				if(IsTileLocationValid(i, j)) {
                    // j + 1 is up and i - 1 is left. Off-map cells count as filled, so the map
                    // border acts as solid.
                    var up = IsTileLocationValid(i, j + 1);
                    var down = IsTileLocationValid(i, j - 1);
                    var left = IsTileLocationValid(i - 1, j);
                    var right = IsTileLocationValid(i + 1, j);
                    var upLeft = IsTileLocationValid(i - 1, j + 1);
                    var upRight = IsTileLocationValid(i + 1, j + 1);
                    var downLeft = IsTileLocationValid(i - 1, j - 1);
					var downRight = IsTileLocationValid(i + 1, j - 1);
					var doubleUp = IsTileLocationValid(i, j + 2);
					var doubleDown = IsTileLocationValid(i, j - 2);
					var doubleLeft = IsTileLocationValid(i - 2, j);
					var doubleRight = IsTileLocationValid(i + 2, j);

                    //internos

					//X P X
					//X X O
					//X O X
                    if (down && doubleDown && left && doubleLeft && !downLeft)
                    {
                        // Internal corner: two tiles filled below and two to the left, with the
                        // down-left diagonal empty. The ledge points from this tile toward that
                        // diagonal.
                        var location = tileMap.GetTilePosition(i, j);
                        var endLocation = tileMap.GetTilePosition(i - 1, j - 1);
                        if (!limitLedgeType || ledgeTypeFilter == LedgeType.Internal)
                        {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.Internal);
                        }

                    }

					//X O X
					//X X O
					//X P X
                    if (up && doubleUp && left && doubleLeft && !upLeft)
                    {
                        // Mirror case upward: two tiles filled above and two to the left, with the
                        // up-left diagonal empty.
                        var location = tileMap.GetTilePosition(i, j);
                        var endLocation = tileMap.GetTilePosition(i - 1, j + 1);
                        if (!limitLedgeType || ledgeTypeFilter == LedgeType.Internal)
                        {
                            AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.Internal); 
                        }

                    }

					//X X P
					//X O X
					//O X X
                    if (down && doubleDown && right && doubleRight && !downRight)
                    {
                        // Two tiles filled below and two to the right, with the down-right
                        // diagonal empty.
                        var location = tileMap.GetTilePosition(i, j);
						var endLocation = tileMap.GetTilePosition(i + 1, j - 1); 
                        if (!limitLedgeType || ledgeTypeFilter == LedgeType.Internal)
                        {
                            AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.Internal); 
                        }
                    }

					//X X O
					//X O X
					//P X X
                    if (up && doubleUp && right  && doubleRight && !upRight)
                    {
                        // Two tiles filled above and two to the right, with the up-right diagonal
                        // empty.
                        var location = tileMap.GetTilePosition(i, j);
                        var endLocation = tileMap.GetTilePosition(i + 1, j + 1);
                        if (!limitLedgeType || ledgeTypeFilter == LedgeType.Internal)
                        {
                            AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.Internal); 
                        }

                    }

					//externos
					if (up && down && left && right && upLeft && upRight && !downLeft && !downRight &&
					    doubleUp && !doubleDown && doubleLeft && doubleRight ) {
						// This tile is enclosed except for the two lower diagonals and the cell
						// two below. The ledge starts at the tile below and points toward the
						// up-left tile. Both ends drop 0.25 world units, so the direction is
						// unchanged.
						var location = tileMap.GetTilePosition(i, j - 1);
						location.y -= 0.25f;
						var endLocation = tileMap.GetTilePosition(i - 1, j);
						endLocation.y -= 0.25f;
						if(!limitLedgeType || ledgeTypeFilter == LedgeType.External) {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.External);
						}
					}

					if (up && !down && !left && !right && upLeft && upRight && !downLeft && !downRight &&
						doubleUp && !doubleDown && !doubleLeft && !doubleRight) {
						// Only the cells above this tile are filled, so this tile is the bottom of
						// a column. It yields three external ledges from the same tile: toward
						// down-left, toward up-right lowered 0.25, and toward down-right.
						var location = tileMap.GetTilePosition(i, j);
						var endLocation = tileMap.GetTilePosition(i - 1, j - 1);
						if(!limitLedgeType || ledgeTypeFilter == LedgeType.External) {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.External);
						}

						location = tileMap.GetTilePosition(i, j);
						location.y -= 0.25f;
						endLocation = tileMap.GetTilePosition(i + 1, j + 1);
						endLocation.y -= 0.25f;
						if(!limitLedgeType || ledgeTypeFilter == LedgeType.External) {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.External);
						}

						location = tileMap.GetTilePosition(i, j);
						endLocation = tileMap.GetTilePosition(i + 1, j - 1);
						if(!limitLedgeType || ledgeTypeFilter == LedgeType.External) {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.External);
						}
					}

					// x x x
					// o o x	   
					// o o
					if (!up && !left && !upLeft && !downLeft) {
						// Outer top-left corner: the cells above, left, up-left and down-left are
						// empty, and the ledge points up-left.
						var location = tileMap.GetTilePosition(i, j);
						var endLocation = tileMap.GetTilePosition(i - 1, j + 1);
						if(!limitLedgeType || ledgeTypeFilter == LedgeType.External) {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.External);
						}
					}

					// o x x
					// o o x	   
					//   o o
					if (!down && !left && !downLeft && !upLeft) {
						var location = tileMap.GetTilePosition(i, j);
						// Outer bottom-left corner: the cells below, left and both left diagonals
						// are empty, and the ledge points down-left.
						var endLocation = tileMap.GetTilePosition(i - 1, j - 1);
						if(!limitLedgeType || ledgeTypeFilter == LedgeType.External) {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.External);
						}
					}

					// o o x
					// o o x	   
					// o o
					if (!up && !right && !upRight && !downRight) {
						var location = tileMap.GetTilePosition(i, j);
						// Outer top-right corner: the cells above, right and both right diagonals
						// are empty, and the ledge points up-right.
						var endLocation = tileMap.GetTilePosition(i + 1, j + 1);
						if(!limitLedgeType || ledgeTypeFilter == LedgeType.External) {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.External);
						}
					}
						 
					// o o x
					// o o x	   
					//   o o
					if (!down && !right && !downRight && !upRight) {
						var location = tileMap.GetTilePosition(i, j);
						// Outer bottom-right corner: the cells below, right and both right
						// diagonals are empty, and the ledge points down-right.
						var endLocation = tileMap.GetTilePosition(i + 1, j - 1);
						if(!limitLedgeType || ledgeTypeFilter == LedgeType.External) {
							AddLedgeDataTo(ref ledgeList, location, endLocation, LedgeType.External);
						}
					}

				}
			}
		}
	}

    /// <summary>
    /// TileLocation keeps the start. LedgeLocation begins there and may shift by all of the
    /// start-to-end vector or one part of it, chosen by the quadrant of the direction. Branches
    /// test &gt;= and &lt;= in order, so a zero component goes to the first branch that accepts it.
    /// </summary>
    protected void AddLedgeDataTo(ref List<LedgeData> ledgeList, Vector3 startLocation, Vector3 endLocation, LedgeType type)
    {
        var vector = endLocation - startLocation;
        var direction = Vector3.Normalize(vector);
        LedgeData data;
        data = new LedgeData();
        data.TileLocation = startLocation;
        data.LedgeDirection = direction;
        data.LedgeType = type;
        data.LedgeLocation = startLocation;
        if(type == LedgeType.External) {
			// External example: start (0,0) and end (-1,1) give a direction of about (-0.71,
			// 0.71), so the second branch moves y by 1 to (0,1). A down-left direction matches no
			// branch and stays at the start.
			if(direction.x >= 0 && direction.y >= 0) {
				//para arriba
				data.LedgeLocation += vector;
			} else if(direction.x <= 0 && direction.y >= 0) {
				//hacia arriba izquierda
				data.LedgeLocation.y += vector.y;
			} else if(direction.x >= 0 && direction.y <= 0) {
				//abajo izquierda
				data.LedgeLocation.x += vector.x;
			}


		} else if(type == LedgeType.Internal) {
			// Internal example: start (0,0) and end (1,-1) match the first branch, giving (1,0). A
			// down-left direction matches nothing and stays at the start.
			if(direction.x >= 0 && direction.y <= 0) {
				//hacia abajo derecha
				data.LedgeLocation.x += vector.x;
			} else if(direction.x >= 0 && direction.y >= 0) {
				//hacia derecha
				data.LedgeLocation += vector;
			} else if(direction.x <= 0 && direction.y >= 0) {
				//arribaizquierda
				data.LedgeLocation.y += vector.y;
			}

		}
		ledgeList.Add(data);
	}

    /// <summary>
    /// Indices outside the map return true, so they count as filled. Inside the map, GetTile
    /// returning -1 marks an empty cell.
    /// </summary>
    private bool IsTileLocationValid(int i, int j)
    {
        if (i < 0 || i >= tileMap.width)
            return true;
        if (j < 0 || j >= tileMap.height)
            return true;
        int t = tileMap.GetTile(i, j, tileMapLayer);
        return t != -1;
    }

    /// <summary>
    /// LedgeLocation is the adjusted point, LedgeDirection the unit vector toward the end tile, and
    /// TileLocation the unadjusted start.
    /// </summary>
    protected struct LedgeData
    {
        public Vector3 LedgeLocation;
        public Vector3 LedgeDirection;
        public Vector3 TileLocation;
        public LedgeType LedgeType;
    }
}
