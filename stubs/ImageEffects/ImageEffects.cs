// Stand-in for the Unity standard assets image effects: Bloom and MotionBlur camera effects (hold their settings; nothing is drawn).
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : MonoBehaviour
	{
		public float bloomIntensity = 0.5f;
	}

	public class MotionBlur : MonoBehaviour
	{
	}
}
