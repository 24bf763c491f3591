/*
 * Holds the quality level that QualityButtonController returns when this option is shown.
 */
using UnityEngine;

public class QualityObject : MonoBehaviour
{
	public int Qlevel;
}
