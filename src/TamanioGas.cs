/// <summary>
/// Three sizes: Chico (the default 0), Mediano, and Grande.
/// </summary>
public enum TamanioGas
{
	Chico,
	Mediano,
	Grande
}
