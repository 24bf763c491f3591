// Stand-in for the 2D Toolkit (tk2d) tile map runtime: Layer (tile ids) and ColorChannel/ColorChunk (a colour per tile corner).
using UnityEngine;

namespace tk2dRuntime.TileMap
{
	public class Layer
	{
		public int width;
		public int height;
		readonly int[] tiles;

		public Layer(int width, int height)
		{
			this.width = width;
			this.height = height;
			tiles = new int[width * height];
			for (int i = 0; i < tiles.Length; i++)
			{
				tiles[i] = -1;
			}
		}

		public int GetTile(int x, int y)
		{
			return x < 0 || y < 0 || x >= width || y >= height ? -1 : tiles[y * width + x];
		}
	}

	/// <summary>The colours of one partition: empty until a colour is set in it.</summary>
	public class ColorChunk
	{
		public Color32[] colors = new Color32[0];
		public bool Dirty;
	}

	/// <summary>
	/// A colour for each tile corner, (width+1) by (height+1), kept in chunks of divX by divY tiles.
	/// A chunk without colours reads as the clear colour.
	/// </summary>
	public class ColorChannel
	{
		public ColorChunk[] chunks;
		public Color clearColor = Color.white;
		readonly int divX, divY, numColumns, numRows;

		public ColorChannel(int width, int height, int divX, int divY)
		{
			this.divX = divX;
			this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new ColorChunk[numColumns * numRows];
			for (int i = 0; i < chunks.Length; i++)
			{
				chunks[i] = new ColorChunk();
			}
		}

		public void SetColor(int x, int y, Color color)
		{
			int cx = Mathf.Min(x / divX, numColumns - 1), cy = Mathf.Min(y / divY, numRows - 1);
			int index = cy * numColumns + cx, lx = x - cx * divX, ly = y - cy * divY;
			if (x < 0 || y < 0 || lx > divX || ly > divY || index >= chunks.Length)
			{
				return;
			}
			ColorChunk chunk = chunks[index];
			int stride = divX + 1;
			if (chunk.colors == null || chunk.colors.Length != stride * (divY + 1))
			{
				chunk.colors = new Color32[stride * (divY + 1)];
				for (int i = 0; i < chunk.colors.Length; i++)
				{
					chunk.colors[i] = clearColor;
				}
			}
			chunk.colors[ly * stride + lx] = color;
			chunk.Dirty = true;
		}

		public void Clear(Color color)
		{
			clearColor = color;
			foreach (ColorChunk chunk in chunks)
			{
				chunk.colors = new Color32[0];
				chunk.Dirty = true;
			}
		}
	}
}
