/// <summary>
/// Tutorial_ entries run from 0 to 10, then Mapa_ sections for six places from 11 to 29.
/// Tutorial_Jump sits last at 30, apart from the other tutorials, so any value inserted before it
/// renumbers it.
/// </summary>
public enum TutorialType
{
	Tutorial_Pelea00,
	Tutorial_Pelea01,
	Tutorial_Pelea02,
	Tutorial_Pelea03,
	Tutorial_Dash,
	Tutorial_Hop,
	Tutorial_Parkour,
	Tutorial_Ledge,
	Tutorial_Mental,
	Tutorial_ControlMental,
	Tutorial_EnergiaMental,
	Mapa_Academia_Seccion1,
	Mapa_Academia_Seccion2,
	Mapa_Academia_Seccion3,
	Mapa_Prision_Seccion1,
	Mapa_Prision_Seccion2,
	Mapa_Prision_Seccion3,
	Mapa_Prision_Seccion4,
	Mapa_Fabrica_Seccion1,
	Mapa_Fabrica_Seccion2,
	Mapa_Fabrica_Seccion3,
	Mapa_Catacumbas_Seccion1,
	Mapa_Catacumbas_Seccion2,
	Mapa_Catacumbas_Seccion3,
	Mapa_Reciclaje_Seccion1,
	Mapa_Reciclaje_Seccion2,
	Mapa_Reciclaje_Seccion3,
	Mapa_Laboratorio_Seccion1,
	Mapa_Laboratorio_Seccion2,
	Mapa_Laboratorio_Seccion3,
	Tutorial_Jump
}
