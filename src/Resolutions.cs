using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;

/// <summary>
/// Sorts the available screen resolutions by aspect ratio, restores the saved resolution and sets
/// the main camera's field of view from the current aspect. Most state is static so other scripts
/// can read it without a reference.
/// </summary>
public class Resolutions: MonoBehaviour
{
	public Resolution[] listOfResolutions;  
  	public static List<string> resolutions = new List<string>(); //All resolutions  
    public static List<string> resolutions169 = new List<string>(); // 16:9 resolutions  
	public static List<string> resolutions1610 = new List<string>();// 16:10 resolutions 
	public static List<string> resolutions32 = new List<string>(); // 3:2 resolutions  
    public static List<string> resolutions43 = new List<string>();  // 4:3 resolutions 
	public static List<string> resolutions54 = new List<string>();  // 5:4 resolutions 
	
	public static List<string> resolucionesAceptables = new List<string>(); // lista de las resoluciones aceptables en el juego
	 
	 // fullscreen/windowed  
     public static bool Windowed
	 {  		 
		get{return !fullScreen;  }		  
		set 
		{
			// Setting it flags apply, so the next Update calls Screen.SetResolution.
			apply = true;  
			fullScreen = !value;  
   		}
  	}	  
  	public static bool fullScreen;  
  	public static bool apply;  
  
    public static string NewAspectRatio
    {  
		set 
		{  
			// Holds a "WxH" string, not a ratio. Setting it also flags apply.
			apply = true;  
			newAspectRatio = value;  
		}  
  	}  
  	public int resolutionNumber;  
	
	public static float currentCameraSize
	{
		get {return CurrentCameraSize;}
		set {CurrentCameraSize = value;}
	}	
  	public static string currentResolution
	{    
		get { return Screen.width + "x" + Screen.height; }  
	}
  	static Camera camara;    
  	public static float camaraAspectAux;


	public static bool isPanning;//habilita la reasignacion de valores
  	public static float puzzleSettingValue;
  	public static float CurrentCameraSize;  
  	public float initialCameraSize;//Camara inicial
  	public static float InitialCameraSize;//Camara inicial
	

	/// <summary>
	/// One factor per aspect index in resolutionValues. Awake copies it into cameraSizesList, so it
	/// needs at least five entries.
	/// </summary>
	private float[] adjustList = new float[] { 1.0f, 1.1091f, 1.18182f, 1.33091f, 1.4182f };

	/// <summary>
	/// Same order as the per-ratio lists: 16:9, 16:10, 3:2, 4:3, 5:4. These indexes line up with
	/// adjustList and cameraSizesList.
	/// </summary>
	private static float[] resolutionValues = new float[] { 1.7777778f, 1.6f, 1.5f, 1.3333334f, 1.25f };


	private static float[] cameraSizesList = new float[5];

  	private static string newAspectRatio;//aspect ratio to change  
  	static bool waitToUpdate; 
 	public static string baseResolution;

	public string resolutionNumberString = "0";
	public string aspect = string.Empty;
	public int resolutionValue = -1;


	void Awake() 
	{   
		InitialCameraSize = initialCameraSize;
		currentCameraSize = initialCameraSize;

		waitToUpdate = false;

		for (int i = 0; i < cameraSizesList.Length; i++)
		{
			cameraSizesList[i] = adjustList[i];
		}	
		
   		puzzleSettingValue = 1.0f;
		camara = Camera.main;
		camaraAspectAux = 0.0f;
		isPanning = false;
		apply = false;
		listOfResolutions = Screen.resolutions;

		// A stored 0, or no key at all, means full screen.
		fullScreen = PlayerPrefs.GetInt("Globals/Screen/Windowed", 0) == 0;

		resolutions = new List<string>();
		resolutions169.Clear();
		resolutions1610.Clear();
		resolutions32.Clear();
		resolutions43.Clear();
		resolutions54.Clear();
		resolucionesAceptables.Clear();
		
		foreach(Resolution resolution in listOfResolutions)//Evalua posibles resoluciones
		{			
			resolutions.Add((resolution.width + "x" + resolution.height).ToString());
			
			// Float division: 1920x1080 gives 1.7777778, index 0. Ratios matching none of the five
			// also land in the 16:9 list.
			listOfResolutionsList((float)resolution.width/ (float)resolution.height, (resolution.width + "x" + resolution.height).ToString());
		}
		// Ratios are added in this fixed order, skipping empty ones, and getResolutions indexes
		// into that order.
		if(resolutions169.Count>0)
			resolucionesAceptables.Add("16:9");
		if(resolutions1610.Count>0)
			resolucionesAceptables.Add("16:10");
		if(resolutions32.Count>0)
			resolucionesAceptables.Add("3:2");
		if(resolutions43.Count>0)
			resolucionesAceptables.Add("4:3");
		if(resolutions54.Count>0)
			resolucionesAceptables.Add("5:4");
		if (listOfResolutions.Length > 0)//Establece la resolucion inicial
		{
			newAspectRatio = PlayerPrefs.GetString("Globals/Screen/Resolution", String.Empty);

			// With no saved resolution the current screen size is kept and the lookup below is
			// skipped.
			if(newAspectRatio.Equals(String.Empty))
			{
     			newAspectRatio = Screen.width + "x" + Screen.height;
				return;
			}

			// Used when the saved size is not listed. If it matches several entries, the last
			// match wins.
			resolutionNumber = listOfResolutions.Length-1; //Full screen resolution limit

			string dimension = string.Empty;
			int counter = 0;
			foreach(Resolution resolution in listOfResolutions)//Evalua posibles resoluciones
			{
				dimension = (resolution.width + "x" + resolution.height).ToString();
				if(dimension.Equals(newAspectRatio))
				{
					resolutionNumber = counter;
				}	
				
				counter ++;
			}
			Screen.SetResolution(listOfResolutions[resolutionNumber].width, listOfResolutions[resolutionNumber].height, fullScreen);

		}
  	}  

  	void Update() 
	{
		// Nothing here runs while the PS4 cinematic controller blocks resolution changes. That
		// controller must exist, since Instance is read directly.
		if ( !CinematicScreenControllerPS4.Instance.CanSetResolutions)
		 	return;
		
		// isPanning suspends all resolution and camera updates.
		if(!isPanning)
		{
			if (camara == null)
			{
				camara = Camera.main;
			}
  			// resolutionNumberString must parse as an int, or int.Parse throws.
  			resolutionNumber = int.Parse(resolutionNumberString); //comment this line if you want to change resolution at run time  
			if (apply)
    		{   
				if (fullScreen)
				{
					// Full screen always takes the last entry of Screen.resolutions.
					resolutionNumber = listOfResolutions.Length-1; //Full screen resolution limit
				}
				else
				{
					int counter=0;
					string dimension = string.Empty;
					foreach(Resolution resolution in listOfResolutions)//Evalua posibles resoluciones
					{
						dimension = (resolution.width + "x" + resolution.height).ToString();
						if(dimension.Equals(newAspectRatio))
						{
							resolutionNumber = counter;
						}	
						
						counter ++;
					}
					
				}
    		    // apply is cleared right after the call, so one change request leads to exactly
    		    // one SetResolution.
    		    Screen.SetResolution(listOfResolutions[resolutionNumber].width, listOfResolutions[resolutionNumber].height, fullScreen);
    		    apply = false;  
    		}

			// Truncated, not rounded: 1.7791 becomes 1.77, which is still within 0.05 of 16:9.
			camaraAspectAux = truncado(camara.aspect, 2);//Truncado en 2 decimales
			aspect = camaraAspectAux.ToString();			
			resolutionValue = resolutionScreen(camaraAspectAux);
			
			// waitToUpdate is set only by resolutionZoomValue. While it is set the field of view
			// is left alone, and a coroutine clears it after one second.
			if (!waitToUpdate)
			{
				switch (resolutionValue)
				{
					// An unknown ratio (-1) uses the 16:9 factor, the same as index 0.
					case -1: UpdateResolution(currentCameraSize * adjustList[0]);	break;	
					case 0: UpdateResolution(currentCameraSize * adjustList[0]);	break;			
					case 1: UpdateResolution(currentCameraSize * adjustList[1]);	break;
					case 2: UpdateResolution(currentCameraSize * adjustList[2]);	break;
					case 3: UpdateResolution(currentCameraSize * adjustList[3]);	break;					
					case 4: UpdateResolution(currentCameraSize * adjustList[4]);	break;
				}

			}
			else
			{
				StartCoroutine(WaitToUpdateFunction());
			}
		}
	}

	/// <summary>
	/// Truncates toward zero: truncado(1.3399f, 2) gives 1.33.
	/// </summary>
	public float truncado(float valor, int truncar)// Toma un valor parte entera y decimal, y lo salia con el numero de decimales a utilizar
	{
		int tempNumEntero= (int) (valor * Mathf.Pow(10.0f, truncar)); //Primero multiplico por el poder de 10
		float tempDecimal= tempNumEntero / (Mathf.Pow (10.0f, truncar)); //luego se divide para recalcular
		return tempDecimal; //y se retorna
	}
	
	/// <summary>
	/// Returns the first ratio within 0.05, so the order decides overlaps: 1.29 is within 0.05 of
	/// both 4:3 and 5:4 and returns 3.
	/// </summary>
	public static int resolutionScreen(float inValue)//Devuelve el indice del aspect ratio, o -1 si el valor no existe
	{
		int valor = -1;
		
		for (int i=0; i<resolutionValues.Length; i++)
		{
			 if(Mathf.Abs(resolutionValues[i] - inValue) <= 0.05f)//Si es mayor a 0.05f, son pantallas distintas
			 {
			 	valor = i;
			 	return valor;
			 }
		}

		return valor;
	}
	
	public void UpdateResolution(float value)
	{
		camara.fieldOfView = value;
	}
	
	
	/// <summary>
	/// Pauses field-of-view updates through waitToUpdate. Returns the aspect factor times inValue,
	/// e.g. 1.0 × 2 = 2 on a 16:9 screen.
	/// </summary>
	static float resolutionZoomValue(float inValue)//Asigna zoom, con un valor de entrada para que se mantenga el aspect ratio
	{
		// es una variable creada para controlar el interval en que se reasignan las variables
		waitToUpdate = true;		
		puzzleSettingValue = inValue;
		int valor = resolutionScreen(camaraAspectAux);

		float outValue = 0.0f;

		switch (valor)
		{
			case -1: outValue = cameraSizesList[0]*puzzleSettingValue;	break;
			case 0: outValue = cameraSizesList[0]*puzzleSettingValue;	break;
			case 1: outValue = cameraSizesList[1]*puzzleSettingValue;	break;
			case 2: outValue = cameraSizesList[2]*puzzleSettingValue;	break;
			case 3: outValue = cameraSizesList[3]*puzzleSettingValue;	break;					
			case 4: outValue = cameraSizesList[4]*puzzleSettingValue;	break;
		}

		return outValue;
    }
	
	//Retorna la resolucion de la pantalla por la resolucion almacenada en la lista de valores // 27 Feb 2015
	public static float originalResolutionValue()
	{
		// Same aspect lookup as Update, but without currentCameraSize. CameraSetting multiplies
		// the result by its own base size.
		int valor = resolutionScreen(camaraAspectAux);

		float valorZoom=0.0f;

		switch (valor)
		{
			case -1: valorZoom = cameraSizesList[0];	break;
			case 0: valorZoom = cameraSizesList[0];	break;
			case 1: valorZoom = cameraSizesList[1];	break;
			case 2: valorZoom = cameraSizesList[2];	break;
			case 3: valorZoom = cameraSizesList[3];	break;					
			case 4: valorZoom = cameraSizesList[4];	break;
		}
		
		return valorZoom;
	}
	
	// se almacena cada resolucion en su lista correspondiente // 27 Feb 2015
	public void listOfResolutionsList(float inValue, string resolucion)
	{
		int posicion = resolutionScreen(inValue);//Verifica la resolucion de la aspectRatio 
		
		switch (posicion)
		{
			case -1: resolutions169.Add(resolucion);	break;
			case 0: resolutions169.Add(resolucion);	break;
			case 1: resolutions1610.Add(resolucion);	break;
			case 2: resolutions32.Add(resolucion);	break;
			case 3: resolutions43.Add(resolucion);	break;					
			case 4: resolutions54.Add(resolucion);	break;
		}
	}
	// implementacion para poder obtener la lista de resoluciones segun el aspect ratio // 27 Feb 2015
	public static List<string> getResolutions(int index)
	{
		// index counts entries in resolucionesAceptables, not the five fixed ratios. An index past
		// its count throws.
		string tipo = resolucionesAceptables[index];

		switch (tipo)
		{
			case "16:9": return resolutions169;	
			case "16:10": return resolutions1610; 
			case "3:2": return resolutions32;
			case "4:3": return resolutions43;					
			case "5:4": return resolutions54;	
			default:return resolutions;
		}
	}
	
	//configura el valor de la camara
	public static void SetCameraSize( float value )
	{
		// Takes effect on the next Update, which multiplies it by the aspect factor.
		currentCameraSize = value;
	}
	
	private IEnumerator WaitToUpdateFunction()//Control de tiempo para repetir la asignacion de tiempo de puzzle, para no se misma.
    {
		yield return new WaitForSeconds(1.0f);
		waitToUpdate = false;
    }

}
