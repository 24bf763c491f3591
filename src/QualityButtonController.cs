/*
 * Shows one quality option object at a time. Stepping moves CurrentQuality by one within the
 * list's bounds and returns the Qlevel of the option that is shown.
 */
using UnityEngine;
using System.Collections.Generic;

public class QualityButtonController : MonoBehaviour
{
	public List<GameObject> QualityList;
	public int CurrentQuality;

    void Start()
    {
		// Entry 2 is shown without setting CurrentQuality, so steps start from its inspector
		// value.
		SelectQSetting(2);
    }
	void Update ()
	{

	}

    public int SelectNextQSetting()
    {
		if (CurrentQuality + 1 < QualityList.Count) 
		{
			CurrentQuality += 1;
		}
        return SelectQSetting(CurrentQuality);
    }
    public int SelectPreviousQSetting()
    {
		if ((CurrentQuality - 1) >= 0) {
			CurrentQuality -= 1;
		}
        return SelectQSetting(CurrentQuality);
    }

    public int SelectQSetting(int index)
    {
        DeselecAllQSetting();
        QualityList[index].SetActive(true);
		return QualityList[index].GetComponent<QualityObject>().Qlevel;
    }

    public void DeselecAllQSetting()
    {
        foreach (GameObject res in QualityList)
        {
            res.SetActive(false);
        }
    }
}
