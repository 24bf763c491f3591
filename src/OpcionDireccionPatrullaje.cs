/// <summary>
/// Six patrol direction rules, from SiempreIzquierda (default 0) to LadoMasCorto (5).
/// </summary>
public enum OpcionDireccionPatrullaje
{
	SiempreIzquierda,
	SiempreDerecha,
	MantenerDireccionActual,
	DireccionOpuestaAActual,
	LadoMasLargo,
	LadoMasCorto
}
