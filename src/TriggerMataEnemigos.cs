/*
 * While a collider tagged RandallCC but not named RandallCC stays inside, and its controller marks
 * it as an enemy, this either kills it through its bot controller or stops it and pushes it 0.2
 * units along x every physics step. The push direction flips when the grandparent is mirrored.
 */
using UnityEngine;
public class TriggerMataEnemigos : MonoBehaviour {
    private float triggerOnTheRightModifier = 1;
    private float distanceToMove = 0.2f;
    public bool WillKillEnemy = true;
	// Use this for initialization
	void Start () {
        // This is an exact comparison, so only a scale of exactly -1 flips the push.
        if (this.transform.parent.parent.localScale.x == -1)
            triggerOnTheRightModifier = -1;
	}
	
    void OnTriggerStay(Collider col)
    {        
        if (col.tag == "RandallCC" && col.name != "RandallCC")
        {            
            randallCharacterController rndChar = col.GetComponent<randallCharacterController>();            
            if (rndChar.ThisIsAnEnemy)
            {
                if (WillKillEnemy)
                    rndChar.MyBotController.Die();
                else
                {
                    rndChar.NoVelocity();
                    UnityEngine.Vector3 newPos = rndChar.transform.localPosition;
                    newPos.x += distanceToMove * triggerOnTheRightModifier;
                    rndChar.transform.localPosition = newPos;
                }                    
            }            
        }
    }
}
