// Stand-in for the 2D Toolkit (tk2d) tile map: tile grid, per-layer tiles, the colour channel and tile/world position math; no mesh is built.
using UnityEngine;
using tk2dRuntime.TileMap;

/// <summary>The tile map's shared settings: where tile (0,0) sits and how big a tile is, in the map's local space.</summary>
public class tk2dTileMapData
{
	public Vector3 tileOrigin = Vector3.zero;
	public Vector3 tileSize = new Vector3(1f, 1f, 0f);
}

/// <summary>
/// The tiles are painted in the scene, which is not in the project: a map made here starts with empty layers.
/// </summary>
public class tk2dTileMap : MonoBehaviour
{
	public tk2dTileMapData data = new tk2dTileMapData();
	public int width = 128;
	public int height = 128;
	public int partitionSizeX = 32;
	public int partitionSizeY = 32;
	public int layerCount = 2;

	/// <summary>The object that holds the built layers; made by Build.</summary>
	public GameObject renderData;

	Layer[] layers;
	ColorChannel colorChannel;

	public Layer[] Layers
	{
		get
		{
			if (layers == null)
			{
				layers = new Layer[layerCount];
				for (int i = 0; i < layerCount; i++)
				{
					layers[i] = new Layer(width, height);
				}
			}
			return layers;
		}
	}

	public ColorChannel ColorChannel
	{
		get { return colorChannel ?? (colorChannel = new ColorChannel(width, height, partitionSizeX, partitionSizeY)); }
		set { colorChannel = value; }
	}

	public void Build()
	{
		if (renderData == null)
		{
			renderData = new GameObject(name + " render Data");
			renderData.transform.parent = transform;
		}
		foreach (ColorChunk chunk in ColorChannel.chunks)
		{
			chunk.Dirty = false;
		}
	}

	public void ForceBuild()
	{
		Build();
	}

	/// <summary>World position of the corner of tile (x, y).</summary>
	public Vector3 GetTilePosition(int x, int y)
	{
		Vector3 local = new Vector3(data.tileOrigin.x + x * data.tileSize.x, data.tileOrigin.y + y * data.tileSize.y, 0f);
		return transform.TransformPoint(local);
	}

	/// <summary>The tile under a world position; false when it lies outside the map.</summary>
	public bool GetTileAtPosition(Vector3 position, out int x, out int y)
	{
		Vector3 local = transform.InverseTransformPoint(position);
		x = Mathf.FloorToInt((local.x - data.tileOrigin.x) / data.tileSize.x);
		y = Mathf.FloorToInt((local.y - data.tileOrigin.y) / data.tileSize.y);
		return x >= 0 && x < width && y >= 0 && y < height;
	}

	/// <summary>The tile id at (x, y) on a layer; -1 for an empty tile or one outside the map.</summary>
	public int GetTile(int x, int y, int layer)
	{
		if (layer < 0 || layer >= Layers.Length)
		{
			return -1;
		}
		return Layers[layer].GetTile(x, y);
	}
}
