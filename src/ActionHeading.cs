/// <summary>
/// Six heading options: current or opposite direction, left, right, toward Randall, or away from
/// Randall.
/// </summary>
public enum ActionHeading
{
	DireccionActual,
	DireccionOpuesta,
	Izquierda,
	Derecha,
	HaciaRandall,
	OpuestoARandall
}
