/*
 * Rebuilds a gas trap in the editor from prefabs under the Resources folder "GasEditor". While the
 * editor is not playing and canRun passes, Update calls updateProperties on every frame, so the
 * trap is rebuilt continuously as long as actualizar stays checked. A rebuild replaces the gas
 * instance, resizes and moves the damage object, then replaces the pipe graphic and gives its
 * Animator children to the GasController on the new gas. The order matters: the new gas must exist
 * before the pipe step writes into its GasController. In play mode the component disables itself
 * and changes nothing.
 */
using UnityEngine;
using System.Collections.Generic;
[ExecuteInEditMode()]
public class GasEditor : MonoBehaviour {

	/// <summary>
	/// Holds the gas instance under this object and is replaced on each rebuild; it must carry a
	/// GasController because setTapas reads it.
	/// </summary>
	public GameObject gas;
	/// <summary>
	/// The damage object is only rescaled and moved, never destroyed or replaced.
	/// </summary>
	public GameObject danio;
	/// <summary>
	/// Holds the pipe instance, which is destroyed and re-created on each rebuild; its children
	/// must be named "SalidaGas (n)".
	/// </summary>
	public GameObject grafico;

	public SalidaGas LadoSalida;
	public TamanioGas tamanio;
	/// <summary>
	/// Reuses the size enum to choose the gas prefab's height variant and the damage area's height
	/// and offset.
	/// </summary>
	public TamanioGas altura;
	public bool activateColiders;

	/// <summary>
	/// Gate for rebuilding; while true, every editor frame destroys and re-instantiates gas and
	/// pipe.
	/// </summary>
	public bool actualizar = false;

	void Start() {
		// Disabling here stops Update from ever rebuilding at runtime.
		if(Application.isPlaying) enabled = false;
	}

	void Update() {
		if(!Application.isPlaying) {
			if(canRun()) {
				updateProperties(tamanio, LadoSalida, altura, activateColiders);
			}
		}
	
	}
	/// <summary>
	/// Unity's overloaded null check also treats destroyed objects as null, so a deleted reference
	/// stops rebuilding.
	/// </summary>
	public bool canRun() {
		if(gas != null && danio != null && grafico != null && actualizar) {
			return true;
		}
		return false;
	}
	public void updateProperties(TamanioGas tamanio, SalidaGas lado, TamanioGas altura, bool withColiders) {



		// Both helpers destroy and replace gas; the side picks the prefab family and the
		// orientation.
		switch(lado) {
		case SalidaGas.Arriba:
		case SalidaGas.Abajo:
			salidaHorizontal(lado, tamanio, altura);
			break;
		case SalidaGas.Izquierda:
		case SalidaGas.Derecha:
			salidaVertical(lado, tamanio, altura);
			break;
		}



		// setTuberia goes last because its getTapas call writes into the GasController of the gas
		// created just above.
		setDanio(tamanio, altura, lado);
		setTuberia(tamanio, lado, withColiders);
	
	}

	/// <summary>
	/// Chico looks up two tap animators, Mediano four and Grande six, by the child names "SalidaGas
	/// (1)" up to "SalidaGas (n)"; each of these children must exist in the pipe prefab or
	/// GetComponent is called on null.
	/// </summary>
	public void getTapas(TamanioGas tamanio) {
		int tapasCantidad = 0;
		switch(tamanio) {
		case TamanioGas.Chico: 	tapasCantidad = 2; break;
		case TamanioGas.Mediano: tapasCantidad = 4; break;
		case TamanioGas.Grande: tapasCantidad = 6;break;
		}

		List<Animator> tapitas = new List<Animator>();
		for(int i = 0; i < tapasCantidad; i++) {
			tapitas.Add(grafico.transform.FindChild("SalidaGas (" + (i + 1) + ")").GetComponent<Animator>());
		}
		setTapas(tapitas.ToArray());
	}
	public void setTuberia(TamanioGas tamanio, SalidaGas lado, bool withColiders) {


		// DestroyImmediate is needed because Destroy cannot be used in edit mode; until the
		// instance is assigned, grafico holds the prefab asset loaded from Resources.
		DestroyImmediate(grafico);
		// Offset along the pipe: 0 for Chico, -2 for Mediano, -4 for Grande, so larger pipes stay
		// centred.
		float deslado = 0;
		string rutaResources = "GasEditor/";
		switch(tamanio) {
		case TamanioGas.Chico: 	
			deslado = 0;
			grafico = Resources.Load(rutaResources + "Tuberia-Chica", typeof(GameObject)) as GameObject;
			break;
		case TamanioGas.Mediano:
			deslado = -2;
			grafico = Resources.Load(rutaResources + "Tuberia-Mediana", typeof(GameObject)) as GameObject;
			break;
		case TamanioGas.Grande:
			deslado = -4;
			grafico = Resources.Load(rutaResources + "Tuberia-Grande", typeof(GameObject)) as GameObject;
			break;
		}
		GameObject g = Instantiate(grafico) as GameObject;
		g.name = "Tuberia";
		g.transform.parent = this.transform;
		g.transform.localPosition = new Vector3(0,0,-0.6f);

		// grafico must refer to the scene instance, not the asset, since getTapas, setColiders and
		// the next rebuild's DestroyImmediate act on it.
		grafico = g;




		// Each side puts the pipe one unit out on that side, rotates it, and applies the offset
		// with a sign that follows the rotation. For example, Mediano on Izquierda gives (-1, 2)
		// at 270 degrees, and on Derecha gives (1, -2) at 90 degrees.
		switch(lado) {
		case SalidaGas.Abajo:
			Vector3 labajo = grafico.transform.localPosition;
			labajo.x = deslado;
			labajo.y = -1;

			grafico.transform.localPosition = labajo;
			grafico.transform.localEulerAngles = Vector3.zero;
			break;
		case SalidaGas.Izquierda:
			Vector3 leizqui = grafico.transform.localPosition;
			leizqui.y = -deslado;
			leizqui.x = -1;

			grafico.transform.localPosition = leizqui;
			grafico.transform.localEulerAngles = new Vector3(0,0,270);
			break;
		case SalidaGas.Derecha:
			Vector3 lederecha = grafico.transform.localPosition;
			lederecha.y = deslado;
			lederecha.x = 1;

			grafico.transform.localPosition = lederecha;
			grafico.transform.localEulerAngles = new Vector3(0,0,90);
			break;
		case SalidaGas.Arriba:
			Vector3 learriba = grafico.transform.localPosition;
			learriba.x = -deslado;
			learriba.y = 1;
			
			grafico.transform.localPosition = learriba;
			grafico.transform.localEulerAngles = new Vector3(0,0,180);
			break;
		}
		getTapas(tamanio);
		setColiders(withColiders);
	}

	/// <summary>
	/// Only BoxColliders on the pipe's root object are toggled; colliders on its children are left
	/// as they are.
	/// </summary>
	public void setColiders(bool active) {
		BoxCollider[] cols = grafico.GetComponents<BoxCollider>();
		foreach(BoxCollider col in cols) {
			col.enabled = active;
		}
	}
	/// <summary>
	/// Width comes from tamanio (5, 10, 15), height and distance from altura (5 at 2.3, 10 at 4.8,
	/// 15 at 7), and depth is always 3.
	/// </summary>
	public void setDanio(TamanioGas tamanio, TamanioGas altura, SalidaGas lado) {
		float nsetX = 0;
		float nsetY = 0;
		float nsetPos = 0;

		switch(tamanio) {
		case TamanioGas.Chico: 	
			nsetX = 5;
			break;
		case TamanioGas.Mediano:
			nsetX = 10;
			break;
		case TamanioGas.Grande:
			nsetX = 15;
			break;
		}
		switch(altura) {
		case TamanioGas.Chico: 	
			nsetY = 5;
			nsetPos = 2.3f;
			break;
		case TamanioGas.Mediano:
			nsetY = 10;
			nsetPos = 4.8f;
			break;
		case TamanioGas.Grande:
			nsetY = 15;
			nsetPos = 7;

			break;
		}

		// The side exits swap width and height. Derecha and Arriba negate the whole scale and
		// position vectors, z included. For example, Arriba with Chico width and Grande height
		// gives scale (-5, -15, -3) and position (0, -7, -z), where z is the previous local z.
		switch(lado) {
		case SalidaGas.Abajo: 	
			Vector3 dabajoSize = danio.transform.localScale;
			dabajoSize.x = nsetX;
			dabajoSize.y = nsetY;
			dabajoSize.z = 3;
			danio.transform.localScale = dabajoSize;
			Vector3 dabajoPos = danio.transform.localPosition;
			dabajoPos.x = 0;
			dabajoPos.y = nsetPos;
			danio.transform.localPosition = dabajoPos;
			break;
		case SalidaGas.Izquierda:
			Vector3 dizquierdaSize = danio.transform.localScale;
			dizquierdaSize.x = nsetY;
			dizquierdaSize.y = nsetX;
			dizquierdaSize.z = 3;
			danio.transform.localScale = dizquierdaSize;
			Vector3 dizquierdaPos = danio.transform.localPosition;
			dizquierdaPos.x = nsetPos;
			dizquierdaPos.y = 0;
			danio.transform.localPosition = dizquierdaPos;
			break;
		case SalidaGas.Derecha:
			Vector3 dderechaSize = danio.transform.localScale;
			dderechaSize.x = nsetY;
			dderechaSize.y = nsetX;
			dderechaSize.z = 3;
			danio.transform.localScale = -dderechaSize;
			Vector3 dderechaPos = danio.transform.localPosition;
			dderechaPos.x = nsetPos;
			dderechaPos.y = 0;
			danio.transform.localPosition = -dderechaPos;
			break; 
		case SalidaGas.Arriba:
			Vector3 darribaSize = danio.transform.localScale;
			darribaSize.x = nsetX;
			darribaSize.y = nsetY;
			darribaSize.z = 3;
			danio.transform.localScale = -darribaSize;
			Vector3 darribaPos = danio.transform.localPosition;
			darribaPos.x = 0;
			darribaPos.y = nsetPos;
			danio.transform.localPosition = -darribaPos;
			break;
		}

	}
	/// <summary>
	/// Must run after gas holds the new instance, or the animators would go to the destroyed object
	/// or the asset.
	/// </summary>
	public void setTapas(Animator[] tapas) {
		gas.GetComponent<GasController>().tapas = tapas;
	}

	/// <summary>
	/// Destroys the current gas, loads the Arriba or Abajo prefab for the chosen height, then
	/// instantiates it at the origin rotated (0, 90, 0), with z scale 6, 13 or 20 for Chico,
	/// Mediano or Grande.
	/// </summary>
	public void salidaHorizontal(SalidaGas lado, TamanioGas tamanio, TamanioGas altura) {
		string rutaResources = "GasEditor/";
		Transform parent = this.transform;
		DestroyImmediate(gas);
		switch(altura) {
		case TamanioGas.Chico: gas = lado == SalidaGas.Arriba ? Resources.Load(rutaResources + "GasArriba-Chico", typeof(GameObject)) as GameObject : Resources.Load(rutaResources + "GasAbajo-Chico", typeof(GameObject)) as GameObject; break;
		case TamanioGas.Mediano: gas = lado == SalidaGas.Arriba ? Resources.Load(rutaResources + "GasArriba-Mediano", typeof(GameObject)) as GameObject : Resources.Load(rutaResources + "GasAbajo-Mediano", typeof(GameObject)) as GameObject; break;
		case TamanioGas.Grande: gas = lado == SalidaGas.Arriba ? Resources.Load(rutaResources + "GasArriba-Grande", typeof(GameObject)) as GameObject : Resources.Load(rutaResources + "GasAbajo-Grande", typeof(GameObject)) as GameObject; break;
		}
	
		switch(tamanio) {
		case TamanioGas.Chico:
			GameObject gasg1 = Instantiate(gas) as GameObject;
			gasg1.name = "Gas";
			gasg1.transform.parent = parent;
			gasg1.transform.localPosition = new Vector3(0,0,0);
			gasg1.transform.localEulerAngles = new Vector3(0,90,0);
			Vector3 sasg1 = gasg1.transform.localScale;
			sasg1.z = 6;
			gasg1.transform.localScale = sasg1;
			gas = gasg1;
			break;
		case TamanioGas.Mediano: 
			GameObject gasg2 = Instantiate(gas) as GameObject;
			gasg2.name = "Gas";
			gasg2.transform.parent = parent;
			gasg2.transform.localPosition = new Vector3(0,0,0);
			gasg2.transform.localEulerAngles = new Vector3(0,90,0);
			Vector3 sasg2 = gasg2.transform.localScale;
			sasg2.z = 13;
			gasg2.transform.localScale = sasg2;
			gas = gasg2;
			break;
		case TamanioGas.Grande: 	
			GameObject gasg3 = Instantiate(gas) as GameObject;
			gasg3.name = "Gas";
			gasg3.transform.parent = parent;
			gasg3.transform.localPosition = new Vector3(0,0,0);
			gasg3.transform.localEulerAngles = new Vector3(0,90,0);
			Vector3 sasg3 = gasg3.transform.localScale;
			sasg3.z = 20;
			gasg3.transform.localScale = sasg3;
			gas = gasg3;
			break;
			
		}
		

	}

	/// <summary>
	/// Same steps as salidaHorizontal, but the prefab is the Izquierda or Derecha variant, placed
	/// at z -1.6 and rotated (90, 90, 0).
	/// </summary>
	public void salidaVertical(SalidaGas lado, TamanioGas tamanio, TamanioGas altura) {
		string rutaResources = "GasEditor/";
		Transform parent = this.transform;
		DestroyImmediate(gas);
		switch(altura) {
		case TamanioGas.Chico: gas = lado == SalidaGas.Izquierda ? Resources.Load(rutaResources + "GasIzquierda-Chico", typeof(GameObject)) as GameObject : Resources.Load(rutaResources + "GasDerecha-Chico", typeof(GameObject)) as GameObject; break;
		case TamanioGas.Mediano: gas = lado == SalidaGas.Izquierda ? Resources.Load(rutaResources + "GasIzquierda-Mediano", typeof(GameObject)) as GameObject : Resources.Load(rutaResources + "GasDerecha-Mediano", typeof(GameObject)) as GameObject; break;
		case TamanioGas.Grande: gas = lado == SalidaGas.Izquierda ? Resources.Load(rutaResources + "GasIzquierda-Grande", typeof(GameObject)) as GameObject : Resources.Load(rutaResources + "GasDerecha-Grande", typeof(GameObject)) as GameObject;break;
		}

		switch(tamanio) {
		case TamanioGas.Chico:
			GameObject gasg1 = Instantiate(gas) as GameObject;
			gasg1.name = "Gas";
			gasg1.transform.parent = parent;
			gasg1.transform.localPosition = new Vector3(0,0,-1.6f);
			gasg1.transform.localEulerAngles = new Vector3(90,90,0);
			Vector3 sasg1 = gasg1.transform.localScale;
			sasg1.z = 6;
			gasg1.transform.localScale = sasg1;
			gas = gasg1;
			break;
		case TamanioGas.Mediano: 
			GameObject gasg2 = Instantiate(gas) as GameObject;
			gasg2.name = "Gas";
			gasg2.transform.parent = parent;
			gasg2.transform.localPosition = new Vector3(0,0,-1.6f);
			gasg2.transform.localEulerAngles = new Vector3(90,90,0);
			Vector3 sasg2 = gasg2.transform.localScale;
			sasg2.z = 13;
			gasg2.transform.localScale = sasg2;
			gas = gasg2;
			break;
		case TamanioGas.Grande: 	
			GameObject gasg3 = Instantiate(gas) as GameObject;
			gasg3.name = "Gas";
			gasg3.transform.parent = parent;
			gasg3.transform.localPosition = new Vector3(0,0,-1.6f);
			gasg3.transform.localEulerAngles = new Vector3(90,90,0);
			Vector3 sasg3 = gasg3.transform.localScale;
			sasg3.z = 20;
			gasg3.transform.localScale = sasg3;
			gas = gasg3;
			break;
			
		}
	
		
	}
}
