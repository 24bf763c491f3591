/// <summary>
/// Projectile identifiers from 0 (GotaAcido01) to 22 (ProyectilChicaPunk); many come in
/// Aliado/Hostil pairs, and ProyectilConGravedad2 sits at 18, apart from ProyectilConGravedad at 5.
/// </summary>
public enum ProjectileClass
{
	GotaAcido01,
	ProyectilBastonChangoAliado,
	ProyectilBastonChangoHostil,
	ProyectilCabecitaAliado,
	ProyectilCabecitaHostil,
	ProyectilConGravedad,
	ProyectilDanioEstaticoAliado,
	ProyectilDanioEstaticoAliadoDashEnd,
	ProyectilDanioEstaticoHostil,
	ProyectilDanioEstaticoHostilDashEnd,
	ProyectilEnemigoVolador,
	ProyectilMascaraNativo1,
	ProyectilMascaraNativo2,
	ProyectilMascaraNativo3,
	ProyectilRandallAliado,
	ProyectilRandallHostil,
	ProyectilRandallMental,
	ProyectilRecolectorHostil,
	ProyectilConGravedad2,
	ProyectilRoca_01,
	ProyectilRoca_02,
	ProyectilRoca_03,
	ProyectilChicaPunk
}
