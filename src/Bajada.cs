/*
 * Moves a bouncing piece by copying a shared velocidad vector into its Rigidbody every physics
 * step, while coroutines ease the vertical and horizontal parts of that vector over time. Start
 * finds the sprite child, turns off collisions with sibling pieces, then calls SetCorrutins, which
 * chooses each axis's first direction from the sign of the local position and starts the fade-out.
 * OnCollisionEnter stops the movement coroutines and restarts them with shrinking durations and
 * speeds on the floor, and reverses X at walls. Desaparece fades the sprite and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class Bajada : MonoBehaviour {

	
	private Rigidbody miRB;
	/// <summary>
	/// The coroutines and collisions write this vector and FixedUpdate copies it to the Rigidbody,
	/// so whatever velocity physics gives the body is replaced every step.
	/// </summary>
	private Vector3 velocidad = new Vector3(0,0,0);

	bool aMoverY;
	
	//variables etraidas
	float tiempoEndEaseY = 1.5f;
	public float tiempoEndEaseYOriginal = 1.5f;
	int multiGlobalY; // coge el signo negativo o positivo del valor Y de la posicion original del objeto
	/// <summary>
	/// With 0.6, one fast floor bounce turns a 1.5 s phase at speed 40 into 0.9 s at 24, and each
	/// further bounce shrinks it again.
	/// </summary>
	public float factorMultiplicadorY = 0.6f;
	public float velInitYOriginal = 40;
	float velInitYAfectada = 40;
	
	bool aMoverX;
	//variables etraidas
	float tiempoEndEaseX = 1.5f;
	public float tiempoEndEaseXOriginal = 1.5f;
	int multiGlobalX; // coge el signo negativo o positivo del valor X de la posicion original del objeto
	public float factorMultiplicadorX = 0.6f;
	public float velInitXOriginal = 50;
	float velInitXAfectada = 50;
	
	//cosas del sprite
	Transform spriteHijo;
	Transform contenedor;
	float distToGround;
	
	//para la salida del comentario
	public float delayToAlpha = 1f;
	public float timeToAlpha = 1.5f;
	
	// Use this for initialization
	void Start () {
		// Working copies start from the inspector values, and only these copies are shrunk by
		// collisions.
		velInitYAfectada = velInitYOriginal;
		tiempoEndEaseY = tiempoEndEaseYOriginal; 
		
		velInitXAfectada = velInitXOriginal;
		tiempoEndEaseX = tiempoEndEaseXOriginal;   
		
		// If several children have a SpriteRenderer, the last one wins, and FixedUpdate and
		// Desaparece need one to exist.
		foreach (Transform child in transform) {
			if(child.GetComponent<SpriteRenderer>()){
				spriteHijo = child;
			}
			
		}
		
		contenedor = transform.parent.transform;
		// Every sibling under the same parent needs a Collider, and pieces that share the parent
		// pass through each other.
		foreach (Transform child in contenedor) {
			if(child != transform){
				Physics.IgnoreCollision(child.GetComponent<Collider>(), GetComponent<Collider>());
			}
		}
		
		miRB = GetComponent<Rigidbody>();
		distToGround = GetComponent<Collider>().bounds.extents.y;
		
		SetCorrutins();
	} // fin start
	
	bool IsGrounded(){
		return Physics.Raycast(transform.position, -Vector3.up, distToGround + 0.1f);
	}
	
	void FixedUpdate(){
		miRB.velocity = velocidad;
		spriteHijo.Rotate(0,0,-(velocidad.x/3));
	}
	
	
	/////////////////// Functions con corrutines
	
	public float linearTween (float t, float b , float c, float d) {
		return c*t/d + b;
	}
	
	public void SetCorrutins(){
		// Abs(y)/y gives 1 for a positive local y, which starts a rising phase, and -1 for a
		// negative one, which starts a fall.
		multiGlobalY = (int)(Mathf.Abs(transform.localPosition.y) / transform.localPosition.y);

		// Arguments travel boxed, so the element types must match the coroutine casts (int, float,
		// float, plus bool for X). They are started by name so StopCoroutine with the same name
		// can end them.
		object[] parms = new object[3]{multiGlobalY, tiempoEndEaseY,velInitYOriginal};
		StartCoroutine("FunctionMoveY", parms);
		
		multiGlobalX = (int)(Mathf.Abs(transform.localPosition.x) / transform.localPosition.x);
		object[] parms2 = new object[4]{multiGlobalX, tiempoEndEaseX, velInitXOriginal,false};
		StartCoroutine("FunctionMoveX", parms2);
		
		StartCoroutine("Desaparece");
		
	}
	public IEnumerator FunctionMoveY(object[] parms){
		float timeStart = 0;
		float timeEnd = ((float)parms[1]);
		
		int multi = ((int)parms[0]);
		float valStart = 1f;
		float valChange = 0f;  
		float velInit = ((float)parms[2]);
		
		
		// A negative multi ramps speed from 0 up to velInit, so the piece falls faster and faster;
		// otherwise speed runs from velInit down to 0 as it rises. With timeEnd 1.5 and velInit
		// 40, at t 0.75 the speed is -20 or 20.
		if(multi < 0){
			valStart = 0f;
			valChange = 1f;  
		} else {
			velocidad.y = 0;	
		}
		
		float ease = 0f;
		
		aMoverY = true;
		while((timeStart < timeEnd) && aMoverY){
			ease = linearTween(timeStart, valStart, (valChange-valStart), (timeEnd));
			velocidad.y = ease*velInit*multi;
			timeStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		// A rising phase that runs to its end chains a fall with the original, undamped duration
		// and speed.
		if(multi == 1 && aMoverY){
			multiGlobalY = -1;
			object[] parms1 = new object[3]{multiGlobalY, tiempoEndEaseYOriginal,velInitYOriginal};
			StartCoroutine("FunctionMoveY", parms1);
		}
		
		
	}
	
	public IEnumerator FunctionMoveX(object[] parms){
		float timeStart = 0;
		float timeEnd = ((float)parms[1]);
		
		int multi = ((int)parms[0]);
		float valStart = 1f;
		float valChange = 0.25f;   
		float velInit = ((float)parms[2]);
		
		// By default speed goes from full to a quarter, a negative multi ramps 0 to 1, and the
		// bool flag overrides both with a quarter down to 0.
		if(multi < 0){
			valStart = 0f;
			valChange = 1f;  
		}
		if( ((bool)parms[3]) == true){
			valStart = 0.25f;
			valChange = 0f;  
		}
		
		float ease = 0f;
		
		aMoverX = true;
		while((timeStart < timeEnd) && aMoverX){
			ease = linearTween(timeStart,valStart,(valChange-valStart),(timeEnd));
			velocidad.x= ease*velInit*multi;
			timeStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
	}
		
		
	public void OnCollisionEnter(Collision col){
		
		if(col.transform.tag == "Piezas"){
			return;
			}
		
		if(col.transform.name == "Piso"){
			
			// Slow vertical speed on the floor counts as landing: Y stops and X restarts as a
			// slide. With 0.6 and 50 that means 7.5 falling to 0 over 0.9 s.
			if( Mathf.Abs(velocidad.y) < 2){
				StopCoroutine("FunctionMoveY");
				velocidad.y = 0;
				StopCoroutine("FunctionMoveX");
				tiempoEndEaseX *= factorMultiplicadorX;
				velInitXAfectada *= factorMultiplicadorX;
				
				object[] parms2 = new object[4]{multiGlobalX, tiempoEndEaseX, velInitXAfectada, true};
			
				StartCoroutine("FunctionMoveX", (parms2));
				
			} else if(velocidad.y < 0){
				
					// Falling fast: bounce back up, with both duration and speed damped.
					aMoverY = false;
					multiGlobalY = 1;
					StopCoroutine("FunctionMoveY");
					tiempoEndEaseY *= factorMultiplicadorY;
					velInitYAfectada *= factorMultiplicadorY;
					
					object[] parms = new object[3]{multiGlobalY, tiempoEndEaseY,velInitYAfectada};
					StartCoroutine("FunctionMoveY", parms);
				
				} else if(velocidad.y > 0){
				
					// Rising when it touches the floor: restart a fall with a damped duration but
					// the original speed.
					aMoverY = false;
					multiGlobalY = -1;
					StopCoroutine("FunctionMoveY");
			
					tiempoEndEaseY *= factorMultiplicadorY;
					
					object[] parms = new object[3]{multiGlobalY, tiempoEndEaseY,velInitYOriginal};
					StartCoroutine("FunctionMoveY", parms);
				}
			
			
			}// fin if piso
		
		if(col.transform.name == "Pared"){
			
			// A wall mirrors and damps the current X speed, so 30 becomes -18. No X coroutine
			// restarts, so that speed holds until another collision.
			multiGlobalX *= -1;
			StopCoroutine("FunctionMoveX");
			velocidad.x = -(velocidad.x*factorMultiplicadorX);
			
	
			}
		
	}// fin colisionador
	
	public IEnumerator Desaparece(){
		
		// After this wait, alpha drops from 1 to 0 over a fixed 1.5 s, and then Destroy also ends
		// the running coroutines.
		yield return new WaitForSeconds(delayToAlpha);
		
		
		float timeStart = 0;
		float timeEnd = 1.5f;
		
		float valStart = 1f;
		float valEnd = 0f;  
		float ease = 0f;
		
		Vector4 elColor = (Vector4)spriteHijo.GetComponent<SpriteRenderer>().color;
		
		while(timeStart < timeEnd){
			
			ease = linearTween(timeStart, valStart, (valEnd-valStart), (timeEnd));
			elColor.w = ease;
			spriteHijo.GetComponent<SpriteRenderer>().color = ((Color)elColor);
			
			timeStart += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}
		
		Destroy(gameObject);
		
		
	}

}
