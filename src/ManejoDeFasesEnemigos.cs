using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

/// <summary>
/// Switches behaviour profiles and attack sensors as life falls to each phase's
/// VidaParaIniciarFase.
/// </summary>
public class ManejoDeFasesEnemigos : MonoBehaviour {


    [System.Serializable]
    public class FasesDelEnemigo
    {
        public bool faseHecha;
        public bool estaActiva;
        public int numeroDeFase;
        public float VidaParaIniciarFase;
        public PerfilPrefab_SearchAndAttack ComportamientoParaFase;
    }

    public List<FasesDelEnemigo> listaDeFases = new List<FasesDelEnemigo>();

    public BehaviourSystem behaviourSystem;
    public EnemyControllerBasico enemyControllerBasico;
    public int faseActual;
    public int siguienteFase;
    
    public float currentLife;
    public float maxLife;
    public bool ignoreUpdate;

    private EnemyStateControllerBase _botController;

    public EnemyStateControllerBase botController
    {
        get { return _botController; }
        set { _botController = value; }
    }

    // Use this for initialization
    void Awake ()
    {
        botController = GetComponent<EnemyStateControllerBase>();
        // The first phase starts done and active, so Update never selects index 0 and i - 1 never
        // goes below zero. Unless the first numeroDeFase is 0, it differs from faseActual 0, so
        // the first initialised Update applies its profiles.
        if (listaDeFases != null && listaDeFases.Count > 0)
        {
            listaDeFases[0].estaActiva = true;
            listaDeFases[0].faseHecha = true;
            siguienteFase = listaDeFases[0].numeroDeFase;
            faseActual = 0;
        }
    }

    void Start ()
    {
        currentLife = botController.bodyController.LifeGauge.CurrentValue;
        maxLife = botController.bodyController.LifeGauge.CurrentMaxValue;
    }
	
	// Update is called once per frame
	void Update ()
    {

        if (!botController.EnemigoInicializado)
        {
            return;
        }

        if (ignoreUpdate || !botController.EnemigoInicializado) { return; }
        currentLife = botController.bodyController.LifeGauge.CurrentValue;

        if (listaDeFases != null)
        {
            for (int i = 0; i < listaDeFases.Count; i++)
            {
                // If one frame's damage crosses several thresholds, all of them are marked done
                // and the last qualifying entry in the list sets siguienteFase.
                if (currentLife <= listaDeFases[i].VidaParaIniciarFase && !listaDeFases[i].estaActiva && !listaDeFases[i].faseHecha)
                {
                    listaDeFases[i].estaActiva = true;
                    listaDeFases[i].faseHecha = true;
                    listaDeFases[i - 1].estaActiva = false;
                    siguienteFase = listaDeFases[i].numeroDeFase;
                }
            }
        }

        if (faseActual != siguienteFase)
        {
            faseActual = siguienteFase;
            botController.SetGeneralState(AwarenessLevel.Communicating);
            // numeroDeFase is used as a 1-based list position, so phase 1 loads entry 0.
            cambiarPrefabs(faseActual-1);
            // The enemy stays in Communicating for 1 s while the new profiles take over.
            StartCoroutine("activaBehaviour");  
        }

    }

    /// <summary>
    /// faseACambiar is a list index. Sensors are replaced only when the phase has attack profiles,
    /// and otherwise the old ones stay. The count is taken before removal because RemoveAt shrinks
    /// the list. Destroy takes effect at the end of the frame, but the list entry is removed at
    /// once.
    /// </summary>
    public void cambiarPrefabs(int faseACambiar)
    {
        // ============ CODIGO PARA CAMBIOS EN EL PERFIL DE BUSQUEDAXATAQUE =============
        if (listaDeFases[faseACambiar].ComportamientoParaFase.BUSQUEDA != null)
        {
            behaviourSystem.PerfilPrefabBusqueda = listaDeFases[faseACambiar].ComportamientoParaFase.BUSQUEDA;
        }

       
        // ============ CODIGO PARA CAMBIOS EN EL PERFIL DE PATRULLAJE ==============
        if (listaDeFases[faseACambiar].ComportamientoParaFase.PATRULLAJE != null)
        {
           behaviourSystem.PerfilPrefabPatrullaje = listaDeFases[faseACambiar].ComportamientoParaFase.PATRULLAJE;
        }

        // A null search or patrol profile keeps the current one, and this call runs either way.
        behaviourSystem.UpdateProperties(behaviourSystem.PerfilPrefabBusqueda, behaviourSystem.PerfilPrefabPatrullaje, true);

        // ============ CODIGO PARA CAMBIOS EN LOS TRIGGERBOX/ATAQUE PARTICULAR ==============
        // Verficando si existen perfiles de ataque
        if (listaDeFases[faseACambiar].ComportamientoParaFase.ColeccionPerfiles != null && listaDeFases[faseACambiar].ComportamientoParaFase.ColeccionPerfiles.Count > 0)
        {
            // ------------ PASO 1  BORRANDO TRIGGERS ANTERIORES -----------
            // Tomar cantidad actual de ataques particulares
            int companyLength = botController.ProximitySensorCollection.Count;

            // Quitar ataques uno por uno desde el primero
            for (int i=0; i < companyLength; i++)
            {
                // Destruir hijo de la lista
                Destroy(botController.ProximitySensorCollection[0].gameObject);

                // Eliminar referencia del mismo BotSensorProximity de la lista
                botController.ProximitySensorCollection.RemoveAt(0);
            }

            // -------------- PASO 2 CREANDO TRIGGERS CON PERFILES ---------
            // Recorriendo y creando cada perfil asignado en el perfil padre
            for (int i = 0; i < listaDeFases[faseACambiar].ComportamientoParaFase.ColeccionPerfiles.Count; i++)
            {
                // Creando nuevo GameObject
                GameObject go = new GameObject();

                // Inicializando propiedades del TriggerBox
                go.transform.parent = botController.SensorAnchor;
                go.name = listaDeFases[faseACambiar].ComportamientoParaFase.ColeccionPerfiles[i].PerfilAtaque.SensorType.ToString();

                // Writes z into the profile entry itself, so the change stays on that entry for
                // later phase switches.
                listaDeFases[faseACambiar].ComportamientoParaFase.ColeccionPerfiles[i].TriggerPosition.z = -0.6f;
                go.transform.localPosition = listaDeFases[faseACambiar].ComportamientoParaFase.ColeccionPerfiles[i].TriggerPosition; //El trigger lateral se crea tomando de base 5, 1, .01 como vlores maximos. Si se quiere usa este valor se matiene (De modo que si quiero un trigger mas lejano siempre llamar en PerfilPrefabAtaque.triggerposition)
                go.transform.localScale = listaDeFases[faseACambiar].ComportamientoParaFase.ColeccionPerfiles[i].TriggerScale; //El trigger lateral se crea tomando de base 5, 1, .01 como vlores maximos. Si se quiere usa este valor se matiene (De modo que si quiero un trigger mas lejano siempre llamar en PerfilPrefabAtaque.triggerscale)

                // Inicializando propiedades del Rigidbody
                go.AddComponent<Rigidbody>();
                // The Rigidbody lets trigger events fire even against colliders without one.
                // Gravity off keeps it from falling.
                go.GetComponent<Rigidbody>().useGravity = false;
                go.GetComponent<Rigidbody>().isKinematic = false;

                // Inicialiando propeidades del BoxColider
                Vector3 collidersize = new Vector3(1f, 1f, 0.5f);
                go.AddComponent<BoxCollider>();
                // The trigger's final size is this size multiplied by TriggerScale.
                go.GetComponent<BoxCollider>().size = collidersize;
                go.GetComponent<BoxCollider>().isTrigger = true;

                // Inicializando propiedades del BotSensorProximity
                go.AddComponent<BotSensorProximity>();
                BotSensorProximity nuevoRespondedorTrigger = go.GetComponent<BotSensorProximity>();
                nuevoRespondedorTrigger.PerfilPrefabAtaque = listaDeFases[faseACambiar].ComportamientoParaFase.ColeccionPerfiles[i].PerfilAtaque;
                nuevoRespondedorTrigger.SetProperties(botController);

                // Agregando el sensor recien creado a la lista de sensores del bot
                botController.ProximitySensorCollection.Add(nuevoRespondedorTrigger);

                go.SetActive(true);
            }

        }
    }


    
    IEnumerator activaBehaviour()
    {
        yield return new WaitForSeconds(1);
        botController.SetGeneralState(AwarenessLevel.EnemyActive);
    }

}
