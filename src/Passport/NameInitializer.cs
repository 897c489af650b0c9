/*
 * Sets up the name input once: it shows the stored name as placeholder text, or a localized prompt
 * with the label in the alert colour when no name is stored, then removes itself.
 */
using UnityEngine;
using Passport;

namespace Passport
{
	public class NameInitializer : MonoBehaviour 
	{
		[SerializeField]
		Color _mainTextColor = new Color(96.0f / 255, 76.0f / 255, 63.0f / 255);
		[SerializeField]
		Color _alertTextColor = new Color(178.0f / 255, 178.0f / 255, 178.0f / 255);

		void Update () 
		{
			var input = GetComponent<UIInput>();
			var baseLabel = GetComponent<UILabel>();

			if (!string.IsNullOrEmpty(PassportTemporarySettings.shared.name))
			{
				baseLabel.text = string.Empty;
				baseLabel.color = _mainTextColor;

				input.activeColor = _mainTextColor;
				input.text = string.Empty;
				input.defaultText = PassportTemporarySettings.shared.name;
			}
			else
			{
				baseLabel.text = string.Empty;
				baseLabel.color = _alertTextColor;

				input.activeColor = _mainTextColor;
				input.text = string.Empty;
				input.defaultText = Localization.instance.Get("PP_Page0_NameValue");	
			}

			// Removing the component keeps later frames from overwriting what the user types.
			Destroy(this);
		}
	}
}
