/*
 * Brother health type; inherits all behaviour from PlayerHealth unchanged.
 */
using UnityEngine;

namespace DorraVex
{
	public class BrotherHealth : PlayerHealth
	{
	}
}
