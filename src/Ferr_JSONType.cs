/// <summary>
/// Five JSON value kinds, string, number, object, array and bool, with no kind for null.
/// </summary>
public enum Ferr_JSONType
{
	String,
	Number,
	Object,
	Array,
	Bool
}
