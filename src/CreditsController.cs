/*
 * Edit-time sprite selection for a credits pickup worth 10, 50 or 100.
 */
using UnityEngine;

/// <summary>
/// Editor-only: keeps the sprite and val in step with cantidad. Value is the amount cantidad names.
/// </summary>
[ExecuteInEditMode]
public class CreditsController : MonoBehaviour {

    public Sprite creditos_10;
    public Sprite creditos_50;
    public Sprite creditos_100;
    public CantidadCreditos cantidad;
    public SpriteRenderer spriteactual;
    float val;

    public float Value
    {
        // Derived from cantidad alone on every read. For example, Cincuenta gives 50, and any
        // value other than Cien or Cincuenta gives 10.
        get
        { return cantidad == CantidadCreditos.Cien ? 100 : cantidad == CantidadCreditos.Cincuenta ? 50 : 10; }
        // Stores into val, which the getter does not read.
        set
        { val = value; }
    }

	void Update () 
	{
        if (!Application.isPlaying && spriteactual != null)
        {
           // There is no default case, so a cantidad outside these three leaves the sprite
           // unchanged.
           switch(cantidad)
           {
              case( CantidadCreditos.Diez):
               if (spriteactual.sprite != creditos_10)
               {
                   spriteactual.sprite = creditos_10;
                   val = 10;
               }
               break;
              case( CantidadCreditos.Cincuenta):
                   if (spriteactual.sprite != creditos_50)
                   {
                       spriteactual.sprite = creditos_50;
                       val = 50;
                   }
                   break;
              case( CantidadCreditos.Cien):
                   if (spriteactual.sprite != creditos_100)
                   {
                       spriteactual.sprite = creditos_100;
                       val = 100;
                   }
                   break;
           }
        }
	}
}
