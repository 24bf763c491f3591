/// <summary>
/// Stays disabled whenever it is not selected, since Disabled follows the inverse of Selected.
/// </summary>
public class RandallHUDTextButton : UIText
{
	override protected void OnSelectedChange()
	{
		Disabled = !Selected;
	}
}
