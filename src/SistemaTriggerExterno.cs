/*
 * Creates external sensor triggers as children of this object, keeps them in TriggerCollection and
 * activates the ones flagged to be enabled on start.
 */
using System.Collections.Generic;
using UnityEngine;

public class SistemaTriggerExterno : MonoBehaviour
{
	private List<BotSensorExterno> _triggerCollection;

	public List<BotSensorExterno> TriggerCollection
	{
		get
		{
			return this._triggerCollection;
		}
		set
		{
			this._triggerCollection = value;
		}
	}

	/// <summary>
	/// Each trigger is a 1 by 1 by 0.5 trigger box scaled by scal, with a gravity-free
	/// non-kinematic Rigidbody and a BotSensorExterno. TriggerCollection must already hold a list,
	/// since none is created here.
	/// </summary>
	public void CrearNuevoTrigger(Vector3 pos, Vector3 scal, string nombre)
	{
		GameObject gameObject = new GameObject();
		gameObject.name = nombre;
		gameObject.transform.localScale = scal;
		gameObject.transform.position = pos;
		gameObject.AddComponent<BoxCollider>();
		gameObject.GetComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.5f);
		gameObject.GetComponent<BoxCollider>().isTrigger = true;
		gameObject.AddComponent<Rigidbody>();
		gameObject.GetComponent<Rigidbody>().useGravity = false;
		gameObject.GetComponent<Rigidbody>().isKinematic = false;
		gameObject.AddComponent<BotSensorExterno>();
		// Setting the parent keeps pos as the object's world position.
		gameObject.transform.parent = base.transform;
		this._triggerCollection.Add(gameObject.GetComponent<BotSensorExterno>());
	}

	private void Start()
	{
		// A null collection is skipped, and only triggers flagged EnabledOnStart are activated.
		if (this._triggerCollection != null)
		{
			for (int i = 0; i < this._triggerCollection.Count; i++)
			{
				if (this._triggerCollection[i].EnabledOnStart)
				{
					this._triggerCollection[i].gameObject.SetActive(true);
				}
			}
		}
	}
}
