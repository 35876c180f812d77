/*
 * Recolors a background image and an icon image to show an on or off state, then sets the sibling
 * Toggle component to that same state.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class SFXToggle : MonoBehaviour 
{
	public Image backgroundImage;
	public Image iconImage;
	public Color backgroundImageColorActive;
	public Color backgroundImageColorUnactive;
	public Color iconImageColorActive;
	public Color iconImageColorUnactive;

	private Toggle _toggle;

	
	void Awake ()
	{
		_toggle = GetComponent<Toggle> ();
	}

	public void Toggle (bool isOn)
	{
		if (isOn)
		{
			backgroundImage.color = backgroundImageColorActive;
			iconImage.color = iconImageColorActive;
		}
		else 
		{
			backgroundImage.color = backgroundImageColorUnactive;
			iconImage.color = iconImageColorUnactive;
		}
		
		// Looks the Toggle up again in case this runs before Awake has cached it.
		if (_toggle == null)
		{
			_toggle = GetComponent<Toggle> ();
		}
		
		// When this changes the value, Unity's Toggle raises its onValueChanged event.
		_toggle.isOn = isOn;

	}
}
