using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Moves between stations, easing from where each leg starts to the next station's point. The time
/// for each leg is scaled by how much of that leg is left.
/// </summary>
public class MovingPlatform : MonoBehaviour {

	public enum TiposDePlatformToRelease {
		Libre,
		Subida,
		Bajada
	};


	[HideInInspector] public Station CurrentStation;
	[HideInInspector] public Transform NextPoint;
	
	private easeEquations Ease = new easeEquations();
	
	public PlatformSwitch ps;
	public PlatformSwitchGolpe psgolpe;
	public ElevadorSwitch es;
	
		

	// Me tiró la mansalva con todo lo que hay acá.. corresponde con
	// el tema de las plataformas y la animación
	private float t;
	private float initialY;
	private float initialX;
	private float NextX;
	private float NextY;
	private float TravelTime;
	private MovementPlatformEaseOptionsEnum easeType;
	private float WaitTime;
	private float WaitCount;

	public float DelayTime;
	private float DelayCount;
	
	[HideInInspector]
	public int indicePlataforma;
	
	private float dist;
	private bool DoDelay;
	
	// aca debajo están las variables necesarias para que la plataforma
	// pueda llevarme a estaciones desde la primera a la tercera
	
	[HideInInspector]
	public Station StationPrincipal;
	
	private PlatformSystem platSystem;
	
	
	[HideInInspector]
	public Transform StartPoint;
	public bool encendido = true;
	[HideInInspector]
	public bool encendidoInicial = true;
	public Transform BeforePoint;
	
	public bool tipoRelease;

	private int _totalEstacionesVisitadas;
	private bool _estacionVisitada;

	public TiposDePlatformToRelease tipoSwitchToRelease;
	public TiposDePlatformToRelease currenttipoSwitchToRelease;
	
	private bool ReachedDelayTime = true;
	
	BoxCollider piso;

	public int TotalEstacionesVisitadas
	{
		get { return _totalEstacionesVisitadas; }
	}	
	
	void Awake () {
	}
	
	/// <summary>
	/// Searches only the children of padre, not padre itself, for a BoxCollider to use as the
	/// floor. piso keeps its value when no child has one.
	/// </summary>
	void BusquedaPiso(Transform padre)
	{
		foreach(Transform a in padre)
		{
			if(a.GetComponent<BoxCollider>() != null)
			{
				piso = a.GetComponent<BoxCollider>();
				break;
			}
			BusquedaPiso(a);
		}
	}
	
	
	void Start () {
		// The platform's own BoxCollider is the floor unless a child has one.
		piso = GetComponent<BoxCollider>();
		BusquedaPiso(transform);
		currenttipoSwitchToRelease = tipoSwitchToRelease;
		// Keeps the inspector value so EsperaReset can switch the platform back to it.
		encendidoInicial = encendido;
		initialY = transform.position.y;
		initialX = transform.position.x;
		
		
		// A positive DelayTime holds the first movement until DelayCount reaches it. Zero starts
		// it at once.
		if(DelayTime > 0)
		{
			DoDelay = true;
			ReachedDelayTime = false;
		}
		else
		{
			DoDelay = false;
			ReachedDelayTime = true;
		}
		
		// Must be set before GetStationData. On the first leg it is the platform itself, so
		// Dist/DistMax is 1 and the station's full travel time applies.
		BeforePoint = transform;
		
		GetStationData();
		
	}
		
	
	/// <summary>
	/// Snaps straight to StartPoint and leaves the platform off. It falls back to the parent
	/// PlatformSystem's StartPoint, so the platform needs a parent.
	/// </summary>
	public void RestartPlatform()
	{
		encendido = false;
		if(StartPoint == null && transform.parent.transform.GetComponent<PlatformSystem>())
		{
			StartPoint = transform.parent.transform.GetComponent<PlatformSystem>().StartPoint;
		}
		if(StartPoint != null)
		{
			encendido = false;;		
			transform.position = StartPoint.position;
			CurrentStation = StartPoint.GetComponent<Station>();
			t = 0;
		}
	}
	
	/// <summary>
	/// Unlike RestartPlatform, this glides back through EsperaReset and switches the platform on
	/// again when it arrives.
	/// </summary>
	public void resetPlataforma()
	{
		if(StartPoint == null && transform.parent.transform.GetComponent<PlatformSystem>())
		{
			StartPoint = transform.parent.transform.GetComponent<PlatformSystem>().StartPoint;
		}
		if(StartPoint != null)
		{
			encendido = false;;		
			
			CurrentStation = StartPoint.GetComponent<Station>();
			t = 0;
			StartCoroutine("EsperaReset");
		}
	}
	
	/// <summary>
	/// Returns over 0.5 seconds with the last ease type. Only after arriving does it reload station
	/// data, restore encendido and the switches, and re-arm the delay.
	/// </summary>
	IEnumerator EsperaReset()
	{
		NextX = StartPoint.position.x;
		NextY = StartPoint.position.y;
		initialY = transform.position.y;
		initialX = transform.position.x;
		t = 0;
		
		// Eases for 0.5 s, then lands exactly on StartPoint.
		while(t < 0.5f)
		{
			transform.position = MoveWithEase(easeType,NextX,NextY,0.5f);
			t += Time.fixedDeltaTime;
			yield return new WaitForSeconds(0);
		}
		transform.position = StartPoint.position;
		t = 0;
		BeforePoint = StartPoint;
		GetStationData();
		yield return new WaitForSeconds(0);
		encendido = encendidoInicial;
		if(ps!=null) {
		        ps.encendido = ps.encendidoInicial;
		        ps.reseteoPlataformaX(indicePlataforma);
    		}
    		if(es!=null) {
		        es.encendido = es.encendidoInicial;
		        es.reseteoPlataformaX(indicePlataforma);
    		}
    		if(psgolpe!=null) {
		        psgolpe.encendido = psgolpe.encendidoInicial;
		        psgolpe.reseteoPlataformaX(indicePlataforma);
    		}
    		
    		
    		if(DelayTime > 0)
		{
			DoDelay = true;
			ReachedDelayTime = false;
		}
		else
		{
			DoDelay = false;
			ReachedDelayTime = true;
		}
		DelayCount = 0;
	}
	
	/// <summary>
	/// CurrentStation must be set. Example: travel time 2 s on a 10-unit leg with 4 units left
	/// gives 2 * 4/10 = 0.8 s, so a leg resumed midway keeps the same speed.
	/// </summary>
	void GetStationData()
	{
		if(CurrentStation != null)
		{
			NextPoint = CurrentStation.GetNextPoint();
		}
		
		NextX = NextPoint.transform.position.x;
		NextY = NextPoint.transform.position.y;
		
		initialY = transform.position.y;
		initialX = transform.position.x;
		
		TravelTime = CurrentStation.GetTravelTime();
		
		float Dist = Vector3.Distance(transform.position,NextPoint.transform.position);
		float DistMax = Vector3.Distance(BeforePoint.position,NextPoint.transform.position);
		
		TravelTime = TravelTime * (Dist/DistMax);
		
		easeType = CurrentStation.GetEaseType();
		WaitTime = CurrentStation.GetWaitTime();
	}
	
	/// <summary>
	/// Invisible is true while the renderer is seen. Disabling the component also stops FixedUpdate
	/// and the station counting.
	/// </summary>
	void OnBecameInvisible() {
		Invisible = false;
		enabled = false;
	}
	
	void OnBecameVisible() {
		Invisible = true;
		enabled = true;
	}
	/// <summary>
	/// Starts true so the platform runs before any visibility callback.
	/// </summary>
	bool Invisible = true;
	
	void FixedUpdate () 
	{
		if(!Invisible)
		{
			return;
			
		}
		// While off, the visit count restarts. Marking the station visited keeps the stop the
		// platform is sitting at from being counted when it turns back on.
		if(!encendido) {
   			_totalEstacionesVisitadas = 0;
   			_estacionVisitada = true;
   			return;
    		}
		
		if(tipoSwitchToRelease == TiposDePlatformToRelease.Libre)
		{
			UpdateLibre();	
		}
		// Subida and Bajada both use UpdateSubida. That update never advances stations on its own;
		// only SwitchPointsToTravel starts a new leg.
		if(tipoSwitchToRelease == TiposDePlatformToRelease.Subida)
		{
			UpdateSubida();	
		}
		if(tipoSwitchToRelease == TiposDePlatformToRelease.Bajada)
		{
			UpdateSubida();	
		}
		
	}
	
	
	void UpdateSubida()
	{
		dist = Vector3.Distance(transform.position,NextPoint.transform.position);
		
		// Arrival needs both: within 0.09 units and the full travel time spent. Being near the
		// point early does not end the curve.
		if(dist < 0.09f && dist > -0.09f  && t >= TravelTime)
		{
			
			
		}else{
			
			transform.position = MoveWithEase(easeType,NextX,NextY,TravelTime);
			t += Time.fixedDeltaTime;
		}
		
	}
	
	void UpdateLibre()
	{
		//Maneja el delay antes de llegar al punto
		if(DoDelay)
		{
			DelayCount += Time.fixedDeltaTime;
			if(DelayCount >= DelayTime)
			{
				ReachedDelayTime = true;
			}
		}
		if(ReachedDelayTime)
		{
			dist = Vector3.Distance(transform.position,NextPoint.transform.position);
			// A station counts once, on arriving as the check below tests it. Moving again clears
			// _estacionVisitada for the next one.
			if(dist < 0.09f && dist > -0.09f && t >= TravelTime && _estacionVisitada == false) {
				_estacionVisitada = true;
				_totalEstacionesVisitadas++;
			}
			// Si llegue al punto mientras la plataforma estaba parada, 
			// entonces cuenta
		
			//Si llegue a la estacion, agrarro los datos de la siguiente estacion
			if(dist < 0.09f && dist > -0.09f && t >= TravelTime)
			{
				//Maneja la espera antes de ir para el otro punto
				WaitCount += Time.fixedDeltaTime;
				// BeforePoint is updated before CurrentStation and GetStationData, so the next leg
				// is scaled against the station just reached.
				if(WaitCount >= WaitTime)
				{	
					WaitCount = 0;
					t = 0;
					
					BeforePoint = NextPoint.transform;
					
					// The arrived-at station receives the station the platform left.
					NextPoint.GetComponent<Station>().PlatformArrived(CurrentStation);
					
					CurrentStation = NextPoint.GetComponent<Station>();
					
					// A station with this flag sends the platform gliding back to its start
					// instead of on to the next point.
					if(CurrentStation.GetNextPointReiniciaSecuencia()) 
					{
						resetPlataforma();
					} else {
						GetStationData();
					}
				}
			}else{
				_estacionVisitada = false;
				// If the target or the eased position is NaN, the platform switches itself off
				// rather than moving.
				if(!float.IsNaN(NextX))
				{
					//Animacion
					if(TravelTime != 0)
					{
						Vector3 movilen = MoveWithEase(easeType,NextX,NextY,TravelTime);
						if(!float.IsNaN(movilen.x) && !float.IsNaN(movilen.y) && !float.IsNaN(movilen.z))
						{
							transform.position = movilen;
							t += Time.fixedDeltaTime;
						}
						else {
							encendido = false;
						}
					}else{
						// se desactiva el collider de la plataforma para que 
						// randall no se quede trabado por un oneframe
						
						piso.enabled = false;
						// Each zero-time step restarts the timer. The teleport on the next line
						// makes the following step find distance 0 and start waiting.
						StartCoroutine(PonPiso());
						transform.position = new Vector3(NextX,NextY,transform.position.z);
					}
				}else{
					encendido = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Re-enables the floor 0.2 s later. Several of these can overlap.
	/// </summary>
	IEnumerator PonPiso()
	{
		yield return new WaitForSeconds(0.2f);
		piso.enabled = true;
	}
	
	/// <summary>
	/// Any accepted direction change starts a new leg toward the point after NextPoint, beginning
	/// from the current position.
	/// </summary>
	public void SwitchPointsToTravel2(TiposDeSwitchRelease tipoDeSwitchClickeado)
	{
		bool direccionCambiada = false;
		if(tipoDeSwitchClickeado == TiposDeSwitchRelease.Bajada)
		{
			//si la plataforma esta para arriba claramente y un switch superior la cambio hacia abajo, pasa aca
			if(tipoSwitchToRelease == TiposDePlatformToRelease.Subida && currenttipoSwitchToRelease == TiposDePlatformToRelease.Subida)
			{
				currenttipoSwitchToRelease = TiposDePlatformToRelease.Bajada;
				direccionCambiada = true;
			}
			//si la plataforma esta para abajo win4realz y un switch inferior la cambio hacia arriba, pasa aca
			if(tipoSwitchToRelease == TiposDePlatformToRelease.Bajada && currenttipoSwitchToRelease == TiposDePlatformToRelease.Subida)
			{
				currenttipoSwitchToRelease = TiposDePlatformToRelease.Bajada;
				direccionCambiada = true;
			}
		}
		
		if(tipoDeSwitchClickeado == TiposDeSwitchRelease.Subida)
		{
			//si no pasa nada es que la plataforma claramente esta destinada a abajo y el switch de abajo estaba apagado,
			//es decir se apago el switch de arriba despues de apagar el de abajo.
			if(tipoSwitchToRelease == TiposDePlatformToRelease.Bajada && currenttipoSwitchToRelease == TiposDePlatformToRelease.Bajada)
			{
				currenttipoSwitchToRelease = TiposDePlatformToRelease.Subida;
				direccionCambiada = true;
			}
			//si la plataforma esta para abajo win4realz y un switch inferior la cambio hacia arriba, pasa aca
			if(tipoSwitchToRelease == TiposDePlatformToRelease.Subida && currenttipoSwitchToRelease == TiposDePlatformToRelease.Bajada)
			{
				currenttipoSwitchToRelease = TiposDePlatformToRelease.Subida;
				direccionCambiada = true;
			}
		}
		
		if(direccionCambiada == true)
		{
			currenttipoSwitchToRelease = TiposDePlatformToRelease.Subida; // A veces, no cambia de dirección y no se mueve la plataforma.
																		  // Esto pasa siempre en Llaves (2) y alguna que otra vez en el resto.
																		  // Poniéndola así, pareciera andar correctamente.
			t = 0;
					
			// NextPoint may not be reached yet. Its full leg becomes DistMax, so the ratio against
			// the current distance can exceed 1.
			BeforePoint = NextPoint.transform;
			
			CurrentStation = NextPoint.GetComponent<Station>();
						
			GetStationData();
		}
	}
	
	/// <summary>
	/// Only a press opposite to the stored direction starts a new leg. Repeating the same switch
	/// does nothing.
	/// </summary>
	public void SwitchPointsToTravel(TiposDeSwitchRelease tsc)
	{
		bool direccionCambiada = false;
		if(tsc == TiposDeSwitchRelease.Bajada)
		{
			if(currenttipoSwitchToRelease == TiposDePlatformToRelease.Subida)
			{
				currenttipoSwitchToRelease = TiposDePlatformToRelease.Bajada;
				direccionCambiada = true;
			}
		}
		
		if(tsc == TiposDeSwitchRelease.Subida)
		{
			if(currenttipoSwitchToRelease == TiposDePlatformToRelease.Bajada)
			{
				currenttipoSwitchToRelease = TiposDePlatformToRelease.Subida;
				direccionCambiada = true;
			}
		}
		
		if(direccionCambiada == true)
		{
			t = 0;
					
			BeforePoint = NextPoint.transform;
			
			CurrentStation = NextPoint.GetComponent<Station>();
						
			GetStationData();
		}
	}
	
	/// <summary>
	/// vel is a duration in seconds: t runs from 0 to vel between initialX/Y and the point. z is
	/// always 0, and an unknown ease type returns Vector3.zero.
	/// </summary>
	private Vector3 MoveWithEase(MovementPlatformEaseOptionsEnum easeType, float pointX,float pointY,  float vel)
	{
		switch(easeType)
		{
			case MovementPlatformEaseOptionsEnum.linearTween:
				return new Vector3(Ease.linearTween(t,initialX,pointX - initialX,vel) , Ease.linearTween(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInQuad:
				return new Vector3(Ease.easeInQuad(t,initialX,pointX - initialX,vel), Ease.easeInQuad(t,initialY,pointY - initialY,vel),0);
				
			case MovementPlatformEaseOptionsEnum.easeOutQuad:
				return new Vector3(Ease.easeOutQuad(t,initialX,pointX - initialX,vel) , Ease.easeOutQuad(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInOutQuad:
				return new Vector3(Ease.easeInOutQuad(t,initialX,pointX - initialX,vel) , Ease.easeInOutQuad(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInCubic:
				return new Vector3(Ease.easeInCubic(t,initialX,pointX - initialX,vel) , Ease.easeInCubic(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeOutCubic:
				return new Vector3(Ease.easeOutCubic(t,initialX,pointX - initialX,vel) , Ease.easeOutCubic(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInOutCubic:
				return new Vector3(Ease.easeInOutCubic(t,initialX,pointX - initialX,vel) , Ease.easeInOutCubic(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInQuart:
				return new Vector3(Ease.easeInQuart(t,initialX,pointX - initialX,vel) , Ease.easeInQuart(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeOutQuart:
				return new Vector3(Ease.easeOutQuart(t,initialX,pointX - initialX,vel) , Ease.easeOutQuart(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInOutQuart:
				return new Vector3(Ease.easeInOutQuart(t,initialX,pointX - initialX,vel) , Ease.easeInOutQuart(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInQuint:
				return new Vector3(Ease.easeInQuint(t,initialX,pointX - initialX,vel) , Ease.easeInQuint(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeOutQuint:
				return new Vector3(Ease.easeOutQuint(t,initialX,pointX - initialX,vel) , Ease.easeOutQuint(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInOutQuint:
				return new Vector3(Ease.easeInOutQuint(t,initialX,pointX - initialX,vel), Ease.easeInOutQuint(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInSine:
				return new Vector3(Ease.easeInSine(t,initialX,pointX - initialX,vel), Ease.easeInSine(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeOutSine:
				return new Vector3(Ease.easeOutSine(t,initialX,pointX - initialX,vel), Ease.easeOutSine(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInOutSine:
				return new Vector3(Ease.easeInOutSine(t,initialX,pointX - initialX,vel), Ease.easeInOutSine(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInExpo:
				return new Vector3(Ease.easeInExpo(t,initialX,pointX - initialX,vel),Ease.easeInExpo(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeOutExpo:
				return new Vector3(Ease.easeOutExpo(t,initialX,pointX - initialX,vel), Ease.easeOutExpo(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInOutExpo:
				return new Vector3(Ease.easeInOutExpo(t,initialX,pointX - initialX,vel), Ease.easeInOutExpo(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInCirc:
				return new Vector3(Ease.easeInCirc(t,initialX,pointX - initialX,vel) , Ease.easeInCirc(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeOutCirc:
				return new Vector3(Ease.easeOutCirc(t,initialX,pointX - initialX,vel), Ease.easeOutCirc(t,initialY,pointY - initialY,vel), 0);
				
			case MovementPlatformEaseOptionsEnum.easeInOutCirc:
				return new Vector3(Ease.easeInOutCirc(t,initialX,pointX - initialX,vel) , Ease.easeInOutCirc(t,initialY,pointY - initialY,vel), 0);
				
			default:
				return Vector3.zero;
		}
	}
	
	
}
