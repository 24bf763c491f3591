/// <summary>
/// Attack phases in declared order: not attacking, start-up, active, recovery, numbered 0 to 3.
/// </summary>
public enum FightingStates
{
	NotAttacking,
	AttackStartUp,
	AttackActive,
	AttackRecovery
}
