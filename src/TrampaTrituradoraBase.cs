/*
 * Sets up and runs a crusher made of two containers, each with a platform and two stations. In the
 * editor, Update places the platforms and first stations at distanciaMaxima above and below, and
 * sets the platform width to tamanio. It also puts each second station at minDistanceValue on its
 * side and writes the closing and opening times into each station's first connection config.
 * During play, Update instead measures the distance between the two platforms. It turns the damage
 * objects and wall layer on when that distance falls to activateDanioAt or below, and back off
 * above it. Start fills any unset references by child name and picks the walls by alignment.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TrampaTrituradoraBase : MonoBehaviour 
{
    public ContenedorTriturador contenedor1;
    public ContenedorTriturador contenedor2;

    public Posision Alineamiento;

    [Range(.5f, 100f)]
    public float distanciaMaxima;

    [Range(1f, 5f)]
    public float tamanio;

    public float tiempoCerrado;
    public float delayCerrado;
    public float tiempoAbierto;
    public float delayAbierto;

    public float activateDanioAt = 1f;
	public float minDistanceValue = 0.5f;
    /// <summary>
    /// This default is replaced by the first wall's layer in initializeWallData.
    /// </summary>
    private int originalLayer = 6;

	// Use this for initialization
	void Start () 
    {
        // Each unassigned reference is looked up under the child Contenedor1 or Contenedor2, by
        // the names Platform 1, Station 1 and Station 2.
        if(contenedor1.plataforma == null)
        {
            contenedor1.plataforma = gameObject.transform.Find("Contenedor1").Find("Platform 1");
        }
        if (contenedor1.station1 == null)
        {
            contenedor1.station1 = gameObject.transform.Find("Contenedor1").Find("Station 1");
        }
        if (contenedor1.station2 == null)
        {
            contenedor1.station2 = gameObject.transform.Find("Contenedor1").Find("Station 2");
        }

        if (contenedor2.plataforma == null)
        {
            contenedor2.plataforma = gameObject.transform.Find("Contenedor2").Find("Platform 1");
        }
        if (contenedor2.station1 == null)
        {
            contenedor2.station1 = gameObject.transform.Find("Contenedor2").Find("Station 1");
        }
        if (contenedor2.station2 == null)
        {
            contenedor2.station2 = gameObject.transform.Find("Contenedor2").Find("Station 2");
        }

       

        // initializeWallData reads plataforma, so it must run after the lookups above.
        initializeWallData();
	}

    void Update()
    {
        updateValues();
        checkColision();
    }

    //Obtener las paredes dependiendo del sentido de rotacion
    public void initializeWallData()
    {
        if(contenedor1!= null)
        {
            // Vertical alignment uses the child Pared, and any other alignment uses
            // ParedPlataforma; both sit under PlatFormPivot/Container.
            if(Alineamiento == Posision.Vertical)
            {
                contenedor1.Pared = contenedor1.plataforma.Find("PlatFormPivot").Find("Container").Find("Pared").gameObject;
            }
            else
            {
                contenedor1.Pared = contenedor1.plataforma.Find("PlatFormPivot").Find("Container").Find("ParedPlataforma").gameObject;                
            }

            // Only the first container's wall supplies this layer, and it is restored to both
            // walls when damage turns off.
            originalLayer = contenedor1.Pared.layer;
        }

        if(contenedor2 != null)
        {
            if (Alineamiento == Posision.Vertical )
            {
                contenedor2.Pared = contenedor2.plataforma.Find("PlatFormPivot").Find("Container").Find("Pared").gameObject;
            }
            else
            {
                contenedor2.Pared = contenedor2.plataforma.Find("PlatFormPivot").Find("Container").Find("ParedPlataforma").gameObject;
            }
        }
        

    }

	public void setMinDistanceValue()
	{
		// The first container's second station sits at +minDistanceValue and the second's at its
		// negative, so the default 0.5 gives local y of 0.5 and -0.5. A value is written only when
		// it differs.
		if (contenedor1.station2.localPosition.y != minDistanceValue) 
		{
			var aux = contenedor1.station2.localPosition;
			aux.y = minDistanceValue;
			contenedor1.station2.localPosition = aux;

		}
		if(contenedor2.station2.localPosition.y != minDistanceValue* -1)
		{
			var aux = contenedor2.station2.localPosition;
			aux.y= minDistanceValue * -1;
			contenedor2.station2.localPosition = aux;
		}
	}

    //Actualizar datos en el editor
    public void updateValues()
    {
        // Layout runs only outside play mode, so inspector edits show live in the editor and are
        // never applied during play.
        if (!Application.isPlaying)
        {
            if (contenedor1.plataforma != null)
            {
				var aux = contenedor1.plataforma.localPosition;
				// The first container goes up and the second goes down by the same amount:
				// distanciaMaxima 3 gives local y of 3 and -3.
				aux.y = distanciaMaxima;
				contenedor1.plataforma.localPosition = aux;
                contenedor1.plataforma.localScale = new Vector3(tamanio, contenedor1.plataforma.localScale.y, contenedor1.plataforma.localScale.z);
            }
            if (contenedor1.station1 != null)
            {
				var aux = contenedor1.station1.localPosition;
				aux.y = distanciaMaxima;
				contenedor1.station1.localPosition = aux;
            }

            if (contenedor2.plataforma != null)
            {
				var aux = contenedor2.plataforma.localPosition;
				aux.y = distanciaMaxima * -1;
				contenedor2.plataforma.localPosition = aux;
                contenedor2.plataforma.localScale = new Vector3(tamanio, contenedor2.plataforma.localScale.y, contenedor2.plataforma.localScale.z);
            }
            if (contenedor2.station1 != null)
            {
				var aux = contenedor2.station1.localPosition;
				aux.y = distanciaMaxima * -1;
				contenedor2.station1.localPosition = aux;
            }

			setMinDistanceValue();
            initializeStationData();
        }
    }

    public void initializeStationData()
    {
        if (contenedor1.station1 != null)
        {
            // Only the first config of each station's first connection is used. Station 1 gets the
            // closing travel and wait times; station 2 gets the opening ones.
            contenedor1.Station1Data =contenedor1.station1.GetComponent<Station>().connections[0].ConfigList[0];
            contenedor1.Station1Data.Traveltime = tiempoCerrado;
            contenedor1.Station1Data.WaitTime = delayCerrado;
        }
        if (contenedor1.station2 != null)
        {
            contenedor1.Station2Data = contenedor1.station2.GetComponent<Station>().connections[0].ConfigList[0];
            contenedor1.Station2Data.Traveltime = tiempoAbierto;
            contenedor1.Station2Data.WaitTime = delayAbierto;
        }

        if (contenedor2.station1 != null)
        {
            contenedor2.Station1Data = contenedor2.station1.GetComponent<Station>().connections[0].ConfigList[0];
            contenedor2.Station1Data.Traveltime = tiempoCerrado;
            contenedor2.Station1Data.WaitTime = delayCerrado;
        }
        if (contenedor2.station2 != null)
        {
            contenedor2.Station2Data = contenedor2.station2.GetComponent<Station>().connections[0].ConfigList[0];
            contenedor2.Station2Data.Traveltime = tiempoAbierto;
            contenedor2.Station2Data.WaitTime = delayAbierto;
        }
    }

    public void checkColision()
    {
        if (Application.isPlaying)
        {
            // This compares the two platforms' local positions. For example, with activateDanioAt
            // 1, local y values of 0.5 and -0.5 give a distance of 1 and turn damage on.
            float distance = Vector3.Distance(contenedor1.plataforma.localPosition, contenedor2.plataforma.localPosition);

            if (distance <= activateDanioAt)
            {
                // Both damage objects must be off to switch on, and both must be on to switch off.
                // So each change happens once per crossing, not every frame.
                if (!contenedor1.danio.activeInHierarchy && !contenedor2.danio.activeInHierarchy)
                {
                    contenedor1.Pared.layer = 27;
                    contenedor2.Pared.layer = 27;
                    contenedor1.danio.SetActive(true);
                    contenedor2.danio.SetActive(true);
                }
            }
            else
            {
                if (contenedor1.danio.activeInHierarchy && contenedor2.danio.activeInHierarchy)
                {
                    contenedor1.Pared.layer = originalLayer; 
                    contenedor2.Pared.layer = originalLayer;
                    contenedor1.danio.SetActive(false);
                    contenedor2.danio.SetActive(false);
                }
            }
        }
    }
}

/// <summary>
/// One side of the crusher, serializable so its references can be set in the inspector. Pared and
/// the two station configs are private and filled by TrampaTrituradoraBase.
/// </summary>
[System.Serializable]
public class ContenedorTriturador
{
    public Transform plataforma;
    public Transform station1;
    public Transform station2;
    public GameObject danio;

    private GameObject pared;
    private PlatformConnectionConfigData station1Data;
    private PlatformConnectionConfigData station2Data;

    public GameObject Pared
    {
        get { return pared; }
        set { pared = value; }
    }
    public PlatformConnectionConfigData Station1Data
    {
        get { return station1Data; }
        set { station1Data = value; }
    }
    public PlatformConnectionConfigData Station2Data
    {
        get { return station2Data; }
        set { station2Data = value; }
    }
}
