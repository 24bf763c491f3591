/*
 * Static hub for scene startup, reached through Instance, which Start sets. Loaders add to
 * CurrentOperations and TotalOperations, and CurrentLoadProgress reports that fraction scaled to
 * half. SearchObjectsNow caches the SortingLayersEnum on the object named Arte and sets
 * HasFinishedStartup five fixed steps later. RestartObject clears all of this static state for a
 * new load.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class MainSceneController : MonoBehaviour {
	
	static public SortingLayersEnum sortingLayersEnum;
	static public MainSceneController Instance;
    public static int TotalOperations;
    static int CurrentOperations;

	
	// Use this for initialization
	void Start () 
	{
		Instance = this;
	}
	
	// Update is called once per frame
	void Update () {}

    static public bool HasFinishedStartup = false;
    static public void IncreaseCurrentOperations()
    {
        CurrentOperations++;
    }
    static public float CurrentLoadProgress()
    {
        float progress;
        // Returns 0 until TotalOperations is set, which avoids division by zero. With 3 of 6
        // operations done the result is 0.5 * 0.5 = 0.25, so matching counts report at most 0.5.
        if (TotalOperations != 0)
        {
            progress = CurrentOperations / (float)TotalOperations;
			return(progress * 0.5f); //MULTIPLICA EL PROGESO * 50%
        }
        return 0f;
    }
	static public void RestartObject()
	{
		sortingLayersEnum = null;
		HasFinishedStartup = false;
        TotalOperations = 0;
        CurrentOperations = 0;
	}
	
	static public void SearchObjects()
	{
		// Depends on Start having already assigned Instance.
		Instance.SearchObjectsNow();
	}
	
	public void SearchObjectsNow()
	{
		// When Arte has no SortingLayersEnum, nothing is cached and HasFinishedStartup stays
		// false.
		if(GameObject.Find("Arte").GetComponent<SortingLayersEnum>())
		{
			sortingLayersEnum = GameObject.Find("Arte").GetComponent<SortingLayersEnum>();
             StartCoroutine(WaitForInitialization());
         }
	}

    IEnumerator WaitForInitialization()
    {
        yield return new WaitForSeconds(5.0f * Time.fixedDeltaTime);
        HasFinishedStartup = true;
    }
}
