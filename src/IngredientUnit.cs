/*
 * Four ingredient units: Spoon (the default 0), Cup, Bowl, and Piece.
 */
using UnityEngine;

public enum IngredientUnit {
	Spoon,
	Cup,
	Bowl,
	Piece,
}
