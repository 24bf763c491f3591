/*
 * Keeps four side trigger containers and a list of controlled objects in step, in both the editor
 * and play mode because of ExecuteInEditMode. Awake wraps the first four children as left, right,
 * up and down TriggerContainers. While editing, Update sizes and places those containers around a
 * width by height box. In play, Start switches off each side whose flag is false and hides every
 * controlled object, and TriggerObjects.processTrigger later shows or hides them through
 * activateObjects.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ObjectStateController : MonoBehaviour {
	public GameObject[] objects;
	public bool activeLeft;
	public bool activeRight;
	public bool activeUp;
	public bool activeDown;

	private TriggerContainer leftTrigger;
	private TriggerContainer rightTrigger;
	private TriggerContainer upTrigger;
	private TriggerContainer downTrigger;

	[Range (1f, 500f)]
	public float width = 1f;
	[Range (1f, 500f)]
	public float height = 1f;
	
	/// <summary>
	/// Gap between each edge of the width by height box and the centre of the container on that
	/// side.
	/// </summary>
	private float magicalNumber = 1f;

	void Awake() {
		// Child order is fixed: children 0 to 3 are left, right, up and down, and each needs its
		// entrance trigger at child 0 and its exit trigger at child 1. Fewer children throw here.
		leftTrigger = new TriggerContainer(this.transform.GetChild(0).gameObject, this.transform.GetChild(0).GetChild(0).gameObject, this.transform.GetChild(0).GetChild(1).gameObject);
		rightTrigger = new TriggerContainer(this.transform.GetChild(1).gameObject, this.transform.GetChild(1).GetChild(0).gameObject, this.transform.GetChild(1).GetChild(1).gameObject);
		upTrigger = new TriggerContainer(this.transform.GetChild(2).gameObject, this.transform.GetChild(2).GetChild(0).gameObject, this.transform.GetChild(2).GetChild(1).gameObject);
		downTrigger = new TriggerContainer(this.transform.GetChild(3).gameObject, this.transform.GetChild(3).GetChild(0).gameObject, this.transform.GetChild(3).GetChild(1).gameObject);
	}
	
	// Use this for initialization
	void Start () {
		if (Application.isPlaying) {
			if (!activeLeft) {
				leftTrigger.setActive(false);
			}
			if (!activeRight) {
				rightTrigger.setActive(false);
			}
			if (!activeUp) {
				upTrigger.setActive(false);
			}
			if (!activeDown) {
				downTrigger.setActive(false);
			}
		}

		// Rayo coroutines are stopped in edit mode too, but objects are only deactivated during
		// play, so they stay visible while editing.
		foreach (GameObject g in objects) {
			if (g.GetComponent<Rayo>() != null) {
				g.GetComponent<Rayo>().StopAllCoroutines();
			}

			if (Application.isPlaying)  {
				g.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Side containers take height as their y scale and up and down containers take width as
		// their x scale; the null checks skip any container that is not built.
		if (!Application.isPlaying) {
			if (leftTrigger != null) {
				Vector3 scale = leftTrigger.container.transform.localScale;
				scale.y = height;
				leftTrigger.container.transform.localScale = scale;
				Vector3 position = leftTrigger.container.transform.localPosition;
				// Example: width 4 gives left x = -1 - 2 = -3 and right x = 3, and height 2 gives
				// up y = 2 and down y = -2.
				position.x = -magicalNumber - (width / 2);
				leftTrigger.container.transform.localPosition = position;
			}

			if (rightTrigger != null) {
				Vector3 scale = rightTrigger.container.transform.localScale;
				scale.y = height;
				rightTrigger.container.transform.localScale = scale;
				Vector3 position = rightTrigger.container.transform.localPosition;
				position.x = magicalNumber + (width / 2);
				rightTrigger.container.transform.localPosition = position;
			}

			if (upTrigger != null) {
				Vector3 scale = upTrigger.container.transform.localScale;
				scale.x = width;
				upTrigger.container.transform.localScale = scale;
				Vector3 position = upTrigger.container.transform.localPosition;
				position.y = magicalNumber + (height / 2);
				upTrigger.container.transform.localPosition = position;
			}

			if (downTrigger != null) {
				Vector3 scale = downTrigger.container.transform.localScale;
				scale.x = width;
				downTrigger.container.transform.localScale = scale;
				Vector3 position = downTrigger.container.transform.localPosition;
				position.y = -magicalNumber - (height / 2);
				downTrigger.container.transform.localPosition = position;
			}
		}	
	}

	public void activateObjects(bool activate) {
		for (int i = 0; i < objects.Length; i++) {
			// activeInHierarchy is also false when a parent is inactive, so SetActive(false) is
			// skipped for such objects and SetActive(true) is still called.
			if (activate != objects[i].activeInHierarchy) {
				objects[i].SetActive(activate);
			}
		}
	}
}
