/*
 * Reads an encounter data file under the application's data folder and returns the IDs of the
 * lines marked with 1. Each line is split on semicolons. A line whose second field is exactly 1
 * contributes its first field parsed as an integer, and lines containing FIN_DATA are skipped.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;

public class SaveRestoreEncounter : MonoBehaviour 
{
	private string RutaAlmacenamiento = "/Scripts/Encounter/Data/Encounter.data";
	
	// Use this for initialization
	void Start () 
	{
		RutaAlmacenamiento = Application.dataPath + RutaAlmacenamiento;
	}

	// Update is called once per frame
	void Update () 
	{
	}
	
	public List<int> RegresaDatosEncuentro()
	{
        string str = string.Empty;

		List<int> encounterCollection = new List<int>();
	
		// The path is rebuilt from scratch here, so this method does not depend on Start having
		// run, and repeated calls never prefix it twice.
		RutaAlmacenamiento = Application.dataPath + "/Scripts/Encounter/Data/Encounter.data";
		
		StreamReader sr;
		if(File.Exists(RutaAlmacenamiento))
		{	
			sr = new StreamReader(RutaAlmacenamiento, Encoding.Default);
		}else{

            // A missing file yields an empty list rather than an error.
            return encounterCollection;
		}
		
		using (sr)
		{
			do
			{
				str = sr.ReadLine();
				if( str != null)
				{
					if(str.Contains("FIN_DATA"))
					{
						// In a do-while, continue jumps to the condition, and str is non-null
						// here, so reading carries on with the next line.
						continue;
					}
					
					string[] substrings = str.Split(';');
					
					if(substrings.Length > 1 && substrings[1] == "1")
					{
                        // int.Parse throws if the first field is not an integer.
                        encounterCollection.Add(int.Parse(substrings[0]));
					}
				}
			}while(str != null);
			
			sr.Close();
		}

		return encounterCollection;
	}
}
