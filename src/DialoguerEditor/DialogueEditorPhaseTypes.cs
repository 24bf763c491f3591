/*
 * Eight dialogue editor phase kinds, from TextPhase (0) to EmptyPhase (7).
 */
namespace DialoguerEditor
{
	public enum DialogueEditorPhaseTypes
	{
		TextPhase,
		BranchedTextPhase,
		WaitPhase,
		SetVariablePhase,
		ConditionalPhase,
		SendMessagePhase,
		EndPhase,
		EmptyPhase
	}
}
