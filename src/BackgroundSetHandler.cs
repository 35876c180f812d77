using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Themes panel's background entry: shows the current background's icon; its button steps to
/// the next and puts it behind the game.
/// </summary>
public class BackgroundSetHandler : MonoBehaviour
{
	public Image previewImage;
	public Button nextButton;

	public void Init()
	{
		UpdatePreview ();
		nextButton.onClick.AddListener (() => {
			Singleton<ThemeManager>.Instance.NextBackgroundSet ();
			Singleton<ThemeManager>.Instance.backgroundImage.sprite = Singleton<ThemeManager>.Instance.GetCurrentBackgroundImage ();
			UpdatePreview ();
		});
	}

	void UpdatePreview()
	{
		previewImage.sprite = Singleton<ThemeManager>.Instance.GetCurrentBackgroundIcon ();
	}
}
