/*
 * Shows a UI bubble above a world Transform, converting its position to screen space each fixed
 * step while visible and while the camera's current room matches RoomId or RoomId is -1.
 * Visibility is carried by localScale alone: Vector3.one is shown, zero is hidden. showDialog
 * places the bubble and scales it up a frame later, optionally scheduling hideDialog, which also
 * hides early when the camera leaves the room. ConversationBubble.GetRealPosition makes the final
 * adjustment to each screen position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DialogController : MonoBehaviour {

	public float delayInicio;

	float offsetX;
	float offsetY;
	float timeOnScreen;

	Transform target;

	/// <summary>
	/// This field hides Component.transform; every use in this class gets the RectTransform.
	/// </summary>
	RectTransform transform;
	Text dialogText;
	public Text descriptionText;
	easeEquations easeEqVar;

	ConversationBubble conversationBubble;
	CameraSmoothFollow2D cam;
	int roomId;
	bool follow = false;

	public int RoomId {
		get{ return roomId; }
		set{ roomId = value; }
	}

	#region unity methods
	// Use this for initialization
	void Awake () {
		transform = GetComponent<RectTransform>();
		dialogText = transform.GetComponentInChildren<Text>();

		cam = Camera.main.GetComponent<CameraSmoothFollow2D>();

		if(descriptionText != null) {
			descriptionText.text = string.Empty;
		}

		easeEqVar = gameObject.AddComponent<easeEquations>();

		this.transform.localScale = Vector3.zero;

		offsetX = 0f;
		offsetY = 0f;

		conversationBubble = GetComponent<ConversationBubble>();
	}

	void FixedUpdate() {
		if(IsDialogVisible() && Target != null ) {
			if( (cam.RoomActual != null && roomId == cam.RoomActual.ID || roomId == -1)) {
				
				Vector3 tmpPos = Camera.main.WorldToScreenPoint(Target.position);
				tmpPos.z = transform.localPosition.z;

				// Offsets grow as field of view shrinks: factor = OffsetX·(2 − fov/7). Example:
				// OffsetX 10 → 10 at fov 7, 15 at fov 3.5. The bubble sits a full height above and
				// half a width right of the target.
				float factor = OffsetX+(1f-Camera.main.fieldOfView/7f)*OffsetX;
				float factorY = OffsetY+(1f-Camera.main.fieldOfView/7f)*OffsetY;

				tmpPos.y = tmpPos.y + transform.sizeDelta.y + factorY;
				tmpPos.x = tmpPos.x + transform.sizeDelta.x/2f + factor;

				transform.position = conversationBubble.GetRealPosition(tmpPos);
			}
		}
	}
	#endregion

	#region methods

	/// <summary>
	/// Shows the dialog.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="targetPos">Target position.</param>
	public void showDialog(string text, Transform targetPos, int roomid, float timeOnScreen = 0f) {
		RoomId = roomid;
		// A bubble already shown gets a zero-delay hide queued before being reused.
		if(IsDialogVisible()) {
			StartCoroutine(hideDialog(0f));
		}

		if(transform == null) {
			return;
		}

		Target = targetPos;
		DialogText = text;

		Vector3 tmpPos = Camera.main.WorldToScreenPoint(Target.position);
		tmpPos.z = transform.localPosition.z;

		float factor = OffsetX+(1f-Camera.main.fieldOfView/7f)*OffsetX;
		float factorY = OffsetY+(1f-Camera.main.fieldOfView/7f)*OffsetY;

		tmpPos.y = tmpPos.y + transform.sizeDelta.y + factorY;
		tmpPos.x = tmpPos.x + transform.sizeDelta.x/2f + factor;

		transform.position = conversationBubble.GetRealPosition(tmpPos);

		StartCoroutine("startShowingDialog");

		// Zero leaves the bubble up until hidden by other means.
		if(timeOnScreen != 0f) {
			StartCoroutine(hideDialog(timeOnScreen));
		}
	}

	public void setRewardText(bool isActive, string titleTxt = "", string descriptionTxt = "") {

		if(dialogText != null) {
			dialogText.text = titleTxt;
		}
		if(descriptionText != null) {
			descriptionText.text = descriptionTxt;
		}
		
		if(isActive) {
			this.transform.localScale = Vector3.one;
		}else{
			this.transform.localScale = Vector3.zero;
		}

		// The hide is scheduled even when isActive is false.
		Invoke("hideRewardText", 4.5f);
	}

	void hideRewardText() {
		this.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Uses the target's position as given, without screen conversion, and does not change scale.
	/// </summary>
	public void showDialogNow(string text, Transform targetPos) {

		if(transform == null) {
			transform = GetComponent<RectTransform>();
		}

		DialogText = text;

		transform.position = conversationBubble.GetRealPosition(targetPos.position);
	}

	public void setText(string text) {
		DialogText = text;
	}

	/// <summary>
	/// Starts the showing dialog.
	/// </summary>
	public IEnumerator startShowingDialog() {
		yield return null;


		StartCoroutine("showingDialog");
	}

	/// <summary>
	/// Showings the dialog.
	/// </summary>
	public IEnumerator showingDialog() {
		Vector3 scaleInit = transform.localScale;
		Vector3 scaleFin = Vector3.one;
		Vector3 scaleCurrent = scaleInit;
		
		var scaleOn = 0f;
		var scaleEnd = 1f;
		var scaleCurrentXYZ = 0f;			
		
		var tStart = 0f;
		var tFinal = 0.25f;

		transform.localScale = scaleFin;

		yield return null;

		if(gameObject.GetComponent<ApareceMasTexto>() != null) {
			gameObject.GetComponent<ApareceMasTexto>().MuestraTextos();
		}
	}

	public void HideDialog() {
		transform.localScale = Vector3.zero;
	}

	public void ShowDialogNow() {
		transform.localScale =  new Vector3(1f, 1f, 1f);
	}

	public void ShowDialogText(string text) {
		transform.GetComponentInChildren<Text>().text = text;
	}

	/// <summary>
	/// Polls each fixed step; hides once timeOnScreen passes or the camera is in another room,
	/// unless roomId is -1.
	/// </summary>
	public IEnumerator hideDialog(float timeOnScreen = 0f) {
		float seconds = 0f;

		while(true) {
			if(seconds >= timeOnScreen) {
				StartCoroutine("hiddingDialog");
				break;
			}

			if(cam.RoomActual != null && RoomId != cam.RoomActual.ID && roomId != -1) {
				StartCoroutine("hiddingDialog");

				break;
			}

			yield return new WaitForFixedUpdate();
			seconds += Time.fixedDeltaTime;
		}
	}

	public IEnumerator hiddingDialog() {
		yield return new WaitForFixedUpdate();

		this.transform.localScale = Vector3.zero;
	}

	public bool IsDialogVisible() {
		bool visibility = false;

		// Only an exact scale of one counts, so a partly scaled bubble reads as hidden.
		if(this.transform != null && this.transform.localScale == Vector3.one) {
			visibility = true;
		}

		return visibility;
	}


	public string DialogText {
		// Unlike the setter, the getter does not check dialogText for null.
		get { 
			return dialogText.text; 
		}
		set { 
			if(dialogText) {
				dialogText.text = value; 
			}
		}
	}
	
	public float DelayInicio {
		get { return delayInicio; }
		set { delayInicio = value; }
	}
	
	public Transform Target {
		get { return target; }
		set { target = value; }
	}
	
	public float TimeOnScreen {
		get { return timeOnScreen; }
		set { timeOnScreen = value; }
	}
	
	public float OffsetX {
		get { return offsetX; }
		set { offsetX = value; }
	}
	
	public float OffsetY {
		get { return offsetY; }
		set { offsetY = value; }
	}
	#endregion
}
