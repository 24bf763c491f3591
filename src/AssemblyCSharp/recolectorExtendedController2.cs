/*
 * An empty class in the AssemblyCSharp namespace, with no members.
 */
using UnityEngine;

namespace AssemblyCSharp
{
	public class recolectorExtendedController2
	{
	}
}
