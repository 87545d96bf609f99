/*
 * Looks up each named layer's index once, when the static fields initialise, and derives the
 * matching single-bit masks in Masks.
 */
using UnityEngine;

namespace DorraVex
{
	public static class Layers
	{
		public static readonly int
		Player = LayerMask.NameToLayer("Player"),
		Enemy = LayerMask.NameToLayer("Enemy"),
		Gem = LayerMask.NameToLayer("Gem"),
		PowerUp = LayerMask.NameToLayer("PowerUp"),
		Wall = LayerMask.NameToLayer("Wall"),
		Laser = LayerMask.NameToLayer("Laser"),
		Recycle = LayerMask.NameToLayer("Recycle"),
		Spell = LayerMask.NameToLayer("Spell");


		public static bool IsLayerInMask(int layer, int layermask)
		{
			// OR-ing in the layer's bit leaves the mask unchanged only if that bit is already set:
			// layer 3 with mask 0b1010 gives 0b1010, so the result is true.
			return layermask == (layermask | (1 << layer));
		}
		public class Masks
		{
			public static readonly int
			PlayerMask = 1 << Player,
			EnemyMask = 1 << Enemy,
			GemMask = 1 << Gem,
			ItemMask = 1 << PowerUp,
			WallMask = 1 << Wall,
			LaserMask = 1 << Laser,
			RecycleMask = 1 << Recycle,
			SpellMask = 1 << Spell;
		}
	}
}
