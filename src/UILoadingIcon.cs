using UnityEngine;

/// <summary>
/// Scene-persistent loading spinner. Show and hide timing comes from UIShowIcon.
/// </summary>
public class UILoadingIcon : UIShowIcon
{
	private static UILoadingIcon smInstance = null;
	public static UILoadingIcon Instance{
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
		
		// Instance always points at the first icon to wake. It starts hidden and is shown on
		// demand through ShowIcon.
		smInstance = this;
		GameObjectUtils.SafeSetActive(gameObject, false);
		//aqui se desactiva para que no destruya el don't destroy on load
		DontDestroyOnLoad(gameObject);
		//lo ponemos como don't destroy on load para usarlo en el siguiente nivel
	}
}
