/*
 * Tracks a value against a current maximum, refills or drains it over time with coroutines, and
 * resizes sprite GameObjects to draw the fill. Update checks the value each frame and may start
 * one of three coroutines: a timed unit refill, a full refill after the bar empties, or an
 * auto-drain for an escape bar. The _replenishing flag keeps Update from starting another while it
 * is set, and the coroutines clear it when they finish. Callers change the value through the
 * Remove/Add methods, most of which first stop running coroutines through
 * DetenerProcesosAutomaticos. _currentAR_Value holds the amount being refilled, drawn as a second
 * bar over the real value.
 */
using UnityEngine;
using System.Collections;

public class Barra : MonoBehaviour {
	/// <summary>
	/// When a removal drives the value to zero, this turns CanAutoReplenish off; autoemptyValue
	/// also exits at once while the value equals the maximum.
	/// </summary>
	public bool NoReplenishReachingZero;
	
	public SpriteRenderer BarraGraph;
	public SpriteRenderer BarraMask;
	public SpriteRenderer DirectControlGraph;
	public SpriteRenderer DirectControlMask;
	/// <summary>
	/// Makes InicializaBarra keep the existing value on enable, resetting it only when it holds the
	/// -1000 marker.
	/// </summary>
	public bool EnemyLifeBar;

	public float MaxValue;
	public bool CanAutoReplenish;
	public bool ResetARSecondsOnRemoveValue;
	/// <summary>
	/// With this set, an empty bar waits for StartAutoReplenish and then refills completely, while
	/// a partly empty bar refills unit by unit as usual.
	/// </summary>
	public bool ReplenishOnlyWhenIndicated;
	bool _startAutoReplenish;

	/// <summary>
	/// Write-only one-shot flag: Update clears it when it starts fullReplenishValue.
	/// </summary>
	public bool StartAutoReplenish {
		set{ 
			_startAutoReplenish = value; 
		}
	}

	/// <summary>
	/// Full_AR_Pause is the length of a full refill; AR_Seconds the length of one unit refill or
	/// drain; AR_UnitValue the amount per cycle; AR_SecondsPause the wait between cycles.
	/// </summary>
	public float Full_AR_Pause;
	public float AR_Seconds;
	public float AR_UnitValue;
	public float AR_SecondsPause;

	private float _currentMaxValue;
	private float _currentAR_Seconds;
	/// <summary>
	/// Refill amount still in progress; Update draws the overlay bar at value plus this.
	/// </summary>
	private float _currentAR_Value;
	private bool _replenishing;

	private float _currentValue;

	public float CurrentMaxValue {
		get{ return _currentMaxValue; }
		set{ _currentMaxValue = value; }
	}

	public float CurrentAR_Seconds {
		get{ return _currentAR_Seconds; }
		set{ _currentAR_Seconds = value; }
	}

	public float CurrentAR_Value {
		get{ return _currentAR_Value; }
		set{ _currentAR_Value = value; }
	}

	public bool Replenishing {
		get{ return _replenishing; }
	}

	public float CurrentValue {
		get{ return _currentValue; }
		set{ _currentValue = value; }
	}

	public GameObject barraAutoReplenish;
	public GameObject barraValue;
	public GameObject barraBase;
	public bool ShowGraphicRepresentation = true;

	private float _currentReplenishedValue;
	private float _currentPercent;
	/// <summary>
	/// w100percent is the x scale of barraValue at full, read in InicializaBarra; start100percent
	/// is the value that maps to that full width.
	/// </summary>
	private float w100percent;
	private float start100percent;
	private Vector3 posV3_AR = new Vector3();
	private Vector3 sizeV3_AR = new Vector3();
	private Vector3 posV3_Value = new Vector3();
	private Vector3 sizeV3_Value = new Vector3();

	/// <summary>
	/// Captured once in Awake so each InicializaBarra can restore the bars' original scale and
	/// position.
	/// </summary>
	private Vector3 LongitudBarraValue = new Vector3();
	private Vector3 PosicionBarraValue = new Vector3();
	private Vector3 LongitudBarraReplenish = new Vector3();
	private Vector3 PosicionBarraReplenish = new Vector3();
	/// <summary>
	/// Used by AddRecoveryPortion: the percent of the missing amount to add, and a floor on that
	/// amount.
	/// </summary>
	public int PercentageToAdd = 20;
	public float MinAddValue = 5f;
	/// <summary>
	/// True puts the AR_SecondsPause wait after each unit refill, false puts it before.
	/// </summary>
	public bool PausarAutoReplenishAlFinal = true;

	public float CurrentPercent {
		get{
			return _currentPercent;
		}
	}

	bool isRandall = false;
	/// <summary>
	/// Makes the bar start empty on enable and drain automatically instead of refilling.
	/// </summary>
	public bool RandallEscapeBar = false;

	public bool IsRandall {
		get {
			return isRandall;
		}
		set {
			isRandall = value;
		}
	}

	[Header("> > > > VALORES PREDETERMINADOS DE DESCARGA")]
	public bool UseRemoveUnitValue = false;
	public float RemoveUnitValue = 1f;
	public float SegundosPausaBarraVacia = 4f;
	public bool FullValueOnAddToMaxValue = false;


	public float AdditionalPortionValue = 1f;
	public float PortionFractionValue = 0.25f;

	private float _currentPortionFractionValue;
	public float CurrentPortionFractionValue {
		get{ return _currentPortionFractionValue; }
		set{ _currentPortionFractionValue = value; }
	}

	/// <summary>
	/// Aumenta el valor maximo de la barra un Componente
	/// </summary>
	/// <returns> regresa la cantidad de componentes que le fueron dados</returns>
	/// <param name="fractionCount">Cantidad de fracciones a procesar</param>
	public int AddFractionToPortion(int fractionCount) {
		// Each fraction adds PortionFractionValue to the accumulator; a completed portion (exactly
		// 1) raises the maximum. Example: 0.25 per fraction, accumulator 0, fractionCount 6 → one
		// portion added, returns 1, accumulator left at 0.5.
		int counter = 0;

		for(int i = 0; i < fractionCount; i++ ) {
			_currentPortionFractionValue += PortionFractionValue;

			if(_currentPortionFractionValue == 1) {
				AddToMaxValue(AdditionalPortionValue);
				counter += 1;
				_currentPortionFractionValue = 0;
			}
		}

		return counter;
	}

	#region unity methods
	/// <summary>
	/// Awake runs once, before the first OnEnable, so the stored transforms are the authored ones.
	/// </summary>
	void Awake() {
		if(barraValue) {
			LongitudBarraValue = barraValue.transform.localScale;
			PosicionBarraValue = barraValue.transform.localPosition;
		}

		if(barraAutoReplenish) {
			LongitudBarraReplenish = barraAutoReplenish.transform.localScale;
			PosicionBarraReplenish = barraAutoReplenish.transform.localPosition;
		}
	}

	/// <summary>
	/// Resets the bar on every enable, not just the first.
	/// </summary>
	void OnEnable() {
		InicializaBarra();
	}

	/// <summary>
	/// Expects at least four boxed floats in the order max, current, unit-refill seconds,
	/// unit-refill amount; a boxed value of another numeric type throws InvalidCastException on
	/// unboxing.
	/// </summary>
	public void LoadSavedValues(object[] param) {
		if(param == null)
			return;

		_currentMaxValue = (float)param[0];
		_currentValue = (float)param[1];
		AR_Seconds = (float)param[2];
		AR_UnitValue = (float)param[3];
	}

	/*
	 <summary>
	 inicializa los valores usados por defecto para la barra: 
	   _currentValue = MaxValue;
	   _currentMaxValue = MaxValue;
	   w100percent = barraValue.transfor longitud;
	   start100percent = MaxValue;
	 </summary>
	*/
	public void InicializaBarra() {
		// Enemy bars keep whatever value they had unless it is -1000.
		if(EnemyLifeBar) {
			if(_currentValue == -1000)
				_currentValue = MaxValue;
		}else{
			_currentValue = MaxValue;
		}

		if(RandallEscapeBar) {
			_currentValue = 0;
		}

		start100percent = MaxValue;
		_currentPercent = _currentValue/MaxValue;
		_currentMaxValue = MaxValue;
		_currentReplenishedValue = 0;

		if(barraValue) {
			barraValue.transform.localScale = LongitudBarraValue;
			barraValue.transform.localPosition = PosicionBarraValue;
		}

		if(barraAutoReplenish) {
			barraAutoReplenish.transform.localScale = LongitudBarraReplenish;
			barraAutoReplenish.transform.localPosition = PosicionBarraReplenish;
		}

		// Drawing needs both bar objects; otherwise all three objects are deactivated and the
		// cached vectors zeroed.
		if(barraValue != null && barraAutoReplenish != null && ShowGraphicRepresentation) {
			w100percent = barraValue.transform.localScale.x;



			posV3_AR = barraAutoReplenish.transform.localPosition;
			sizeV3_AR = barraAutoReplenish.transform.localScale;

			posV3_Value = barraValue.transform.localPosition;
			sizeV3_Value = barraValue.transform.localScale;

			// Width scales with the fill and the x position is set to half that width. Example:
			// w100percent 4, percent 0.5 → scale 2, x 1.
			sizeV3_Value.x = (w100percent*_currentPercent);
			barraValue.transform.localScale = sizeV3_Value;
			posV3_Value.x = (sizeV3_Value.x/2f);
			barraValue.transform.localPosition = posV3_Value;
		}else{
			if(barraAutoReplenish != null) {
				barraAutoReplenish.SetActive(false);
			}
			if(barraValue != null) {
				barraValue.SetActive(false);
			}
			if(barraBase != null) {
				barraBase.SetActive(false);
			}
			posV3_AR = new Vector3();
			sizeV3_AR = new Vector3();
			posV3_Value = new Vector3();
			sizeV3_Value = new Vector3();
		}
	}

	/// <summary>
	/// While set, Update returns at once and autoemptyValue idles without draining.
	/// </summary>
	bool _pausarBarra;

	public bool PausarBarra {
		set {
			_pausarBarra = value;
		}
	}

	void Update () {
		if(_pausarBarra)
			return;

		if(!RandallEscapeBar) {
			// A refill starts only below the maximum, when allowed, and when no refill has been
			// flagged as running.
			if(_currentValue < _currentMaxValue && CanAutoReplenish && !_replenishing) {




				if(ReplenishOnlyWhenIndicated) {
					// An empty bar refills only after StartAutoReplenish is set; any other value
					// below the maximum takes the unit path.
					if(_currentValue <= 0) {
						
						if(_startAutoReplenish) {
							_startAutoReplenish = false;
							_replenishing = true;
							StartCoroutine("fullReplenishValue");
						}
					}else{
						_replenishing = true;
						StartCoroutine("replenishValue");
					}
				}else{
					_replenishing = true;
					StartCoroutine("replenishValue");
				}
			}
		}else{
			// The escape bar drains whenever it holds anything.
			if(_currentValue > 0 && CanAutoReplenish && !_replenishing) {
				_replenishing = true;
				StartCoroutine("autoemptyValue");
			}
		}

		// The value bar uses the plain ratio; the overlay below uses value plus in-progress
		// refill. Example: value 30, overlay 10, start100percent 100 → widths 0.3 and 0.4 of full.
		// The field ends holding the overlay ratio, which CurrentPercent returns.
		_currentPercent = _currentValue/start100percent;

		if(barraValue != null && ShowGraphicRepresentation) {
			
			sizeV3_Value.x = (w100percent*_currentPercent);

			barraValue.transform.localScale = sizeV3_Value;
			posV3_Value.x = (sizeV3_Value.x/2f);

			barraValue.transform.localPosition = posV3_Value;
		}


		_currentPercent = (_currentValue + _currentAR_Value)/start100percent;

		if(barraAutoReplenish != null && ShowGraphicRepresentation) {
			
			sizeV3_AR.x = (w100percent*_currentPercent);

			barraAutoReplenish.transform.localScale = sizeV3_AR;

			posV3_AR.x = (sizeV3_AR.x/2f);

			barraAutoReplenish.transform.localPosition = posV3_AR;
		}
	}



	/// <summary>
	/// Names must match the string StartCoroutine calls. Seconds are kept when UseRemoveUnitValue
	/// is set, so replenishValue resumes a partial refill.
	/// </summary>
	public void DetenerProcesosAutomaticos() {
		StopCoroutine("autoemptyValue");
		StopCoroutine("replenishValue");
		StopCoroutine("fullReplenishValue");

		_currentAR_Value = 0f;
		if(!UseRemoveUnitValue) {
			_currentAR_Seconds = 0f;
		}
		_replenishing = false;
	}

	/// <summary>
	/// Each fixed step removes the whole unit amount, not a time-scaled share, clamped at zero,
	/// until AR_Seconds pass; with AR_Seconds 1 and fixedDeltaTime 0.02 that is about 50 removals.
	/// It then waits AR_SecondsPause and clears _replenishing.
	/// </summary>
	IEnumerator autoemptyValue() {

		// The per-step amount is capped at the value present when the drain starts.
		float tmpARUnitValue = AR_UnitValue;
		if(_currentValue < tmpARUnitValue) {
			tmpARUnitValue = _currentValue;
		}

		if(NoReplenishReachingZero && _currentValue == _currentMaxValue) {
			yield break;
		}

		while(true) {
			if(_pausarBarra) {
				yield return new WaitForFixedUpdate();
				continue;
			}

			if(_currentAR_Seconds >= AR_Seconds) {
				_currentAR_Seconds = 0f;
				_currentAR_Value = 0f;
				break;
			}else{
				yield return new WaitForFixedUpdate();
				_currentAR_Seconds += (Time.fixedDeltaTime);
				_currentAR_Value = tmpARUnitValue*(_currentAR_Seconds/AR_Seconds);
				_currentValue -= tmpARUnitValue;

				if(_currentValue < 0) {
					_currentValue = 0f;
				}
			}
		}

		while(true) {
			if(_pausarBarra) {
				yield return new WaitForFixedUpdate();
				continue;
			}

			if(_currentAR_Seconds >= AR_SecondsPause) {
				_currentAR_Seconds = 0f;
				_replenishing = false;
				break;
			}else{
				yield return new WaitForFixedUpdate();
				_currentAR_Seconds += (Time.fixedDeltaTime);
			}
		}
	}

	/// <summary>
	/// The overlay ramps from zero to the missing amount over Full_AR_Pause, then the value jumps
	/// to the maximum. Example: max 100, value 0, pause 2 s → overlay 50 after 1 s.
	/// </summary>
	IEnumerator fullReplenishValue() {
		float seconds = 0f;
		float tmpARUnitValue = _currentMaxValue;
		float tmpValue = _currentValue + tmpARUnitValue;

		if(tmpValue > _currentMaxValue) {
			tmpARUnitValue = _currentMaxValue - _currentValue;
		}

		while(true) {
			if(seconds >= Full_AR_Pause) {
				_currentValue = _currentMaxValue;
				_currentAR_Value = 0f;
				_replenishing = false;
				break;
			}else{
				yield return new WaitForFixedUpdate();
				seconds += (Time.fixedDeltaTime);
				_currentAR_Value = tmpARUnitValue*(seconds/Full_AR_Pause);
			}
		}
	}

	/// <summary>
	/// Refills one unit, capped to land exactly on the maximum (max 10, value 8, unit 5 → adds 2),
	/// with an optional empty-bar wait and one AR_SecondsPause wait before or after.
	/// </summary>
	IEnumerator replenishValue() {
		float tmpARUnitValue = AR_UnitValue;
		float tmpValue = _currentValue + tmpARUnitValue;

		if(tmpValue > _currentMaxValue) {
			tmpARUnitValue = _currentMaxValue - _currentValue;
		}
		float segundosPausa = 0f;

		if(UseRemoveUnitValue) {
			// Rebuilds the overlay from seconds kept across a hit; waits SegundosPausaBarraVacia
			// only when the bar is empty and nothing is in progress.
			_currentAR_Value = tmpARUnitValue*(_currentAR_Seconds/AR_Seconds);
			if(_currentAR_Value <= 0 && _currentValue <= 0) {
				while(true) {
					if(segundosPausa >= SegundosPausaBarraVacia) {

						break;
					}else{
						yield return new WaitForFixedUpdate();
						segundosPausa += (Time.fixedDeltaTime);
					}
				}
			}
		}

		// segundosPausa still holds the empty-bar wait here, so that wait counts toward
		// AR_SecondsPause.
		if(!PausarAutoReplenishAlFinal) {
			while(true) {
				if(segundosPausa >= AR_SecondsPause) {
					segundosPausa = 0f;

					break;
				}else{
					yield return new WaitForFixedUpdate();
					segundosPausa += (Time.fixedDeltaTime);
				}
			}
		}

		if(ResetARSecondsOnRemoveValue) {
			_currentAR_Seconds = 0f;
		}

		// Starts from the current _currentAR_Seconds, so kept progress shortens the ramp.
		while(true) {
			if(_currentAR_Seconds >= AR_Seconds) {
				_currentValue += tmpARUnitValue;
				_currentAR_Seconds = 0f;
				_currentAR_Value = 0f;
				break;
			}else{
				yield return new WaitForFixedUpdate();
				_currentAR_Seconds += (Time.fixedDeltaTime);
				_currentAR_Value = tmpARUnitValue*(_currentAR_Seconds/AR_Seconds);
			}

		}

		// Without the pre-wait, segundosPausa may still hold the empty-bar wait and shorten this
		// pause.
		if(PausarAutoReplenishAlFinal) {
			while(true) {
				if(segundosPausa >= AR_SecondsPause) {
					segundosPausa = 0f;

					break;
				}else{
					yield return new WaitForFixedUpdate();
					segundosPausa += (Time.fixedDeltaTime);
				}
			}
		}



		_replenishing = false;
	}

	/*
	<summary>
	  Remueve un precentaje (porcion) de la cantidad ACTUAL de la barra 
	</summary>
	*/
	public float RemovePercentageFromCurrentValue(float percentage) {
		DetenerProcesosAutomaticos();

		percentage = percentage/100;
		_currentValue = _currentValue - (_currentMaxValue*percentage);

		if(_currentValue <= 0) {

			if(NoReplenishReachingZero) {
				
				CanAutoReplenish = false;

				if(_replenishing) {
					StopCoroutine("replenishValue");
					StopCoroutine("autoemptyValue");
					_replenishing = false;
				}
			}

			_currentValue = 0;
		}

		return _currentValue;
	}

	/*
	<summary>
	  Remueve una unidad de la bara si UseRemoveUnitValue = TRUE
	</summary>
	*/
	public bool RemoveUnitFromCurrentValue() {
		if(!UseRemoveUnitValue) {
			return false;
		}

		float tmpARUnitValue = AR_UnitValue;
		float tmpValue = _currentValue + tmpARUnitValue;

		if(tmpValue > _currentMaxValue) {
			tmpARUnitValue = _currentMaxValue - _currentValue;
		}

		// The overlay amount the kept refill progress would show, used to tell a truly empty bar
		// from one mid-refill.
		float tmpCAR_Value = tmpARUnitValue*(_currentAR_Seconds/AR_Seconds);
		if(_currentValue <= 0 && tmpCAR_Value <= 0) {
			return false;
		}

		float unitValue = RemoveUnitValue;

		bool DamageSuccess = true;
		// Progress is cleared when empty or when configured; otherwise DetenerProcesosAutomaticos
		// keeps it because UseRemoveUnitValue is on.
		if(_currentValue <= 0 || ResetARSecondsOnRemoveValue) {
			_currentAR_Seconds = 0;
		}

		DetenerProcesosAutomaticos();
		_currentValue -= unitValue;

		if(_currentValue <= 0) {
			if(NoReplenishReachingZero) {

				CanAutoReplenish = false;

				if(_replenishing) {
					StopCoroutine("replenishValue");
					StopCoroutine("autoemptyValue");
					_replenishing = false;
				}
			}

			_currentValue = 0;
		}

		return DamageSuccess;
	}

	/*
	 <summary>
	    Remueve un numero fijo de la cantidad ACTUAL de la barra: cantidad < 0, se detiene la recarga 
	 </summary>
	<param name="unitValue">valor que se quiere remover</param>
	<returns>Float value current value: current value of the bar</returns>
	*/
	public float RemoveFromCurrentValue(float unitValue = 1) {
		// For the player bar, flags damage on the active encounter; -1 means no encounter.
		if(isRandall) {
			if(EncounterController.Instance.currentEncounter != -1) {
				EncounterController.Instance.currentEncounterObject.takeDamageOnEncounter = true;
			}
		}

		DetenerProcesosAutomaticos();

		if(ResetARSecondsOnRemoveValue) {
			_currentAR_Seconds = 0;
		}

		_currentValue -= unitValue;

		if(_currentValue <= 0) {

			if(NoReplenishReachingZero) {

				CanAutoReplenish = false;

				if(_replenishing) {
					StopCoroutine("replenishValue");
					StopCoroutine("autoemptyValue");
					_replenishing = false;
				}
			}

			_currentValue = 0;
		}

		return _currentValue;
	}

	/*
	 <summary>
	   Agrega el valor a la cantidad actual de la barra 
	   </summary>
	*/
	public void AddToCurrentValue(float additionalValue) {
		DetenerProcesosAutomaticos();

		float tmpValue = _currentValue + additionalValue;

		if(tmpValue > _currentMaxValue ) {
			_currentValue = _currentMaxValue;
		}else{
			_currentValue += additionalValue;
		}

		if(_replenishing) {
			StopCoroutine("replenishValue");
			StopCoroutine("autoemptyValue");
			_replenishing = false;
		}
	}

	/*
	 <summary>
	   Agrega el PercentageToAdd de PortionValue a la cantidad actual de la barra 
	 </summary>
	*/
	public void AddRecoveryPortion() {
		float tmpAdditionalValue = (_currentMaxValue - _currentValue)*(PercentageToAdd/100f);
		if(tmpAdditionalValue < MinAddValue) {
			tmpAdditionalValue = MinAddValue;
		}

		float tmpValue = _currentValue + tmpAdditionalValue;

		if(tmpValue > _currentMaxValue ) {
			_currentValue = _currentMaxValue;
		}else{
			_currentValue += tmpAdditionalValue;
		}

		if(_replenishing) {
			StopCoroutine("replenishValue");
			StopCoroutine("autoemptyValue");
			_replenishing = false;
		}
	}

	/*
	 <summary>
	   Agrega la cantidad a la cantidad maxima de la barra 
	 </summary>
	*/
	public void AddToMaxValue(float additionalValue, bool addToCurrentValue = false) {
		DetenerProcesosAutomaticos();

		_currentMaxValue += additionalValue;
		start100percent = _currentMaxValue;

		if(FullValueOnAddToMaxValue) {
			_currentValue = _currentMaxValue;
		}else if(addToCurrentValue){
			_currentValue += additionalValue;
		}

	}

	/*
	<summary>
	<para>Resset Barra for a new level with all the upgrades of Randall</para>
	</summary>
	*/
	public void SetMaxAndCurrentValues(float _maxVal, float _currVal) {
		DetenerProcesosAutomaticos();

		_currentMaxValue = _maxVal;
		_currentValue = _currVal;
	}
	#endregion
}
