/// <summary>
/// Enemy variant identifiers numbered in order from 0 (TribeWarrior_MELEE); None is last at 30, so
/// a default EnemyClass is TribeWarrior_MELEE, and inserting a value renumbers all later members.
/// </summary>
public enum EnemyClass
{
	TribeWarrior_MELEE,
	TribeWarrior_FURTIVO,
	EnemigoPrueba,
	EnemigoNovato_01,
	EnemigoVolador_01,
	EnemigoNovato_02,
	EnemigoNovato_03,
	EnemigoNovato_02_2,
	EnemigoVoladorCabecita,
	EnemigoChango,
	EnemigoSpider_01,
	EnemigoChangoV2,
	EnemigoChangoV3,
	EnemigoChango_Proyectil,
	EnemigoChango_Escudo,
	EnemigoRecolector,
	EnemigoSpiderMelee,
	TribeWarrior_2,
	TribeWarrior_3,
	EnemigoChangoTutorial,
	EnemigoMinero,
	EnemigoMineroAcelerado,
	EnemigoMinoBoss,
	EnemigoLavaman,
	EnemigoCarcelero,
	EnemigoNovato,
	EnemigoNovatoPlus,
	EnemigoWarden,
	EnemigoChicaPunk,
	EnemigoRandallViejo,
	None
}
