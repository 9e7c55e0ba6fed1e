/*
 * One size stage of the player: its type, its uniform scale factor and the fragment count needed
 * to leave it.
 */
using System;
using UnityEngine;
using Assets.Scripts.Com.Game;

namespace Assets.Scripts.Com.Game
{
    [Serializable]
    public class PlayerScaleCondition
    {
        public Enums.GalraliaType Type;
        public float ScaleKoef;
        public float EvolutionBorder;
    }
}
