/*
 * Each frame turns the player's life and mental gauges into a normalized fill and a section count
 * for the bar views. It also colours the mental icons by how many pieces are full and, while
 * possession is shown, draws a separate gauge in place of the mental bar. The gauges are fetched
 * only in ShowCanvas, so until that finds a player, Update skips those bars. The other methods
 * forward enemy, boss and combo-hit calls to their own widgets.
 */
using UnityEngine;

public class RandallCharBarMenu : RandallHUDCanvas 
{
    public RandallBaseBar lifeBar;
    public RandallBaseBar mentalBar;	
	
	public RandallIconBar mentalBarIcon;
	public Color mentalIconActiveColor;
	public Color mentalIconInactiveColor;
	
	public float LifeValueForChunk = 33f;
	public float MentalValueForChunk = 1.0f;
	
	public RandallBaseBar posesionBar;
	
	public RandallEnemyBar enemyBar;
	
	public RandallHitCounter hitCounter;
	
	Barra _barraVida;
	Barra _barraMental;
	Barra _barraControlMental;
	
	public Barra BarraControlMental { get{ return _barraControlMental; }}
	
	bool showingPosesionBar = false;
	
	float _posesionMaxFrames;
	public float PosesionMaxFrames {get {return maxFramesPosesion(); }}
	
	float _posesionCurrentFrames = 0;
	public float PosesionCurrentFrames {get {return currentFramesPosesion(); }}
	
	float porcentajeAlpha;
	
	
	protected void Awake()
	{
		// This gauge is a component added to this HUD's own object, not one read from the player.
		_barraControlMental = gameObject.AddComponent<Barra>();
	}
	
    public override void ShowCanvas()
    {
		// While a cinematic plays, the HUD stays hidden because base.ShowCanvas is never reached.
		if(CinematicController.Instance && CinematicController.Instance.IsPlaying)
		{
			return;
		}
		
        base.ShowCanvas();

 		if (EncounterController.Instance && EncounterController.Instance.ThePlayerController)
        {
			gameObject.SetActive(true);
            _barraVida = EncounterController.Instance.ThePlayerController.LifeGauge;
            _barraMental = EncounterController.Instance.ThePlayerController.MentalGauge;
        }
		
		posesionBar.enabled = false;
    }
	
	public void ShowPosesionBar()
	{
		// Fills the mental gauge before swapping the bars; this needs ShowCanvas to have set the
		// gauge.
		_barraMental.CurrentValue = _barraMental.CurrentMaxValue;
		posesionBar.gameObject.SetActive( true );
		mentalBar.gameObject.SetActive( false );
		showingPosesionBar = true;
	}
	
	public void HidePosesionBar()
	{
		posesionBar.gameObject.SetActive( false );
		mentalBar.gameObject.SetActive( true );
		showingPosesionBar = false;
	}

    protected override void Update()
    {
		float normalizedBar = 0;

		int chunks = 0;
        if (_barraVida)
        {
            normalizedBar = _barraVida.CurrentValue / _barraVida.CurrentMaxValue ;
			 // Example: a maximum of 165 with 33 per chunk gives 5, minus 2, so 3 sections.
			 chunks = (int)(_barraVida.CurrentMaxValue / LifeValueForChunk) - 2;
            lifeBar.RefreshBar(normalizedBar, chunks);
        }
		
		if( _barraMental )
        {
            normalizedBar = _barraMental.CurrentValue / _barraMental.CurrentMaxValue;
			chunks = (int)(_barraMental.CurrentMaxValue / MentalValueForChunk) - 2;
			
			//UPDATE ICON
			if (mentalBarIcon != null && mentalBarIcon.IconList != null && mentalBarIcon.IconList.Count > 0)
			{
				for (int i = 0; i < mentalBarIcon.IconList.Count; i++)
				{
					// Icon i is full when the value is at least i+1. With a value of 2 and four
					// icons, icons 0 and 1 are full, icon 2 fades in by CurrentAR_Seconds over
					// AR_Seconds, and icon 3 is clear. Because the check is an exact equality, a
					// value of 2.5 leaves icon 2 clear.
					if (_barraMental.CurrentValue < i+1)
					{
						if (_barraMental.CurrentValue == i)
							porcentajeAlpha = _barraMental.CurrentAR_Seconds / _barraMental.AR_Seconds;
						
						else
							porcentajeAlpha = 0;
						
						// This writes the alpha into the inspector colour field itself, so that
						// field's own alpha is replaced each frame.
						mentalIconInactiveColor.a = porcentajeAlpha;
						mentalBarIcon.IconList[i].color = mentalIconInactiveColor;
					}
					else
					{
						mentalIconActiveColor.a = 1;
						mentalBarIcon.IconList[i].color = mentalIconActiveColor;
					}
				}
			}
			
            mentalBar.RefreshBar(normalizedBar, chunks);
        }
		
		
		if( showingPosesionBar  && _barraControlMental )
		{
			normalizedBar = _barraControlMental.CurrentValue / _barraControlMental.CurrentMaxValue;
			// Reuses the section count from the last branch that ran: the mental one, else the
			// life one, else 0.
			posesionBar.RefreshBar(normalizedBar, chunks);
		}
    }
	
	public override void OnBackKey ()
	{
	}
	
	float maxFramesPosesion()
	{
		// Pieces times seconds per piece times 60 frames per second; 3 pieces at 2 seconds give
		// 360.
		return	(_barraMental.CurrentMaxValue * EncounterController.Instance.ThePlayerController.SegundosPosesionPorPiezaMental * 60);
	}
	
	float currentFramesPosesion()
	{
		// Adds the partly refilled piece, CurrentAR_Value, to the full ones before converting.
		return	((_barraMental.CurrentValue + _barraMental.CurrentAR_Value) * EncounterController.Instance.ThePlayerController.SegundosPosesionPorPiezaMental) * 60 ;
	}
	
	public void ShowEnemyBar( randallCharacterController enemyCC )
	{
		enemyBar.UpdateBar( enemyCC, false );
	}
	
	public void HideEnemyBars()
	{
		enemyBar.hideBothBars();
	}
	
	public void ShowBossBar( randallCharacterController enemyCC )
	{
		enemyBar.UpdateBar( enemyCC, true );
	}
	
	public void StartComboHit( string hitName )
	{
		hitCounter.StartHit( hitName );
	}
	
	public void VerifyComboHit( string hitName )
	{
		hitCounter.VerifyHit( hitName );
	}
	
	public void EndComboHit( string hitName )
	{
		hitCounter.EndHit( hitName );
	}
}
