/*
 * Static helpers for the app edition. They build a store link from a URL prefix and a bundle
 * identifier and open it through Application.OpenURL.
 */
using UnityEngine;

public class Version : MonoBehaviour
{
	public static bool IsCompleteVersion
	{
		get
		{
			return false;
		}
	}

	public static bool IsUnlockedTravelVersion
	{
		get
		{
			return false;
		}
	}

	public const Version.VersionState currentVersion = VersionState.Free;

	public enum VersionState
	{
		Free,
		UnlockedTravel,
		Complete
	}

	private const string storeURL = "market://details?id=";

	/// <summary>
	/// Maps an edition to its bundle identifier. Any state without its own case, such as
	/// UnlockedTravel, falls to default and returns string.Empty.
	/// </summary>
	public static string GetBundleIdentifier(Version.VersionState version)
	{
		switch (version)
		{
			default: 
				return string.Empty;

			case VersionState.Complete:
				return "com.TorleRio.FjordStarComplete";

			case VersionState.Free:
				return "com.TorleRio.FjordStarFree";
		}
	}

	public static void LinkToStoreThisApp()
	{
		// Joins the store prefix directly to the Free identifier, with no separator, to form the
		// full link.
		Application.OpenURL( string.Format( "{0}{1}", storeURL,
			GetBundleIdentifier( VersionState.Free ) ) );
	}

	public static void LinkToStoreCompleteVersion()
	{
		Application.OpenURL( string.Format( "{0}{1}", storeURL,
			GetBundleIdentifier( VersionState.Complete ) ) );
	}
}
