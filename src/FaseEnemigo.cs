/*
 * Serializable pairing of a health value with the search-and-attack profile for that phase.
 */
using System;
using UnityEngine;

[Serializable]
public class FaseEnemigo 
{
    public float VidaParaIniciarFase;
    public PerfilPrefab_SearchAndAttack ComportamientoParaFase;
}
