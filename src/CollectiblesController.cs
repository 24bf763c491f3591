/*
 * Keeps a collectible's shown sprite matching its `tipo` while the scene is edited. It also sets a
 * numeric id from 1 to 6 for that kind of item. Nothing runs in play mode, where ID is only read
 * or set through the property.
 */
using UnityEngine;

/// <summary>
/// Runs Update in the editor so the sprite follows an inspector change of tipo without entering
/// play mode.
/// </summary>
[ExecuteInEditMode]
public class CollectiblesController : MonoBehaviour {

    public Sprite coleccionable_presscard;
    public Sprite coleccionable_newspaper;
    public Sprite coleccionable_bag;
    public Sprite coleccionable_totem;
    public Sprite coleccionable_lavamanpic;
    public Sprite keys;
    public RandallCharItems tipo;
    public SpriteRenderer spriteactual;
    /// <summary>
    /// Written only when the sprite is actually swapped. If the sprite already matches tipo, id
    /// keeps whatever value it held before.
    /// </summary>
    int id;

    public int ID
    {
        get
        { return id; }
        set
        { id = value; }
    }

	void Update () 
	{
        // The check on isPlaying limits the swap to edit time, and the null check skips objects
        // with no renderer assigned.
        if (!Application.isPlaying && spriteactual != null)
        {
            switch (tipo)
            {
                case (RandallCharItems.FotoPrensa):
                    if (spriteactual.sprite != coleccionable_presscard)
                    {
                        spriteactual.sprite = coleccionable_presscard;
                        id = 1;
                    }
                    break;
                case (RandallCharItems.Periodico):
                    if (spriteactual.sprite != coleccionable_newspaper)
                    {
                        spriteactual.sprite = coleccionable_newspaper;
                        id = 2;
                    }
                    break;
                case (RandallCharItems.FotoRandall):
                    if (spriteactual.sprite != coleccionable_bag)
                    {
                        spriteactual.sprite = coleccionable_bag;
                        id = 3;
                    }
                    break;
                case (RandallCharItems.Totem):
                    if (spriteactual.sprite != coleccionable_totem)
                    {
                        spriteactual.sprite = coleccionable_totem;
                        id = 4;
                    }
                    break;
                case (RandallCharItems.FotoLavaman):
                    if (spriteactual.sprite != coleccionable_lavamanpic)
                    {
                        spriteactual.sprite = coleccionable_lavamanpic;
                        id = 5;
                    }
                    break;
                // Any tipo not listed above, including any added enum value, shows the keys sprite
                // and gets id 6.
                default:
                    if (spriteactual.sprite != keys)
                    {
                        spriteactual.sprite = keys;
                        id = 6;
                    }
                    break;
            }
        }
	}
}
