/*
 * Brush-painting contract: begin and end hooks, a paint-object setup check, and OnPaint taking
 * point, size, strength and color.
 */
using Ferr;
using UnityEngine;

namespace Ferr
{
	public interface IBlendPaintable
	{
		bool OverridePainting { get; }

		void OnPaint(Vector3 aBrushPoint, float aBrushSize, float aBrushStrength, Color aColor);

		bool OnSetPaintObject();

		void OnBeginPaint();

		void OnEndPaint();
	}
}
