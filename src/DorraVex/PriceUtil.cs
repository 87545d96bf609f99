/*
 * Computes shop prices. Characters and themes start at 100 and double for each item already
 * unlocked, capped at 10000. Upgrade levels go through a shared curve whose per-level multiplier
 * declines from a start value to a floor, with all curve parameters read from Gameplay.current.
 */
using System;

namespace DorraVex
{
	public static class PriceUtil
	{
		public static long CalculateCharacterPrice()
		{
			long startPrice = 100;
			int numOfUnlocked = CharacterProfile.instance.GetUnlockedCount();
			for (int i = 0; i < numOfUnlocked; i++)
			{
				// Three unlocked gives 800; from 7 unlocked (12800) the 10000 cap applies.
				startPrice = startPrice * 2;
			}
			return Math.Min(startPrice, 10000);
		}

		public static long CalculateThemePrice()
		{
			long startPrice = 100;
			int numOfUnlocked = ThemeProfile.instance.GetUnlockedCount();
			for (int i = 0; i < numOfUnlocked; i++)
			{
				startPrice = startPrice * 2;
			}
			return Math.Min(startPrice, 10000);
		}

		public static long CalculateFireRatePrice()
		{
			return CalculatePrice(WeaponProfile.instance.fireRateLevel);
		}

		public static long CalculateFirePowerPrice()
		{
			return CalculatePrice(WeaponProfile.instance.firePowerLevel);
		}

		public static long CalculateGemPrice()
		{
			return CalculatePrice(IncomeProfile.instance.gemLevel);
		}

		public static long CalculateOfflineIncomePrice()
		{
			return CalculatePrice(IncomeProfile.instance.offlineIncomeLevel);
		}

		public static long CalculatePetPrice1(string id)
		{
			// A pet upgrade is priced from the pet's current ability upgrade value, on the same
			// curve as the other upgrades.
			return CalculatePrice(PetProfile.instance.GetPetInfoById(id).abilityUpgradeValue1);
		}

		public static long CalculatePetPrice2(string id)
		{
			return CalculatePrice(PetProfile.instance.GetPetInfoById(id).abilityUpgradeValue2);
		}

		public static long CalculatePrice(int level)
		{
			var gameplay = Gameplay.current;
			return CalculatePrice(level, gameplay.startPrice, gameplay.priceStartMultiplier, gameplay.priceEndMultiplier, gameplay.priceMultiplierDecline);
		}

		private static long CalculatePrice(int level, double startPrice, double multiplierStart, double multiplierEnd, double multiplierDecline)
		{
			// Levels 0 and 1 have fixed prices of 1 and 3, whatever the Gameplay settings are.
			if (level == 0)
			{
				return 1;
			}
			else if (level == 1)
			{
				return 3;
			}
			else
			{
				var price = startPrice;
				var multiplier = multiplierStart;
				// With start 10, multiplier 2, floor 1.5 and decline 0.25, level 3 gives 10 × 2 ×
				// 1.75 × 1.5 = 52.5, truncated to 52.
				for (int i = 0; i < level; i++)
				{
					price *= multiplier;
					multiplier -= multiplierDecline;
					multiplier = Math.Max(multiplier, multiplierEnd);
				}

				return (long)price;
			}
		}
	}
}
