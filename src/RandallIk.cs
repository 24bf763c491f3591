/*
 * Drives this object's scale-in, scale-out and IK, tying it to guide transforms found under its
 * parent. initMontada locates the guides by name, caches the Animator and starts scaleOne, which
 * eases the local scale up to vectorToScale and only then turns IK on, unless useIkStart turns it
 * on at once. While inEnd is set, LateUpdate copies the spine and hand guides onto the Randy
 * transforms each frame, and OnAnimatorIK pins the feet and right hand to their guides.
 * scaleZeroFN runs the reverse shrink, then calls back into the player controller and pools or
 * deactivates the object.
 */
using UnityEngine;
using System.Collections;

public class RandallIk : easeEquations 
{
	protected Animator animator;	
	public bool ikActive;
	public Transform SpineObj;
	public Transform SpineObjRandy;
	public Transform ManitaObj;
	public Transform ManitaObjRandy;	
	public Transform LeftFootObj;
	public Transform RightFootObj;
	public Transform RightHandObj;
	public easeEquations easeTypes;	
	public bool inEnd = false;
    public bool useLegsIk;
    public randallCharacterController randy;
    public float scaleInitOne;
	public Vector3 vectorToScale = Vector3.one;
	public bool useIkStart = false;
	public bool usePositionAsigned = false;
	public bool useRotationAsigned = false;
	public Vector3 OriginalPosition;
	public Quaternion OriginalRotation;
    void Awake()
    {
    }

    void Start () 
	{
		
	}
	/// <summary>
	/// asignaGuias must run before MontadaInEnd so scaleOne can copy the found hand guide; ikActive
	/// is cleared first and only the end of scaleOne or useIkStart sets it again.
	/// </summary>
	public void initMontada()
	{        
		asignaGuias();
		ikActive = false;
		animator = GetComponent<Animator>();
		MontadaInEnd();
		if(useIkStart)
		{
			ikActive = true;
		}
	}

    /// <summary>
    /// Searches active descendants of the parent, the parent included, by exact name; when names
    /// repeat the last match wins, and a guide that is not found keeps its inspector value.
    /// </summary>
    void asignaGuias()
    {
        if (transform.parent != null)
        {
            Transform[] hijos = transform.parent.GetComponentsInChildren<Transform>();

            foreach (Transform hijo in hijos)
            {
                if (hijo.name == "RandallSpine")
                {
                    SpineObj = hijo;
                }
                if (hijo.name == "RandallHand")
                {
                    ManitaObj = hijo;
                }
                if (hijo.name == "RandallLeftFootXX")
                {
                    LeftFootObj = hijo;
                }
                if (hijo.name == "RandallRightFootXX")
                {
                    RightFootObj = hijo;
                }
                if (hijo.name == "RandallHandIk")
                {
                    RightHandObj = hijo;
                }
            }
        }
    }

    /// <summary>
    /// Example: scaleInitOne 0.2 eases from 0.2 toward 1.0 over 0.15, passing 1.0 - 0.2 = 0.8 as
    /// the change. Time advances by fixedDeltaTime per rendered frame (yield null), so the real
    /// duration varies with frame rate.
    /// </summary>
    public IEnumerator scaleOne()
    {
        float tStart = 0;
        float tEnd = 0.15f;
        float valStart = scaleInitOne;
        float valChange = 1.0f;
        float ease = scaleInitOne;
        while (tStart < tEnd)
        {
            ease = easeOutExpo(tStart, valStart, valChange - valStart, tEnd);
            transform.localScale = ease * vectorToScale;
            tStart += Time.fixedDeltaTime;
            yield return null ;

        }
        // Snaps to the exact target because the loop exits before the ease reaches its end value;
        // the hand guide is copied before IK turns on, and ManitaObjRandy must be assigned
        // whenever ManitaObj is found.
        transform.localScale = vectorToScale;
        if (ManitaObj != null)
        {
            ManitaObjRandy.position = ManitaObj.position;
            ManitaObjRandy.rotation = ManitaObj.rotation;
        }
        ikActive = true;        
    }

    /// <summary>
    /// time counts frames at 60 per second, so the default 4 gives 4/60 ≈ 0.067 s; the coroutine is
    /// started by name, so it can also be stopped by that string.
    /// </summary>
    public void scaleZeroFN(float time = 4)
    {
        object[] parms = new object[1] { time };
        StartCoroutine("scaleZero", parms);
    }

    //object[] parms[0] = frames;
    public IEnumerator scaleZero(object[] parms)
    {        
        float tStart = 0;
        float tEnd = (float)parms[0] / 60.0f;//fps
        float valStart = 1.0f;
        float valChange = 0.0f;
        float ease = 1.0f;
		// IK goes off before shrinking, so LateUpdate stops moving the hand position and
		// OnAnimatorIK stops pinning limbs.
		ikActive = false;
        while (tStart < tEnd && gameObject!=null)
        {
            ease = easeInExpo(tStart, valStart, valChange - valStart, tEnd);
            transform.localScale = ease * Vector3.one;
            tStart += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        if (gameObject != null)
        {
            transform.localScale = Vector3.zero;
        }
		// Runs however the loop ended, then exit returns the object through ReturnToPool when that
		// component exists and deactivates it.
		EncounterController.Instance.ThePlayerController.RandallContinueNormal(false,false);
        exit();
    }

    public void exit()
    {
		if(gameObject.GetComponent<ReturnToPool>())
		{
			gameObject.GetComponent<ReturnToPool>().returnToPool();
		}        
		gameObject.SetActive(false);
    }

	public void MontadaInEnd()
	{
		inEnd = true;
		StartCoroutine("scaleOne");				
	}

    void LateUpdate() 
	{
		if (inEnd)
        {
            if (SpineObj != null)
            {
                SpineObjRandy.position = SpineObj.position;
                SpineObjRandy.rotation = SpineObj.rotation;
            }
            if (ManitaObj != null)
    		{      
				// The hand position follows only while IK is on; its rotation always follows.
				if(ikActive){ ManitaObjRandy.position = ManitaObj.position;}
                ManitaObjRandy.rotation = ManitaObj.rotation;
    		}
        }
	}	
	/// <summary>
	/// Unity calls this only for Animator layers with IK Pass enabled; weights of 1 fully replace
	/// the animated pose with each guide's position and rotation.
	/// </summary>
	void OnAnimatorIK()
	{
        if (animator && ikActive )
		{
			if(inEnd || useIkStart)
			{
				if(RightFootObj != null)
				{
					animator.SetIKPositionWeight(AvatarIKGoal.RightFoot,1.0F);
					animator.SetIKRotationWeight(AvatarIKGoal.RightFoot,1.0F);
					
					animator.SetIKPosition(AvatarIKGoal.RightFoot,RightFootObj.position);
					animator.SetIKRotation(AvatarIKGoal.RightFoot,RightFootObj.rotation);

				}
				if(LeftFootObj != null)
				{
					animator.SetIKPositionWeight(AvatarIKGoal.LeftFoot,1.0F);
					animator.SetIKRotationWeight(AvatarIKGoal.LeftFoot,1.0F);
					
					animator.SetIKPosition(AvatarIKGoal.LeftFoot,LeftFootObj.position);
					animator.SetIKRotation(AvatarIKGoal.LeftFoot,LeftFootObj.rotation);
				}
				if(RightHandObj != null)
				{				
					animator.SetIKPositionWeight(AvatarIKGoal.RightHand,1);
					animator.SetIKRotationWeight(AvatarIKGoal.RightHand,1);
					
					animator.SetIKPosition(AvatarIKGoal.RightHand,RightHandObj.position);
					animator.SetIKRotation(AvatarIKGoal.RightHand,RightHandObj.rotation);
				}
			}
		}
	}
}
