/*
 * Keeps a persistent pool of effect prefabs loaded from Resources under RUTA. Awake instantiates
 * the counts listed in fillObjectsInfo. Each instance is renamed to its prefab name, parented
 * under the manager, given an efectoPelea component and left inactive. GetPooledObject hands out
 * the first inactive instance whose name matches; if none is free, it loads and instantiates
 * another and adds it. The pool therefore grows on demand and shrinks only through
 * CleanNullObjects. An object counts as free only by being inactive in the hierarchy, so callers
 * take one by activating it and give it back by deactivating it.
 */
using UnityEngine;
using System.Collections.Generic;

// ESTE SCRIPT MANEJA UN POOL PERSISTENTE. NO USAR ASSETS QUE SEAN INSTANCIADOS DESDE STAGES FUERA DE DONTDESTROYONLAOD
public class PoolFXManager : Singleton<PoolFXManager> {

    /// <summary>
    /// Prefix joined with each name for Resources.Load, so every name must match a prefab under a
    /// Resources/PoolFx folder.
    /// </summary>
    public const string RUTA = "PoolFx/";

    /// <summary>
    /// These strings are both the prefab file names and the keys that GetPooledObject compares
    /// against instance names.
    /// </summary>
    public const string MINDFX_FRONT_UPPERCUT = "MindFX-FierceUppercut";
    public const string MINDFX_FRONT_FIERCE = "MindFX-FrontFierce";
    public const string MINDFX_LOOP_ACTIVADO = "MindFX-Loop-activado";
    public const string MINDFX_POUND_LOOP = "MindFX-pound-Loop";
    public const string MINDFX_POUND_DESAPARECIDA = "MindFX-pund-desaparecida";
    public const string MINDFX_POUND_END = "MindFX-pund-End";
    public const string MINDFX_RANDALL = "MindFX-Randall";
    public const string MINDFX_STARTUP_SOLO = "MindFX-Startup -solo";
    public const string HIT_GOLPE_CHICO = "Hit-golpechico";
    public const string HIT_GOLPE_GRANDE = "Hit-golpegrande";
    public const string ONDA_PODER = "Onda-poder";
    public const string RAYO_CONTENEDOR = "RayoContenedor";
    public const string RAYO_CONTENEDOR_START = "RayoContenedorStart";
    public const string RAYO_CONTENEDOR_VERTICAL = "RayoContenedorVertical";
    public const string RAYO_CONTENEDOR_START_VERTICAL = "RayoContenedorStartVertical";
    public const string RAYO_TRIPLE = "RayoTriple";
    public const string RANDY_IK_CABECITA = "RandyIkCabecita";
    public const string RANDY_IK_SPIDER = "RandyIkSpider";
    public const string RANDY_IK_MINERO = "RandyIkMinero";
    public const string RANDY_IK_MINO = "RandyIkMino";
    public const string RANDY_IK_CHANGO = "RandyIkChango";
    public const string PROJECTILE_MINO_v2 = "ProjectileMinoObjectLoop_v2";
    public const string PROJECTILE_MINO_v3 = "ProjectileMinoObjectLoop_v3";
    public const string HDK_EXPLOSION_PROJECTILE_MINO = "HDK-ExplosionProjectileMino";
    public const string CARCELERO_BOMB = "CarceleroBomb";
    public const string TELEPORTFX_LAVAMAN = "TeleportFXlavaman";
    public const string TELEPORTFX_LAVAMAN_OUT = "TeleportFXlavamanOut";
    public const string REACCION_ENVENENAMIENTO = "reaccion-envenamiento";
    public const string EFECTO_GOLPE_PISO_AZUL = "EfectoGolpePiso_Azul";
    public const string PROYECTIL_MINO_ELECTRICIDAD = "ProyectilMinoElectricidad";
    public const string PROYECTIL_CABECITA_ELECTRICIDAD = "ProyectilCabecitaElectricidad";
    public const string EFECTO_GOLPE_PISO_ROJONEGRO = "EfectoGolpePiso_RojoNegro";
    public const string EFECTO_REGENERACION_VIDA = "EfectoRegeneracionVida";
    public const string HIT_GOLPE_FUERTE_ENEMIGO = "HitGolpeFuerteEnemigo";
    public const string STAGEFX_TELETRANSPORTADO = "EfectoTeletransportado";
    public const string EFECTO_FIRE_PILLAR = "EfectoFirePillar";
    public const string CHICA_PUNK_CRASH = "ChicaPunkCrash";
    public const string EFECTO_TELETRANSPORTACION = "EfectoTeleporterEnemigos";
    public const string EFECTO_MUERTE_ALMA = "EfectoMuerteAlma";
    public const string EFECTO_RANDALL_PARRY_SHIELD = "EfectoRandallParryShield";
    public const string REACCION_FUEGO = "reaccion-fuego";

    /// <summary>
    /// Scratch reference to the last loaded prefab, shared by Fill and GetPooledObject and cleared
    /// at the end of Fill.
    /// </summary>
    GameObject pooledObject;
    List<GameObject> pooledObjects;

    /// <summary>
    /// The list must exist before FillPool adds to it, and filling in Awake puts the instances in
    /// place before any Start method runs in the same scene load.
    /// </summary>
    private void Awake() {
        pooledObjects = new List<GameObject>();
        FillPool();
    }

    private void FillPool() {
        List<PooledObject> objectsInfo = fillObjectsInfo();
        Fill(objectsInfo);
    }

    // Elimina objetos nulos de la lista de pooledObjects
    public void CleanNullObjects(){
        // Destroyed Unity objects compare equal to null, so this catches entries destroyed
        // elsewhere. The i-- re-checks the index that the removal shifted the next entry into.
        for (int i = 0; i < pooledObjects.Count; i++) {
            if (pooledObjects[i] == null) {
                pooledObjects.Remove(pooledObjects[i]);
                i--;
            }
        }
    }

    //Recibe un array de PooledObjects y a cada uno lo instancia y lo guarda en pooledObjects,
    //el tamaño del array de pooledObjects es la suma de 'Cantidad' del array de PooledObject
    private void Fill(List<PooledObject> objectsInfo) {
        for (int i = 0; i < objectsInfo.Count; i++) {
            PooledObject pObject = objectsInfo[i];
            // A Cantidad of 0 still loads the prefab but creates no instances.
            pooledObject = Resources.Load(RUTA + pObject.Name, typeof(GameObject)) as GameObject;
            for (int j = 0; j < pObject.Cantidad; j++)
            {
                GameObject op = (GameObject)GameObject.Instantiate(pooledObject);
                // Renaming drops Unity's "(Clone)" suffix so the name comparison in
                // GetPooledObject matches.
                op.name = pObject.Name;
                op.transform.parent = this.transform;
                // Each pooled instance ends up with an efectoPelea, which is added only when the
                // prefab lacks one.
                if (op.GetComponent<efectoPelea>() == null) {
                    op.AddComponent<efectoPelea>();
                }
                // Deactivated so the search in GetPooledObject treats it as free.
                op.SetActive(false);
                pooledObjects.Add(op);
            }
        }
        pooledObject = null;
    }

    //Busca en pooledObjects un objeto inactivo con ese nombre; si no hay, carga el prefab,
    //lo instancia y lo guarda en la lista pooledObjects
    public GameObject GetPooledObject(string name)
    {
        // Null or empty names return null without searching or loading.
        if (string.IsNullOrEmpty(name)) {
            return null;
        }
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            // Destroyed entries are only skipped here; CleanNullObjects is what removes them from
            // the list.
            if (pooledObjects[i] == null) {
                continue;
            }
            // The first match wins, so with several free instances the earliest in the list is
            // reused.
            if (pooledObjects[i].name == name && !pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }
        try
        {
            // For a missing prefab the cast yields a null reference, Equals then throws
            // NullReferenceException, and the catch returns null, so an unknown name gives null.
            pooledObject = Resources.Load(RUTA + name, typeof(GameObject)) as GameObject;
            if (pooledObject.Equals(null)) {
                return null;
            }
        }
        catch (System.NullReferenceException)
        {
                return null;
        }
        // The new instance is not deactivated here, so it is returned in the prefab's saved active
        // state. While active it is not picked by the search above.
        GameObject op = (GameObject)GameObject.Instantiate(pooledObject);
        op.name = name;
        op.transform.parent = this.transform;
        // Adding it to the list lets later calls reuse it, growing the pool beyond the preloaded
        // count.
        pooledObjects.Add(op);
        if (op.GetComponent<efectoPelea>() == null) {
            op.AddComponent<efectoPelea>();
        }
        return op;
    }

    //Devuelve los prefabs que se cargan desde RUTA y la cantidad de instancias de cada uno
    private List<PooledObject> fillObjectsInfo() {
        // These 41 entries create 119 instances at startup. Raising a count preallocates more,
        // while a name left out here is still served lazily by GetPooledObject on first request.
        List<PooledObject> pool = new List<PooledObject>();
        pool.Add(new PooledObject(MINDFX_FRONT_UPPERCUT, 3));
        pool.Add(new PooledObject(MINDFX_FRONT_FIERCE, 3));
        pool.Add(new PooledObject(MINDFX_LOOP_ACTIVADO, 3));
        pool.Add(new PooledObject(MINDFX_POUND_LOOP, 3));
        pool.Add(new PooledObject(MINDFX_POUND_DESAPARECIDA, 3));
        pool.Add(new PooledObject(MINDFX_POUND_END, 3));
        pool.Add(new PooledObject(MINDFX_RANDALL, 3));
        pool.Add(new PooledObject(MINDFX_STARTUP_SOLO, 3));
        pool.Add(new PooledObject(HIT_GOLPE_CHICO, 8));
        pool.Add(new PooledObject(HIT_GOLPE_GRANDE, 8));
        pool.Add(new PooledObject(ONDA_PODER, 3));
        pool.Add(new PooledObject(RAYO_CONTENEDOR, 1));
        pool.Add(new PooledObject(RAYO_CONTENEDOR_START, 1));
        pool.Add(new PooledObject(RAYO_CONTENEDOR_VERTICAL, 1));
        pool.Add(new PooledObject(RAYO_CONTENEDOR_START_VERTICAL, 1));
        pool.Add(new PooledObject(RAYO_TRIPLE, 1));
        pool.Add(new PooledObject(PROJECTILE_MINO_v2, 2));
        pool.Add(new PooledObject(PROJECTILE_MINO_v3, 2));
        pool.Add(new PooledObject(HDK_EXPLOSION_PROJECTILE_MINO, 5));
        pool.Add(new PooledObject(CARCELERO_BOMB, 5));
        pool.Add(new PooledObject(TELEPORTFX_LAVAMAN, 1));
        pool.Add(new PooledObject(TELEPORTFX_LAVAMAN_OUT, 1));
        pool.Add(new PooledObject(REACCION_ENVENENAMIENTO, 1));
        pool.Add(new PooledObject(EFECTO_GOLPE_PISO_AZUL, 1));
        pool.Add(new PooledObject(PROYECTIL_MINO_ELECTRICIDAD, 1));
        pool.Add(new PooledObject(PROYECTIL_CABECITA_ELECTRICIDAD, 3));
        pool.Add(new PooledObject(EFECTO_GOLPE_PISO_ROJONEGRO, 1));
        pool.Add(new PooledObject(EFECTO_REGENERACION_VIDA, 3));
        pool.Add(new PooledObject(RANDY_IK_CABECITA, 1));
        pool.Add(new PooledObject(RANDY_IK_SPIDER, 1));
        pool.Add(new PooledObject(RANDY_IK_MINERO, 1));
        pool.Add(new PooledObject(RANDY_IK_MINO, 1));
        pool.Add(new PooledObject(RANDY_IK_CHANGO, 1));
        pool.Add(new PooledObject(HIT_GOLPE_FUERTE_ENEMIGO, 6));
        pool.Add(new PooledObject(STAGEFX_TELETRANSPORTADO, 10));
        pool.Add(new PooledObject(EFECTO_FIRE_PILLAR, 5));
        pool.Add(new PooledObject(CHICA_PUNK_CRASH, 3));
        pool.Add(new PooledObject(EFECTO_TELETRANSPORTACION, 6));
        pool.Add(new PooledObject(EFECTO_MUERTE_ALMA, 6));
        pool.Add(new PooledObject(EFECTO_RANDALL_PARRY_SHIELD, 3));
        pool.Add(new PooledObject(REACCION_FUEGO, 1));
        return pool;
    }

}

// Clase para manejar el pool y trackear el nombre del prefab y la cantidad a instanciar
public class PooledObject{
    private string name;
    private int cantidad;

    /// <summary>
    /// Cantidad defaults to 1, so an entry without a count preloads a single instance.
    /// </summary>
    public PooledObject(string name, int cantidad = 1){
        Name = name;
        Cantidad = cantidad;
    }

    public string Name {
        get { return name; }
        set { name = value; }
    }

    public int Cantidad
    {
        get { return cantidad; }
        set { cantidad = value; }
    }

}
