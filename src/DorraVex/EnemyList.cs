/*
 * A creatable asset holding the runtime list of live enemy controllers.
 */
using UnityEngine;

namespace DorraVex
{
	[CreateAssetMenu]
	public class EnemyList : RuntimeList<EnemyController>
	{
	}
}
