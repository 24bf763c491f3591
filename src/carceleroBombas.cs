using UnityEngine;

/// <summary>
/// Script Para lanzar bomba desde Carceleros
/// </summary>
public class carceleroBombas : MonoBehaviour
{
    public Transform Target;
    public GameObject _Projectile;

    // Update is called once per frame
    void Update()
    {
        // Throws a pooled bomb from this transform toward where Target is at the moment of
        // pressing. Later target movement is not followed.
        if (RandallInputManager.Instance.CharacterActions.super.WasPressed)
        {
           GameObject obj = PoolFXManager.Instance.GetPooledObject("CarceleroBomb");

            obj.SetActive(true);
            obj.GetComponent<bombaCarcelero>().init(Target.position, transform.position);
        }
    }
}
