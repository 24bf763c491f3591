/// <summary>
/// Dialogue identifiers; My_Second_Dialogue is set to 2, so 1 has no name and Temp continues at 3.
/// </summary>
public enum DialoguerDialogues
{
	My_First_Dialogue,
	My_Second_Dialogue = 2,
	Temp,
	TestDialogue,
	prueba,
	nomas,
	chica1_sc1,
	quest_00,
	quest_01,
	quest_02,
	quest_03,
	quest_04,
	quest_05,
	quest_06,
	quest_07,
	quest_08,
	quest_09,
	quest_10,
	quest_11
}
