/*
 * Inspector-filled holder of references to the fighter's objects, effect lists, hit triggers,
 * animator and gauges. It has no behaviour of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class randallObjectCollection : MonoBehaviour {
    public GameObject _randall;
    public GameObject animaPosesion;
    public List<GameObject> reaccion_electricidad_FX;
    public List<GameObject> reaccion_veneno_FX;
    public List<GameObject> reaccion_fuego_FX;
	public List<GameObject> reaccion_humo_FX;
	public GameObject limitArea;
	public GameObject limitAreaPasive;
	public GameObject randyLuz;
	public GameObject efectoRayosStun;
    public GameObject hitterWall;
    public GameObject hitterInteraccionFisica;
	public GameObject triggerHitBox;
	public GameObject triggerHitBoxPound;
	public Animator anim;
	public GameObject hitterLedge;
	public GameObject myHurtBox;
	public GameObject FXGolpes;
	/// <summary>
	/// Both gauges use the Barra type.
	/// </summary>
	public Barra LifeGauge;
	public Barra _mentalGauge;
}
