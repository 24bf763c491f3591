/*
 * Declares empty Start and Update callbacks and two empty public click handlers.
 */
using UnityEngine;

public class MenuTest : MonoBehaviour 
{
	void Start ()
	{
	}
	
	void Update () 
	{
	}
	
	public void ClickBtn1()
	{
	}
	
	public void ClickBtn2()
	{
	}
}
