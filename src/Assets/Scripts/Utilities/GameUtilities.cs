/*
 * Helpers for localized enum labels, coin flips, percentage rounding and a pool of StringBuilders.
 * Each label helper builds its key from a prefix and the upper-case enum name, so
 * Sector.Balderossa looks up "SECTOR_BALDEROSSA".
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Utilities
{
	public static class GameUtilities
	{
		// Where the files shared between the free and the complete version are kept
		public static string SharedPersistantDataPath { get { return Application.persistentDataPath; } }

		public static string GalaxySectorToString( Sector sector )
		{
			return LocalizationUtility.GetValueByKey( "SECTOR_" + sector.ToString().ToUpper() );
		}

		public static string FactionNameToString( FactionName faction )
		{
			return LocalizationUtility.GetValueByKey( "FACTION_NAME_" + faction.ToString().ToUpper() );
		}

		public static string GetDifficultyToString( ChoiceDifficulty difficulty )
		{
			return LocalizationUtility.GetValueByKey( "CHOICE_DIFFICULTY_" + difficulty.ToString().ToUpper() );
		}

		public static bool FiftyFifty()
		{
			return Random.value < 0.5f;
		}

		// 0.25f -> 25
		public static int PercentToInt( float percent )
		{
			// Adding 0.5 before flooring rounds halves up: 0.125 gives 12.5 + 0.5 = 13, and -0.125
			// gives -12.
			return Mathf.FloorToInt( percent * 100f + 0.5f );
		}

		public static class StringBuilderPool
		{
			static readonly Stack<StringBuilder> pool = new Stack<StringBuilder>();

			public static StringBuilder Borrow()
			{
				return pool.Count > 0 ? pool.Pop() : new StringBuilder();
			}

			public static void Return( StringBuilder sb )
			{
				// Length 0 empties the builder but keeps its capacity for the next Borrow.
				sb.Length = 0;
				pool.Push( sb );
			}
		}
	}
}
