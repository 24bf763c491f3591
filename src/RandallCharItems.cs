/*
 * Twenty names: SpecialPass (0) through LlaveFabrica2 (12), then seven BossFight_ entries numbered
 * 13 to 19.
 */
using UnityEngine;

public enum RandallCharItems
{
	SpecialPass,
	Periodico,
	FotoPrensa,
	Totem,
	FotoLavaman,
	FotoRandall,
	LLaveRecolector,
	LlavePrision1,
	LlavePrision2,
	LlavePrision3,
	LlaveCarcelero,
	LlaveFabrica1,
	LlaveFabrica2,
	BossFight_Recolector,
	BossFight_Carcelero,
	BossFight_Lavaman,
	BossFight_ChikaPunk,
	BossFight_DosRecolectores,
	BossFight_PlantaReciclaje,
	BossFight_Viejo
}
