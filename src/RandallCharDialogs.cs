/// <summary>
/// Dialogue identifiers, with NONE first as default 0 and Dialogo4_Lab last at 50. Each name ends
/// in a place, Ciudad, Academia, Prision, Bosque, Fabrica, Catacumbas, Planta or Lab, and each
/// place's entries sit together. Values follow declaration order, so inserting a name shifts every
/// later number, and stored ints would then name a different dialogue.
/// </summary>
public enum RandallCharDialogs
{
	NONE,
	DialogoChica_Ciudad,
	DialogoAcademia_Ciudad,
	DialogoPrision_Ciudad,
	DialogoCatacumbas_Ciudad,
	DialogoTienda_Ciudad,
	DialogoInicio_Academia,
	Dialogo2_Academia,
	Dialogo3_Academia,
	DialogoLedge_Academia,
	Dialogo5_Academia,
	Dialogo6_Academia,
	DialogoRecolector_Academia,
	Dialogo75_Academia,
	Dialogo8_Academia,
	DialogoInicio_Prision,
	DialogoEncerrado_Prision,
	DialogoCabecita_Prision,
	DialogoMentalPower_Prision,
	DialogoLlave_Prision,
	DialogoMindControl_Prision,
	DialogoMino_Prision,
	DialogoCarcelero_Prision,
	DialogoInstruccionesMono_Prision,
	DialogoEnergyRestorer_Prision,
	Dialogo1_Bosque,
	Dialogo2_Bosque,
	Dialogo3_Bosque,
	Dialogo4_Bosque,
	Dialogo5_Bosque,
	Dialogo6_Bosque,
	Dialogo1_Fabrica,
	DialogoMinero_Fabrica,
	Dialogo2_Fabrica,
	Dialogo3_Fabrica,
	Dialogo4_Fabrica,
	Dialogo5_Fabrica,
	Dialogo1_Catacumbas,
	Dialogo2_Catacumbas,
	Dialogo3_Catacumbas,
	Dialogo4_Catacumbas,
	Dialogo1_Planta,
	Dialogo2_Planta,
	Dialogo3_Planta,
	DialogoMochila_Planta,
	DialogoMaestro_Planta,
	Dialogo_Lab,
	Dialogo1_Lab,
	Dialogo2_Lab,
	Dialogo3_Lab,
	Dialogo4_Lab
}
