/*
 * Wait units: Seconds, Frames or Continue, numbered 0 to 2.
 */
namespace DialoguerEditor
{
	public enum DialogueEditorWaitTypes
	{
		Seconds,
		Frames,
		Continue
	}
}
