using UnityEngine;
using psai.net;
using System.Collections.Generic;
/// <summary>
/// On a valid exit, this wakes or idles the current encounter's enemies, switches the psai music,
/// and then disables itself, so it fires once per activation.
/// </summary>
public class HostilizadorTrigger : MonoBehaviour {
	public bool EsDireccional = true;
	public bool Apagar;
	private InOutTriggerController myController;
	private bool HostilizadorIn = true;
	public List<EnemyClass> TipoDeEnemigoActivado;
	public bool ActivarSoloDeLista;
		
	// Use this for initialization
	void Start () {
		
		
		// The role comes from the GameObject name: only "HostilizarIn" is the entry trigger, and
		// any other name, including a renamed copy, acts as the exit trigger.
		if(this.name == "HostilizarIn")
			HostilizadorIn=true;
		else
			HostilizadorIn=false;
		
		// Requires a parent with InOutTriggerController; the entry direction is read from it on
		// every exit.
		myController = this.transform.parent.GetComponent<InOutTriggerController>();
		
		// Without list filtering the list is dropped, and null is what gets passed to
		// SetAllEnemiesActive and SetAllEnemiesIdle.
		if(!ActivarSoloDeLista)
		TipoDeEnemigoActivado = null;
		}
	
	/// <summary>
	/// Exit is used so the side is judged from where the collider ends up after crossing.
	/// </summary>
	void OnTriggerExit(Collider col){
        if (EncounterController.Instance.currentEncounterObject != null)
        {
            // This may be null for non-Randall colliders; the check below tests it before reading
            // playerCC.
            hurtBox_a_randall theHurtBox = col.gameObject.GetComponent<hurtBox_a_randall>();
            
            //Primero validamos que se active con el jugador o con Randall
            if ((col.gameObject == EncounterController.Instance.ThePlayerController.myHurtBox && !EncounterController.Instance.ThePlayerController.randyIsSpider) || (col.tag == "hurtBoxRandall" && theHurtBox != null && theHurtBox.playerCC.name != "RandallCC"))
            {
				//si es direccional, validamos para que lado está: 
				bool _onRightWay = false;
				if(EsDireccional){
				// Example: trigger at x=10, leaving at x=12 with LeftToRight fires only the entry
				// trigger, and leaving at x=8 fires only the exit trigger.
				if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.LeftToRight)
                {
                    //Si el punto de entrada es de izquierda a derecha, validamos para que lado estaba
                    if (col.transform.position.x > transform.position.x)
                    {
                        if (HostilizadorIn) //This cases need HostilizadorIn = true
                        _onRightWay = true;
                    }
                    else
                    {
                        if (!HostilizadorIn) //This cases need HostilizadorIn = false
                            _onRightWay = true;
                    }
                }
				else if (myController.MyEntryPoint == InOutTriggerController.EntryPoint.RightToLeft)
                {
                    //Si el punto de entrada es de derecha a izquierda, validamos para que lado estaba
                    if (col.transform.position.x < transform.position.x)
                    {
                        if (HostilizadorIn) //This cases need HostilizadorIn = true
                        _onRightWay = true;
                    }
                    else
                    {
                        if (!HostilizadorIn) //This cases need HostilizadorIn = false
                            _onRightWay = true;
                    }
                }else if(myController.MyEntryPoint == InOutTriggerController.EntryPoint.Up_Down){
					 
                    //Si el punto de entrada es de arriba a abajo, validamos para que lado estaba
                    if (col.transform.position.y < transform.position.y)
                    {
                        if (HostilizadorIn) //This cases need HostilizadorIn = true
                        _onRightWay = true;
                    }
                    else
                    {
                        if (!HostilizadorIn) //This cases need HostilizadorIn = false
                            _onRightWay = true;
                    }
					
					
					
				}else if(myController.MyEntryPoint == InOutTriggerController.EntryPoint.Down_Up){
					 
                    //Si el punto de entrada es de abajo a arriba, validamos para que lado estaba
                    if (col.transform.position.y > transform.position.y)
                    {
                        if (HostilizadorIn) //This cases need HostilizadorIn = true
                        _onRightWay = true;
                    }
                    else
                    {
                        if (!HostilizadorIn) //This cases need HostilizadorIn = false
                            _onRightWay = true;
                    }
					
					
					
				}
				}else{
				//si no es direccional
				_onRightWay = true;	
				}
                // An entry point matching none of the four cases leaves this false, so nothing
                // happens and the trigger stays enabled.
                if (_onRightWay)
                {
                    //Si validamos que lo hizo en el camimo correcto, entonces activamos los enemigos
                    if (HostilizadorIn)
                    {
                        EncounterController.Instance.currentEncounterObject.SetAllEnemiesActive(TipoDeEnemigoActivado);
                        //Enciende la música del encuentro
                        if (EncounterController.Instance.currentEncounterObject.withMusic == true)
                        {
                            // Release the hold before changing mood and theme, then hold again so
                            // the encounter intensity stays fixed while fighting.
                            PsaiCore.Instance.HoldCurrentIntensity(false);
                            PsaiCore.Instance.ReturnToLastBasicMood(true);
                            PsaiCore.Instance.TriggerMusicTheme(EncounterController.Instance.currentEncounterObject.musicThemeId, EncounterController.Instance.currentEncounterObject.musicIntensity);
                            PsaiCore.Instance.HoldCurrentIntensity(true);
                        }
                    }
                    else
                    {
                        EncounterController.Instance.currentEncounterObject.SetAllEnemiesIdle(TipoDeEnemigoActivado); //si no se va, se pone en iddle
                        //Apaga música
                        if (EncounterController.Instance.currentEncounterObject.withMusic)
                        {
                            // The hold is released here and not re-taken, so intensity is free to
                            // change after leaving.
                            PsaiCore.Instance.HoldCurrentIntensity(false);
                            PsaiCore.Instance.ReturnToLastBasicMood(false);
                        }
                    }
                    //Una vez activados, se desactiva el trigger del encuentro
                    this.gameObject.SetActive(false);
                    
                }
            }
        }

    }

}
