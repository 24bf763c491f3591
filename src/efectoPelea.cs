/*
 * Records a fight effect's world position, scale and parent, unless usePosAsigned keeps the
 * inspector values. The restart methods reparent it under the PoolFXManager instance and restore
 * those values, optionally deactivating it.
 */
using UnityEngine;
/// <summary>
/// Controlador de Fx de animaciones de pelea.
/// </summary>
public class efectoPelea : MonoBehaviour {

    public Transform goParent;
    public Vector3 pos; 
    public Vector3 rot;
    public Vector3 sca;

    /* Data de Testeo de personaje */
    public bool usePosAsigned;

    public void savePropertiesOriginal()
    {
        if (!usePosAsigned)
        {
            pos = this.transform.position;
            sca = this.transform.localScale;
            goParent = this.transform.parent;
        }

    }

    public void Restart()
    {          

        this.transform.parent = Singleton<PoolFXManager>.Instance.transform;//new parent
        
            // World position is restored after reparenting, so the new parent does not shift it,
            // while the scale is applied relative to the new parent.
            transform.position = pos;
            transform.localScale = sca;
       

    }

    public void RestartNoTransform()
    {
    }

    public void DisabledAndRestart()
    {
        this.transform.parent = Singleton<PoolFXManager>.Instance.transform;//new parent

            transform.position = pos;
            transform.localScale = sca;
        gameObject.SetActive(false);

    }
}
