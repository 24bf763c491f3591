/*
 * Six comparison operators, from Equals (0) to EqualOrLessThan (5).
 */
namespace DialoguerEditor
{
	public enum VariableEditorGetEquation
	{
		Equals,
		NotEquals,
		GreaterThan,
		LessThan,
		EqualOrGreaterThan,
		EqualOrLessThan
	}
}
