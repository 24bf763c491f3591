/*
 * Shows one resolution option object at a time. Stepping moves Currentresolution by one within the
 * list's bounds and returns the width and height held by the shown option's ResolutionObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResolutionButtonController : MonoBehaviour
{
	public List<GameObject> ResList;
	public int Currentresolution;

    void Start()
    {
		// Entry 0 is shown without setting Currentresolution, so steps start from its inspector
		// value.
		SelectResolution(0);

    }
	void Update ()
	{

	}
   

    public ResolutionStruct SelectNextResolution()
	{
		if (Currentresolution + 1 < ResList.Count) 
		{
			Currentresolution += 1;
		}
		return SelectResolution(Currentresolution);
    }
    public ResolutionStruct SelectPreviousResolution()
	{
		if ((Currentresolution - 1) >= 0) {
			Currentresolution -= 1;
		}
		return SelectResolution(Currentresolution);
    }

    public ResolutionStruct SelectResolution(int index)
    {
        DeselecAllResolution();
        ResList[index].SetActive(true);
        // Logs the chosen index and width to the console.
        print("index selected " + index);
        print("width selected" + ResList[index].GetComponent<ResolutionObject>().res.width);
        return ResList[index].GetComponent<ResolutionObject>().res;
    }

    public void DeselecAllResolution()
    {
        foreach(GameObject res in ResList)
        {
            res.SetActive(false);
        }   
    }
}
