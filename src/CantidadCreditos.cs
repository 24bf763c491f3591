/// <summary>
/// Three names of credit amounts; casting to int gives 0, 1 or 2, not the amount named.
/// </summary>
public enum CantidadCreditos
{
	Diez,
	Cincuenta,
	Cien
}
