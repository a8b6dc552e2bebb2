// A string's hash that stays the same from one run to the next (string.GetHashCode does not on .NET),
// so that the quest keys kept in a saved game match in the next run.
public static class StringExtension
{
	public static int GetStableHashCode( this string text )
	{
		unchecked
		{
			int hash = (int)2166136261;
			foreach ( char c in text )
			{
				hash = ( hash ^ c ) * 16777619;
			}
			return hash;
		}
	}
}
