/*
 * Displays one digit as a sprite from numberList. It uses entry 0 when the digit is out of range
 * and keeps the old sprite when the list is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class RandallHitCounterNumber : MonoBehaviour
{
	public Image numberImage;
	public List<Sprite> numberList = new List<Sprite>();

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	public void ShowNumber(int number)
	{
		if (numberList.Count > 0)
		{
			if (numberList.Count > number)
			{
				numberImage.sprite = numberList[number];
			}
			else
			{
				numberImage.sprite = numberList[0];
			}
		}

		gameObject.SetActive(true);
	}
}
