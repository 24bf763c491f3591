/*
 * Keeps pools of enemy and projectile instances, loaded from Resources by class name and parented
 * under this object. The Get methods remove and return the first pooled instance whose MyClass
 * matches, or create a new one when none matches. The Return methods park an instance back under
 * the pool and add it to the list. GetEnemyForCloning is different: it leaves its match in the
 * pool and adds any new instance to it. Start creates both lists, so it must run before any Get or
 * Return call.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Object = UnityEngine.Object;


public class EnemyPoolController : MonoBehaviour
{
    /// <summary>
    /// Each entry's RequestedClass is turned into a string and used as the Resources path, so a
    /// prefab with exactly that name must exist.
    /// </summary>
    public List<PreloadedEnemy> EnemyRequestList = new List<PreloadedEnemy>();
    private List<EnemyStateControllerBase> _enemyPoolCollection;

    public List<EnemyStateControllerBase> EnemyPoolCollection
    {
        get { return _enemyPoolCollection; }
        set { _enemyPoolCollection = value; }
    }

    public List<PreloadedProjectile> ProjectileRequestList = new List<PreloadedProjectile>();
    private List<ProjectileController> _projectilePoolCollection;
    public List<ProjectileController> ProjectilePoolCollection
    {
        get { return _projectilePoolCollection; }
        set { _projectilePoolCollection = value; }
    }
    
    private GameObject enemy, projectile;
   


    /// <summary>
    /// Preloads Quantity instances of each requested enemy at the pool position, with audio muted
    /// on each copy. Requested projectiles are made and pooled as ReturnProjectileToPool does.
    /// </summary>
    void Start ()
	{
        _enemyPoolCollection = new List<EnemyStateControllerBase>();
        _projectilePoolCollection = new List<ProjectileController>();
	    Vector3 poolPos = transform.position;
	    for (int a = 0; a < EnemyRequestList.Count; a++)
	    {
	        PreloadedEnemy requestedEnemy = EnemyRequestList[a];
            for (int i = 0; i < requestedEnemy.Quantity; i++)
            {
                // Every copy is made at the pool's position and rotation and kept as a child of
                // the pool.
                enemy =
                    (GameObject) Instantiate(Resources.Load(requestedEnemy.RequestedClass.ToString()),
                        poolPos, this.transform.rotation);
                enemy.transform.parent = this.transform;

                _enemyPoolCollection.Add(enemy.GetComponent<EnemyStateControllerBase>());

                // Only these preloaded enemies are renamed and muted; enemies created later by the
                // Get methods are not changed this way.
                enemy.GetComponent<EnemyStateControllerBase>().body.name = "DUMMY";
                enemy.GetComponent<EnemyStateControllerBase>().bodyController._randall.name = "DUMMY2";
                enemy.GetComponent<EnemyStateControllerBase>().bodyController.audiosActive = false;


            }
	    }
	    for (int a = 0; a < ProjectileRequestList.Count; a++)
	    {
            for (int i = 0; i < ProjectileRequestList[a].Quantity; i++)
            {
                // Routing new projectiles through ReturnProjectileToPool parents and lists them
                // exactly like returned ones.
                ReturnProjectileToPool((GameObject) Instantiate(Resources.Load(ProjectileRequestList[a].RequestedClass.ToString()),
                    poolPos, this.transform.rotation));
            }
	    }
        
	}

    public void ReturnProjectileToPool(GameObject returnedProjectile)
    {
        returnedProjectile.transform.parent = this.transform;
        // Returned projectiles are placed at the world origin, not at the pool position used for
        // enemies.
        returnedProjectile.transform.position = new Vector3(0, 0, 0);
        var projectileController = returnedProjectile.GetComponent<ProjectileController>();       
        _projectilePoolCollection.Add(projectileController);
    }

    /// <summary>
    /// Linear search for the first match. With no match, a new instance is made at the pool
    /// position and returned without being listed; it joins the pool only once it is returned.
    /// </summary>
    public GameObject GetProjectile(ProjectileClass requestedClass)
    {
        projectile = null;
        int id = 0;
        for (int i = 0; i < _projectilePoolCollection.Count; i++)
        {
            if (_projectilePoolCollection[i].MyClass == requestedClass)
            {
                projectile = _projectilePoolCollection[i].gameObject;
                id = i;
                break;
            }
        }
        if (projectile != null)
        {
            // Removing the entry means the same object cannot be handed out twice until it is
            // returned.
            _projectilePoolCollection.RemoveAt(id);
            return projectile;
        }

        Vector3 poolPos = transform.position;
        
        projectile = (GameObject)Instantiate(Resources.Load(requestedClass.ToString()),
            poolPos, this.transform.rotation);
        return projectile;
    }

    /// <summary>
    /// Moves both the root and its body object to the pool position; there is no duplicate check,
    /// so returning an enemy twice lists it twice.
    /// </summary>
    public void ReturnEnemyToPool(GameObject returnedEnemy)
    {
        returnedEnemy.transform.parent = this.transform;
        returnedEnemy.transform.position = this.transform.position;
        EnemyStateControllerBase retEnem = returnedEnemy.GetComponent<EnemyStateControllerBase>();
        retEnem.body.transform.position = this.transform.position;
        _enemyPoolCollection.Add(retEnem);        
    }

    /// <summary>
    /// Returns a template without removing it: the first match has its body snapped back onto its
    /// root and stays in the pool, so repeated calls return the same object. A new instance made
    /// when nothing matches is also added to the pool.
    /// </summary>
    public GameObject GetEnemyForCloning(EnemyClass requestedClass)
    {
        GameObject enemyObject = null;
        for (int i = 0; i < _enemyPoolCollection.Count; i++)
        {
            if (_enemyPoolCollection[i].MyClass == requestedClass)
            {
                _enemyPoolCollection[i].body.transform.position =
                    _enemyPoolCollection[i].gameObject.transform.position;
                enemyObject = _enemyPoolCollection[i].gameObject;
                break;
            }
        }
        if (enemyObject != null)
        {            
            return enemyObject;
        }
        enemyObject =
                    (GameObject)Instantiate(Resources.Load(requestedClass.ToString()),
                    this.transform.position, this.transform.rotation);        
        _enemyPoolCollection.Add(enemyObject.GetComponent<EnemyStateControllerBase>());
        return enemyObject;

    }

    /// <summary>
    /// Works like GetProjectile: the match is removed from the pool, and a newly created enemy is
    /// not listed until it is returned.
    /// </summary>
    public GameObject GetEnemy(EnemyClass requestedClass)
    {
        enemy = null;
        int id = 0;
        for (int i = 0; i < _enemyPoolCollection.Count; i++)
        {
            if (_enemyPoolCollection[i].MyClass == requestedClass)
            {
                enemy = _enemyPoolCollection[i].gameObject;
                id = i;
                break;
            }            
        }
        if (enemy != null)
        {
            _enemyPoolCollection.RemoveAt(id);
            return enemy;
        }
        
        Vector3 poolPos = transform.position;

        enemy = (GameObject)Instantiate(Resources.Load(requestedClass.ToString()),
            poolPos, this.transform.rotation);
        return enemy;
    }
}
