using System.Collections.Generic;

/// <summary>
/// The screens open one over another; IScreen.Process gets the whole stack.
/// </summary>
public class MenuStack : Stack<IScreen>
{
}
