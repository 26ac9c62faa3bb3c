/*
 * Opens the configured privacy policy address with Application.OpenURL when ShowPrivacyPolicy is
 * called.
 */
using UnityEngine;

public class WebMenuItem : OptionsMenuItem
{
	#region Fields
	[SerializeField] private string m_PrivacyURL = string.Empty;
	#endregion Fields

	#region Methods
	public void ShowPrivacyPolicy()
	{
		Application.OpenURL(m_PrivacyURL);
	}
	#endregion Methods
}
