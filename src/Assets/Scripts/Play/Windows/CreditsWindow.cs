/*
 * Credits window that, on Start, shows a localized free-version label followed by the application
 * version, and opens a given URL.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsWindow : Window<CreditsWindow>
{
	[SerializeField] Text versionText;

	void Start()
	{
		versionText.text = string.Format("{0} {1}", LocalizationUtility.GetValueByKey("FJORDSTAR_VERSION_" + Version.VersionState.Free.ToString().ToUpper()), Application.version);
	}

	public void OpenURL(string url) 
	{
		Application.OpenURL(url);
	}
}
