using UnityEngine;

/// <summary>
/// Same pattern as the loading icon but with its own static field, so one saving icon and one
/// loading icon exist side by side.
/// </summary>
public class UISavingIcon : UIShowIcon
{
    private static UISavingIcon smInstance = null;
    public static UISavingIcon Instance{
        get { return smInstance;}
    }

	protected void Awake() {
		//He creado este singleton para mostrar un spinner de "cargando" mientras estamos cargando
		//El problema llega cuando un frame a su vez llama al cargando, si tratas de poner
		//un nuevo cargando como hijo el gameObject que esta inactivo mostraria un error en consola
		//y no se haria nada
		
		//Para este momento, llega el loading icon hijo a cargar algo, y usa el singleton para
		//Comenzar un nuevo llamado al loadFrame, y este a su vez encuentra otro instancia del LoadingIcon
		if(smInstance != null)
		{
			DestroyObject(gameObject);
			//se destruye esta instancia, porque ya existe una mas
			return;
		}
		
		// Instance always points at the first saving icon to wake. It starts hidden until
		// ShowIcon.
		smInstance = this;
		GameObjectUtils.SafeSetActive(gameObject, false);
		//aqui se desactiva para que no destruya el don't destroy on load
		DontDestroyOnLoad(gameObject);
		//lo ponemos como don't destroy on load para usarlo en el siguiente nivel
	}
}
