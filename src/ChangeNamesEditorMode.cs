using UnityEngine;

[ExecuteInEditMode]
public class ChangeNamesEditorMode : MonoBehaviour 
{
	public string nombre = string.Empty;
	
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{	
		// Also runs in edit mode. While nombre is non-empty, it renames every direct child to
		// nombre.
		if ( nombre != string.Empty )
		{
			foreach (Transform child in this.transform)
			{
				if(child.name != nombre)
					child.name = nombre;
			}
		}
	}
}
