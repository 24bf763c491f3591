/*
 * Two variable scopes: Global, which is the default 0, and Local.
 */
namespace DialoguerEditor
{
	public enum VariableEditorScopes
	{
		Global,
		Local
	}
}
