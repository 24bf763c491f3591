/*
 * Places the character's hurtbox to fit the current animation. RandallHurtBox lists the segment
 * start frames for one animation name, each with a matching local position and scale. listHurts
 * fills the first seven table entries at Start, unless the character is an enemy. Each FixedUpdate
 * enables the box collider once life is above zero and disables it once life drops to zero or
 * below. Otherwise it finds the entry named like the controller's ANIM_NAME and applies the
 * position and scale of the segment holding currFrame.
 */
using UnityEngine;

[System.Serializable]
public class RandallHurtBox
{
	public string NameAnima;
	public int[] frameRange;
	public Vector2[] objectPosition;
	public Vector2[] objectScale;
	public bool vul_HighQuadrant = true; 
	public bool vul_MediumQuadrant= true; 
	public bool vul_LowQuadrant = true; 
}
public class hurtBox_a_randall : MonoBehaviour {
	
	public GameObject				playerCC;
	public randallCharacterController         playerCCcode;
    private RandallHurtBox			hurtActive;
	public RandallHurtBox[]			AnimasHurtBox = new RandallHurtBox[100];
	private BoxCollider				collider;
	
	private Vector3 positionHurtBox					= Vector3.zero;
	public Vector3 scaleHurtBox						= Vector3.zero;

	public bool _enabled							= true;

	private bool _initialized						= false;
	
	/// <summary>
	/// listHurts reads playerCCcode.ThisIsAnEnemy, so playerCCcode must be assigned before Start.
	/// </summary>
	void Start() {
		listHurts();

		_enabled			= true;
		_initialized		= false;
		collider			= GetComponent<BoxCollider>();
	}
		
	void FixedUpdate() {

		if(!playerCC)
		{
			return;
		}

		// _initialized makes each enable or disable happen once per change of life state rather
		// than every step.
		if(!_initialized && playerCCcode.LifeGauge.CurrentValue > 0)
		{
			_initialized	= true;
			if(collider)
			{
				collider.enabled	= true;
			}
		}

		if(_initialized && playerCCcode.LifeGauge.CurrentValue <= 0)
		{
			if(collider)
			{
				collider.enabled	= false;
			}
			_initialized			= false;
			return;
		}

		for(int a = 0; a < AnimasHurtBox.Length; a++)
		{
			if(playerCCcode.ANIM_NAME == AnimasHurtBox[a].NameAnima)
			{
				for(int b = 0; b < AnimasHurtBox[a].frameRange.Length; b++)
				{
					// frameB is a segment's start and frameA its end: the next start, or totFrame
					// for the last segment. With frameRange {0, 5} and totFrame 12, currFrame 7
					// falls in [5, 12) and uses index 1.
					float frameA		= 0;
					float frameB		= AnimasHurtBox[a].frameRange[b];
					float frameC		= playerCCcode.currFrame;
					if(b < AnimasHurtBox[a].frameRange.Length - 1){
						frameA			= AnimasHurtBox[a].frameRange[b + 1];
					}else {
						frameA			= playerCCcode.totFrame;
					}
					// Enemies are never repositioned here, and depth scale is fixed at 0.1.
					if(frameC >= frameB && frameC < frameA  && !playerCCcode.ThisIsAnEnemy){
						positionHurtBox.x        = AnimasHurtBox[a].objectPosition[b].x;
						positionHurtBox.y        = AnimasHurtBox[a].objectPosition[b].y;
						positionHurtBox.z        = 0;
						transform.localPosition  = positionHurtBox;

						scaleHurtBox.x        = AnimasHurtBox[a].objectScale[b].x;
						scaleHurtBox.y        = AnimasHurtBox[a].objectScale[b].y;
						scaleHurtBox.z        = 0.1f;
						transform.localScale  = scaleHurtBox;
					}
				}
				
				// Only the first entry with a matching name is used.
				break;
			}
		}
	}
	
	/// <summary>
	/// Leaves hurtActive as the first matching entry, or null, and reports whether one was found.
	/// </summary>
	private bool searchAnima() {

		bool resp				= false;
		hurtActive				= null;
		
		for(int a = 0; a < AnimasHurtBox.Length; a++)
		{
			if(playerCCcode.ANIM_NAME == AnimasHurtBox[a].NameAnima)
			{
				resp			= true;
				hurtActive		= AnimasHurtBox[a];
				break;
			}
		}
		return resp;
	}

	private void listHurts()
	{
		if(playerCCcode.ThisIsAnEnemy)
			return;

		// Each entry has one segment starting at frame 0, so one position and scale holds for the
		// whole animation.
		AnimasHurtBox[0]								= new RandallHurtBox();
		AnimasHurtBox[0].NameAnima						= "jump";
		AnimasHurtBox[0].frameRange						= new int[1]{0};
		AnimasHurtBox[0].objectPosition					= new Vector2[1]{new Vector2(-0.003906f, -0.02512f)};
		AnimasHurtBox[0].objectScale					= new Vector2[1]{new Vector2(1.0643f, 2.4958f)};

		AnimasHurtBox[1]								= new RandallHurtBox();
		AnimasHurtBox[1].NameAnima						= "run";
		AnimasHurtBox[1].frameRange						= new int[1]{0};
		AnimasHurtBox[1].objectPosition					= new Vector2[1]{new Vector2(0, 0)};
		AnimasHurtBox[1].objectScale					= new Vector2[1]{new Vector2(1.72f, 3.36f)};

		AnimasHurtBox[2]								= new RandallHurtBox();
		AnimasHurtBox[2].NameAnima						= "stand";
		AnimasHurtBox[2].frameRange						= new int[1]{0};
		AnimasHurtBox[2].objectPosition					= new Vector2[1]{new Vector2(0.0971f, -0.1384f)};
		AnimasHurtBox[2].objectScale					= new Vector2[1]{new Vector2(1.1643f, 2.8452f)};

		AnimasHurtBox[3]								= new RandallHurtBox();
		AnimasHurtBox[3].NameAnima						= "hop";
		AnimasHurtBox[3].frameRange						= new int[1]{0};
		AnimasHurtBox[3].objectPosition					= new Vector2[1]{new Vector2(0.0f, -0.0205f)};
		AnimasHurtBox[3].objectScale					= new Vector2[1]{new Vector2(1.0646f, 1.5945f)};

		AnimasHurtBox[4]								= new RandallHurtBox();
		AnimasHurtBox[4].NameAnima						= "dash";
		AnimasHurtBox[4].frameRange						= new int[1]{0};
		AnimasHurtBox[4].objectPosition					= new Vector2[1]{new Vector2(0.0f, 0)};
		AnimasHurtBox[4].objectScale					= new Vector2[1]{new Vector2(2.23f, 1.68f)};

		AnimasHurtBox[5]								= new RandallHurtBox();
		AnimasHurtBox[5].NameAnima						= "dashDw";
		AnimasHurtBox[5].frameRange						= new int[1]{0};
		AnimasHurtBox[5].objectPosition					= new Vector2[1]{new Vector2(0.0f, 0)};
		AnimasHurtBox[5].objectScale					= new Vector2[1]{new Vector2(1.72f, 1.55f)};

		AnimasHurtBox[6]								= new RandallHurtBox();
		AnimasHurtBox[6].NameAnima						= "crouch";
		AnimasHurtBox[6].frameRange						= new int[1]{0};
		AnimasHurtBox[6].objectPosition					= new Vector2[1]{new Vector2(0.0f, 0)};
		AnimasHurtBox[6].objectScale					= new Vector2[1]{new Vector2(1.72f, 0.29f)};
	}
}
