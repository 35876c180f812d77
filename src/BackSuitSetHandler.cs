using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Themes panel's card-back entry: shows the current back; its button steps to the next.
/// </summary>
public class BackSuitSetHandler : MonoBehaviour
{
	public Image previewImage;
	public Button nextButton;

	public void Init()
	{
		UpdatePreview ();
		nextButton.onClick.AddListener (() => {
			Singleton<ThemeManager>.Instance.NextBackSuitSet ();
			UpdatePreview ();
		});
	}

	void UpdatePreview()
	{
		previewImage.sprite = Singleton<ThemeManager>.Instance.GetCurrentBackSuit ();
	}
}
