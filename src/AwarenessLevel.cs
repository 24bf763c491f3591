/// <summary>
/// Idle is 0 and EnemyActive 20; a default field reads as Idle.
/// </summary>
public enum AwarenessLevel
{
	Idle,
	Patrolling,
	Searching,
	Engaging,
	EngagingRanged,
	ActiveDefense,
	PasiveDefense,
	Counter,
	Dying,
	Stunned,
	Unbalanced,
	Crumple,
	SoftKnockDown,
	HardKnockDown,
	Invulnerable,
	Communicating,
	Retreating,
	Controlled,
	Reacting,
	OutsideEncounter,
	EnemyActive,
	/// <summary>
	/// Checked by some behaviours; nothing sets them yet.
	/// </summary>
	NonActive,
	Suspended,
	SENSORIAL_CONCIENTIOUS
}
