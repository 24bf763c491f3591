/*
 * Binding rejection reasons: None, duplicate binding on the action, or duplicate on the action
 * set.
 */
namespace InControl
{
	public enum BindingSourceRejectionType
	{
		None,
		DuplicateBindingOnAction,
		DuplicateBindingOnActionSet
	}
}
