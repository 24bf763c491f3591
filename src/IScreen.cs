/*
 * Screen contract with a single method, Process, which receives a MenuStack.
 */
using UnityEngine;

public interface IScreen {
	void Process(MenuStack stack);
}
