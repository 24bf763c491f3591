/*
 * Serializable frame data for one move (timing, cancel window, vulnerability and movement ranges)
 * plus a hitbox table. The hitbox table holds four positions and four scales, all identical.
 */
using UnityEngine;
using System;
using System.Linq.Expressions;

[System.Serializable]
public class AnimasFrames
	{
	public string NAME;
	public int STARTUP;
	public int ACTIVE;
    public int RECOVERY;
	public int CANCEL_INIT;
	public int CANCEL_END;
	public string FRAME;
	public int CATEGORIA;
    public bool WHIFF_CANCEL;
    public int HITSTOP;
    /// <summary>
    /// Only the high and medium vulnerability flags default to true; VUL_LOW starts false unless
    /// set in data.
    /// </summary>
    public bool VUL_HIGH = true;
    public bool  VUL_MEDIUM = true;
    public bool  VUL_LOW;

    public objDesplzamiento[] frameRangeMoves;
    public HitBox HIT_BOX;
}

[System.Serializable]
public class objDesplzamiento
{
    public int xMove_FStart;
    public float xMove_VEL;
}

public class HitBox //Characterspecific
{
    public Vector2[] hitPosition = { new Vector2(2.881767f, 1.90f), new Vector2(2.881767f, 1.90f), new Vector2(2.881767f, 1.90f), new Vector2(2.881767f, 1.90f) };
    public Vector2[] hitScale = { new Vector2(1.0f, 1.0f), new Vector2(1.0f, 1.0f), new Vector2(1.0f, 1.0f), new Vector2(1.0f, 1.0f) };
}
