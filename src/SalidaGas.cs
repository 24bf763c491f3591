/// <summary>
/// Four values, Izquierda, Derecha, Arriba and Abajo, numbered 0 to 3.
/// </summary>
public enum SalidaGas
{
	Izquierda,
	Derecha,
	Arriba,
	Abajo
}
