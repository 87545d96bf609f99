/*
 * Runtime list of power-up instances; unlike EnemyList, it has no asset menu entry.
 */
using UnityEngine;

namespace DorraVex
{
	public class PowerUpList : RuntimeList<PowerUp>
	{
	}
}
