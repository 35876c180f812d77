using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Themes panel's card-set entry: shows a face of the current set; its button steps to the next.
/// </summary>
public class CardSetHandler : MonoBehaviour
{
	public Image previewImage;
	public Button nextButton;

	public void Init()
	{
		UpdatePreview ();
		nextButton.onClick.AddListener (() => {
			Singleton<ThemeManager>.Instance.NextCardSet ();
			Singleton<ThemeManager>.Instance.UpdateCardsInMenu ();
			UpdatePreview ();
		});
	}

	void UpdatePreview()
	{
		previewImage.sprite = Singleton<ThemeManager>.Instance.GetCurrentCardSuit (0);
	}
}
