/*
 * Three variable value types, Boolean, Float and String, numbered 0 to 2.
 */
namespace DialoguerEditor
{
	public enum VariableEditorTypes
	{
		Boolean,
		Float,
		String
	}
}
