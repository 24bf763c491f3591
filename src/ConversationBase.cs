/*
 * Base component holding an isDirty flag hidden from the Inspector.
 */
using UnityEngine;

public	class	ConversationBase : MonoBehaviour {

	[HideInInspector]
	public	bool	isDirty		= false;
}
