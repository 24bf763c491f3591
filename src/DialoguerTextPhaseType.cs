/// <summary>
/// Two text phase kinds: Text, the default 0, and BranchedText at 1.
/// </summary>
public enum DialoguerTextPhaseType
{
	Text,
	BranchedText
}
