/// <summary>
/// Two quest kinds: MainQuest, which is the default 0, and SecondaryQuest.
/// </summary>
public enum RandallQuestType
{
	MainQuest,
	SecondaryQuest
}
