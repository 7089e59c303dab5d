using UnityEngine;

/// <summary>
/// Tile flags
/// </summary>
[System.Flags]
public enum tk2dTileFlags {
	/// <summary>
	/// Flags sit in the top byte, bits 24 to 26, leaving the low 24 bits of a tile value free.
	/// </summary>
	None = 0,
	FlipX = 1 << 24,
	FlipY = 1 << 25,
	Rot90 = 1 << 26
};
