// Stand-in for the Unity engine: Rect (plain 2D rectangle).
using System;
using System.Globalization;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		float m_XMin;
		float m_YMin;
		float m_Width;
		float m_Height;

		public Rect(float x, float y, float width, float height) { m_XMin = x; m_YMin = y; m_Width = width; m_Height = height; }

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		/// <summary>
		/// Here these give the smaller and larger of the two edges, so a negative width or height
		/// makes xMin or yMin less than x or y. In Unity, xMin is always x and xMax is always x +
		/// width, and both can be set.
		/// </summary>
		public float xMin { get { return Mathf.Min(m_XMin, m_XMin + m_Width); } }
		public float xMax { get { return Mathf.Max(m_XMin, m_XMin + m_Width); } }
		public float yMin { get { return Mathf.Min(m_YMin, m_YMin + m_Height); } }
		public float yMax { get { return Mathf.Max(m_YMin, m_YMin + m_Height); } }

		public bool Overlaps(Rect other)
		{
			return other.m_XMin + other.m_Width > m_XMin && other.m_XMin < m_XMin + m_Width
				&& other.m_YMin + other.m_Height > m_YMin && other.m_YMin < m_YMin + m_Height;
		}

		// With allowInverse, a negative width or height counts as the same box drawn the other way.
		public bool Overlaps(Rect other, bool allowInverse)
		{
			if (allowInverse) return Normalized(this).Overlaps(Normalized(other));
			return Overlaps(other);
		}

		static Rect Normalized(Rect r) { return new Rect(r.xMin, r.yMin, r.xMax - r.xMin, r.yMax - r.yMin); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
		}
	}
}
