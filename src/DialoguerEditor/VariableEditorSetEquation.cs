/*
 * Six assignment operations: set, add, subtract, multiply, divide, or toggle.
 */
namespace DialoguerEditor
{
	public enum VariableEditorSetEquation
	{
		Equals,
		Add,
		Subtract,
		Multiply,
		Divide,
		Toggle
	}
}
