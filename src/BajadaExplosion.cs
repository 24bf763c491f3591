/*
 * Drives one fragment of a broken object. SetCorrutins is called when the container breaks apart.
 * It starts coroutines that write easing speeds into the shared velocidad vector, and FixedUpdate
 * copies that vector onto the rigidbody every physics step. Floor and wall collisions stop and
 * restart those coroutines with smaller times and speeds, which gives shrinking bounces and a
 * sliding stop. In parallel, Desaparece fades the child sprite and then destroys the fragment, or,
 * for a resettable parent ExplosionContenedor, restores the pose recorded in Start, reports to the
 * container and deactivates.
 */
using UnityEngine;
using System.Collections;

public class BajadaExplosion : MonoBehaviour {
	/// <summary>
	/// Velocity that the coroutines compute and FixedUpdate applies; FunctionMoveY writes only y
	/// and FunctionMoveX only x.
	/// </summary>
	Vector3 velocidad = new Vector3(0,0,0);
	float tiempoEndEaseY = 1.5f;
	/// <summary>
	/// Inspector values kept as the reset baseline; the fields without Original are working copies
	/// that collisions shrink and rearangePiece restores.
	/// </summary>
	public float tiempoEndEaseYOriginal = 1.5f;
	/// <summary>
	/// Each floor bounce multiplies the Y ease time, and on a falling hit also the Y speed, by
	/// this: 0.6 turns 1.5 s and 40 into 0.9 s and 24.
	/// </summary>
	public float factorMultiplicadorY = 0.6f;
	public float velInitYOriginal = 40;
	float velInitYAfectada = 40;
	float tiempoEndEaseX = 1.5f;
	public float tiempoEndEaseXOriginal = 1.5f;
	/// <summary>
	/// Scales the X ease time and speed on each slow floor contact, and the reflected X speed on
	/// each wall hit.
	/// </summary>
	public float factorMultiplicadorX = 0.6f;
	public float velInitXOriginal = 50;
	float velInitXAfectada = 50;
	public float delayToAlpha = 1;
	public float timeToAlpha = 1.5f;
	public bool puedeRotar = true;
	public float factorRotation = 3;

	ExplosionContenedor parentContainer;
	/// <summary>
	/// False while the fragment moves, true once rearangePiece has put it back.
	/// </summary>
	public bool AccionTerminada
	{
		get{return _accionTerminada;}
		set{_accionTerminada = value;}
	}
	void Start()
	{
		// Expects the fragment directly under its container; a parent without ExplosionContenedor
		// leaves this null, which Desaparece treats as not resettable.
		parentContainer = transform.parent.GetComponent<ExplosionContenedor>();
		velInitYAfectada = velInitYOriginal;
		tiempoEndEaseY = tiempoEndEaseYOriginal;
		velInitXAfectada = velInitXOriginal;
		tiempoEndEaseX = tiempoEndEaseXOriginal;
		// Keeps the last child that carries a SpriteRenderer; at least one is required, because
		// the colour and rotation snapshots below read it.
		foreach(Transform child in transform)
		{
			if(child.GetComponent<SpriteRenderer>())
			{
				spriteHijo = child;
			}
		}
		contenedor = transform.parent.transform;
		miRB = GetComponent<Rigidbody>();
		// Half the collider height, so IsGrounded's downward ray reaches 0.1 below the bottom.
		distToGround = GetComponent<Collider>().bounds.extents.y;
		colorOriginal = spriteHijo.GetComponent<SpriteRenderer>().color;
		// Pose snapshot restored by rearangePiece when the container is resettable.
		posicionOriginal = transform.localPosition;
		rotacionOriginal = transform.localRotation;
		escalaOriginal = transform.localScale;
		rotacionSpriteOriginal = spriteHijo.localRotation;
	}

	Quaternion rotacionOriginal;
	Quaternion rotacionSpriteOriginal;
	Vector3 posicionOriginal;
	Vector3 escalaOriginal;
	Vector4 colorOriginal;

	bool _accionTerminada;

	Rigidbody miRB;
	bool IsGrounded() {
		return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
	}
	void FixedUpdate()
	{
		// Overwrites the rigidbody velocity each physics step, so gravity and collision responses
		// don't build up; motion comes only from velocidad.
		miRB.velocity = velocidad;
		if(puedeRotar)
		{
			// Spin per step is -vx/factorRotation degrees, so vx 30 with factor 3 gives -10
			// degrees.
			spriteHijo.Rotate(0,0,-(velocidad.x/factorRotation));
		}

	}

	/// <summary>
	/// Linear ease from b at t = 0 to b + c at t = d: with b 1, c -1, d 1.5 and t 0.75 it gives
	/// 0.5.
	/// </summary>
	public float linearTween(float t, float b, float c, float d)
	{
		return c * t / d + b;
	}
	/// <summary>
	/// Signs (+1 or -1) of the current Y and X directions, taken from the fragment's side of the
	/// container origin and flipped by bounces and walls.
	/// </summary>
	int multiGlobalY = 0;
	int multiGlobalX = 0;
	/// <summary>
	/// Clearing one ends the matching coroutine loop at its next check; each coroutine sets its
	/// flag again when it starts.
	/// </summary>
	bool aMoverY = true;
	bool aMoverX = true;

	Transform spriteHijo;
	Transform contenedor;

	public bool muestraEfecto;
	public GameObject efecto;
	float distToGround;
	/// <summary>
	/// The container activates the fragment before calling this, since coroutines can't start on an
	/// inactive object.
	/// </summary>
	public void SetCorrutins()
	{
		// Fragments pass through objects tagged "brks" and "RandallCC" and through their sibling
		// fragments.
		ingnoreCollisions("brks");
		ingnoreCollisions("RandallCC");

		foreach(Transform child in contenedor)
		{
			if(child != transform && child.GetComponent<BajadaExplosion>())
			{
				Physics.IgnoreCollision(child.GetComponent<Collider>(), GetComponent<Collider>());
			}
		}
		_accionTerminada = false;
		// Sign of the local y: a fragment above the container origin first rises (+1), one below
		// falls at once (-1).
		multiGlobalY = (int)(Mathf.Abs(transform.localPosition.y)/transform.localPosition.y);

		// The coroutines unbox these by exact type, so the arrays must hold int, float, float,
		// plus a bool for X; an int or double in a float slot fails the cast.
		object[] parms = new object[]{multiGlobalY, tiempoEndEaseY, velInitYOriginal};
		StartCoroutine("FunctionMoveY", parms);

		multiGlobalX = (int)(Mathf.Abs(transform.localPosition.x)/(transform.localPosition.x));

		object[] parms2 = new object[]{multiGlobalX, tiempoEndEaseX, velInitXOriginal, false};
		StartCoroutine("FunctionMoveX", parms2);

		StartCoroutine("Desaparece");
	}
	/// <summary>
	/// With multi +1 the ease runs 1→0, so the fragment slows while rising and then chains a fall.
	/// With -1 it runs 0→1 and speeds up downward: 40 over 1.5 s gives -20 at 0.75 s.
	/// </summary>
	public IEnumerator FunctionMoveY(object[] parms)
	{
		float timeStart = 0;
		float timeEnd = (float)parms[1];
		int multi = (int)parms[0];

		float valStart = 1;
		float valChange = 0;
		float velInit = (float)parms[2];
		if(multi < 0)
		{
			valStart = 0;
			valChange = 1;
		}else{
			velocidad.y = 0;
		}
		float ease = 0;
		aMoverY = true;
		// Time advances one fixed step per physics step, so the ease spans timeEnd of simulated
		// time.
		while(timeStart < timeEnd && aMoverY)
		{
			ease = linearTween(timeStart, valStart, valChange-valStart, timeEnd);
			velocidad.y = ease*velInit*multi;
			timeStart+= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		// A rise that ran its full time, not cut short through aMoverY, turns into a fall that
		// uses the original time and speed rather than the shrunken ones.
		if(multi == 1 && aMoverY)
		{
			multiGlobalY = -1;
			object[] parms2 = new object[]{multiGlobalY, tiempoEndEaseYOriginal, velInitYOriginal};
			StartCoroutine("FunctionMoveY", parms2);
		}
	}
	/// <summary>
	/// With multi +1 the ease goes 1→0.25, so 50 decays to 12.5; with -1 it ramps 0→1 in the
	/// negative direction; a true fourth element holds it at 0.25. After the loop velocidad.x keeps
	/// its last value, so the fragment keeps sliding.
	/// </summary>
	public IEnumerator FunctionMoveX(object[] parms)
	{
		float timeStart = 0;
		float timeEnd = (float)parms[1];
		int multi = (int)parms[0];
		float valStart = 1;
		float valChange = 0.25f;
		float velInit = (float)parms[2];
		if(multi < 0)
		{
			valStart = 0;
			valChange = 1;
		}
		if((bool)parms[3])
		{
			valStart = 0.25f;
			valChange = 0;
		}
		float ease = 0;
		aMoverX = true;
		while(timeStart < timeEnd && aMoverX)
		{
			ease = linearTween(timeStart, valStart, valChange-valStart, timeEnd);
			velocidad.x = ease*velInit*multi;
			timeStart+= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

	}
	public void OnCollisionEnter(Collision col)
	{
		// Contacts with other pieces change nothing.
		if(col.transform.tag == "Piezas")
		{
			return;
		}
		if(col.transform.name == "Piso")
		{
			// A slow vertical contact ends bouncing: Y stops and X restarts at a constant quarter
			// with shrunken values. For example, 1.5 s and 50 become 0.9 s and 30, a slide at 7.5;
			// each later contact shrinks them again.
			if(Mathf.Abs(velocidad.y) < 2)
			{
				StopCoroutine("FunctionMoveY");
				velocidad.y = 0;
				StopCoroutine("FunctionMoveX");
				tiempoEndEaseX *= factorMultiplicadorX;
				velInitXAfectada *= factorMultiplicadorX;
				object[] parms2 = new object[]{multiGlobalX, tiempoEndEaseX, velInitXAfectada, true};
				StartCoroutine("FunctionMoveX", parms2);

				if(efecto != null)
				{
					GameObject efec = Instantiate(efecto, transform.position, transform.rotation) as GameObject;
				}
				return;
			}
			// Falling onto the floor: bounce up with both rise time and speed scaled, so 40
			// becomes 24; the chained fall afterwards uses the original values.
			if(velocidad.y < 0)
			{
				aMoverY = false;
				multiGlobalY = 1;
				StopCoroutine("FunctionMoveY");

				tiempoEndEaseY *= factorMultiplicadorY;
				velInitYAfectada *= factorMultiplicadorY;
				object[] parms = new object[]{multiGlobalY, tiempoEndEaseY, velInitYAfectada};
				StartCoroutine("FunctionMoveY", parms);
			}else if(velocidad.y > 0)
			{
				// Moving up while touching the floor switches straight to a fall, shrinking only
				// its time.
				aMoverY = false;
				multiGlobalY = -1;

				StopCoroutine("FunctionMoveY");

				tiempoEndEaseY *= factorMultiplicadorY;

				object[] parms = new object[]{multiGlobalY, tiempoEndEaseY, velInitYOriginal};
				StartCoroutine("FunctionMoveY", parms);

				if(efecto != null)
				{
					GameObject efec = Instantiate(efecto, transform.position, transform.rotation) as GameObject;
				}
			}
		}
		// A wall hit reverses X; the X coroutine is stopped and not restarted, so the reflected
		// speed holds until the next contact.
		if(col.transform.name == "Pared")
		{
			multiGlobalX *= -1;
			StopCoroutine("FunctionMoveX");
			// For example, 20 becomes -12 with factor 0.6.
			velocidad.x = (-(velocidad.x)*factorMultiplicadorX);
			if(efecto != null)
			{
				GameObject efec = Instantiate(efecto, transform.position, transform.rotation) as GameObject;
			}
		}
	}
	/// <summary>
	/// After delayToAlpha seconds of scaled time, fades the sprite alpha from 1 to 0 over
	/// timeToAlpha, counted in fixed steps.
	/// </summary>
	public IEnumerator Desaparece()
	{
		yield return new WaitForSeconds(delayToAlpha);
		float timeStart = 0;
		float timeEnd = timeToAlpha;
		float valStart = 1;
		float valEnd = 0;
		float ease = 0;
		Vector4 elColor = spriteHijo.GetComponent<SpriteRenderer>().color;
		while(timeStart < timeEnd)
		{
			ease = linearTween(timeStart, valStart, valEnd-valStart, timeEnd);
			elColor.w = ease;
			spriteHijo.GetComponent<SpriteRenderer>().color = elColor;
			timeStart+= Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		// A resettable container gets the fragment back for reuse; otherwise the fragment is
		// removed.
		if(parentContainer != null && parentContainer.ResetableObject)
		{
			rearangePiece();
		}else
		{
			Destroy(this.gameObject);
		}

	}

	void rearangePiece()
	{
		// Stops the movement and fade coroutines first, so none of them writes over the restored
		// values.
		StopAllCoroutines();
		spriteHijo.GetComponent<SpriteRenderer>().color = colorOriginal;
		transform.localPosition = posicionOriginal;
		transform.localRotation = rotacionOriginal;
		transform.localScale = escalaOriginal;
		spriteHijo.localRotation = rotacionSpriteOriginal;
		velocidad = Vector3.zero;
		miRB.velocity = Vector3.zero;
		velInitYAfectada = velInitYOriginal;
		tiempoEndEaseY = tiempoEndEaseYOriginal;
		velInitXAfectada = velInitXOriginal;
		tiempoEndEaseX = tiempoEndEaseXOriginal;
		// The container counts these reports and hides itself once its count reaches zero.
		parentContainer.ResetablePiecesCountdown();
		_accionTerminada = true;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Skips objects with no collider or a disabled one; the ignore argument lets the same call
	/// turn collisions back on.
	/// </summary>
	void ingnoreCollisions(string tagIgnore, bool ignore = true)
	{
		GameObject[] brikePhysics = GameObject.FindGameObjectsWithTag(tagIgnore);
		foreach(GameObject pieceBrik in brikePhysics)
		{
			if(pieceBrik.GetComponent<Collider>() != null)
			{
				Collider col = pieceBrik.GetComponent<Collider>();
				if(col.enabled)
				{
					Physics.IgnoreCollision(col, GetComponent<Collider>(), ignore);
				}
			}
		}
	}
}
