using UnityEngine;

/// <summary>
/// A breakable wall on a HurtBoxAlone collider. A mental special hit calls explota(): the wall
/// goes away once and for all, and its broken pieces (optional) fly apart in its place.
/// </summary>
public class BRK_ParedReceiveGolpes : MonoBehaviour
{
	public ExplosionContenedor piezas;
	private bool _rota = false;

	public void explota()
	{
		if (_rota)
		{
			return;
		}
		_rota = true;
		if (piezas != null)
		{
			// The pieces leave the wall first, so hiding the wall does not hide them.
			piezas.transform.parent = transform.parent;
			piezas.gameObject.SetActive(true);
			piezas.InitBreak();
		}
		gameObject.SetActive(false);
	}
}
