/*
 * After waitTime seconds of scaled game time, starts loading levelName additively in the
 * background, once.
 */
using UnityEngine;

public class LoadLevelAsync : MonoBehaviour
{
    [SerializeField]
    private float waitTime = 1.0f;

    [SerializeField]
    public string levelName = "Randall_DataScene";

    private float currentTime;
    private bool isLoadingLevel;

    // Use this for initialization
    void Start()
    {
        currentTime = 0.0f;
        isLoadingLevel = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isLoadingLevel == false)
        {
            currentTime += Time.deltaTime;
            // The comparison is strictly greater: with waitTime 1 the load starts on the first
            // frame where the running total passes 1 second.
            if (currentTime > waitTime)
            {
                Application.LoadLevelAdditiveAsync(levelName);
                isLoadingLevel = true;
            }
        }
    }

}
