/*
 * Applies the player's saved theme choices (card face set, card back set and background set) to
 * the menu, and cycles through those choices. On Awake it rebuilds three selector panels from
 * prefabs, sets the background sprite, picks random card-face indices and paints the decorative
 * menu images with them. The saved indices live in PlayerPrefsX under three keys and index into
 * arrays on the GameConstructor singleton. UpdateCardsInMenu reads indexesCardSprites, which Awake
 * fills.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ThemeManager : Singleton<ThemeManager>
{
	public RectTransform[] cardDecorContainers;
	public Image backgroundImage;
	public RectTransform cardSetContainer;
	public RectTransform backgroundSetContainer;
	public RectTransform backSuitSetContainer;
	public GameObject cardSetPrefab;
	public GameObject backgroundSetPrefab;
	public GameObject backSuitSetPrefab;
	int indexCardSet;
	int indexBackgroundSet;
	int indexBackSuitSet;
	/// <summary>
	/// One card-face index per Image under the first decor container. Every container reuses the
	/// same list, so all of them show the same pattern.
	/// </summary>
	int [] indexesCardSprites;

	// Use this for initialization
	void Awake () 
	{
           // Clearing first leaves each container holding only the freshly instantiated set.
           Utils.ClearChildTransforms(cardSetContainer.transform);
           Utils.ClearChildTransforms(backgroundSetContainer.transform);
           Utils.ClearChildTransforms(backSuitSetContainer.transform);
           GameObject cardSetPref = Instantiate(cardSetPrefab, cardSetContainer, false);
           cardSetPref.GetComponent<CardSetHandler>().Init();
           GameObject backSuitSet = Instantiate(backSuitSetPrefab, backSuitSetContainer, false);
           backSuitSet.GetComponent<BackSuitSetHandler>().Init();
           GameObject backgroundSetPref = Instantiate(backgroundSetPrefab, backgroundSetContainer, false);
           backgroundSetPref.GetComponent<BackgroundSetHandler>().Init();

           backgroundImage.sprite = GetCurrentBackgroundImage();
           if (cardDecorContainers.Length > 0)
           {
               // GetComponentsInChildren also counts an Image on the container object itself.
               int count = cardDecorContainers[0].GetComponentsInChildren<Image>().Length;
               indexesCardSprites = new int[count];
               for (int i = 0; i < indexesCardSprites.Length; i++)
               {
                   // The integer overload excludes the upper bound, so values fall in 0..51.
                   indexesCardSprites[i] = Random.Range(0, 52);
               }
           }
           // This has to run after the array is filled, because painting reads indexesCardSprites.
           UpdateCardsInMenu();
	}

    public void UpdateCardsInMenu()
    {
        if (cardDecorContainers.Length > 0)
        {
            for (int i = 0; i < cardDecorContainers.Length; i++)
            {
                Image[] cardBG = cardDecorContainers[i].GetComponentsInChildren<Image>();
                // A container whose Image count differs from the first one is skipped instead of
                // being indexed out of range.
                if (cardBG.Length != indexesCardSprites.Length)
                {
                    continue;
                }
                for (int k = 0; k < cardBG.Length; k++)
                {
                    // This reads the currently saved card set, so a repeat call after NextCardSet
                    // repaints the same positions from the new set.
                    cardBG[k].sprite = GetCurrentCardSuit(indexesCardSprites[k]);
                }
            }
        }
    }

    int GetCardSetIndex()
    {
	    return PlayerPrefsX.GetInt("CardSetIndex", 0);
    }

    int GetBackgroundSetIndex()
    {
	    return PlayerPrefsX.GetInt("backGrouindsSetindex", 0);
    }
    int GetBackSuitIndex()
    {
	    return PlayerPrefsX.GetInt("BackSuitSetINdex", 0);
    }
    public Sprite GetCurrentCardSuit(int indexCard)
    {
	    return SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.cardSets[GetCardSetIndex()].collection[indexCard] as Sprite;
    }

    public Sprite GetCurrentBackgroundImage()
    {
	    // Slot 0 of a background entry is the background image and slot 1 is its icon.
	    return SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.backgroundAndIcons[GetBackgroundSetIndex()].collection[0] as Sprite;
    }

    public Sprite GetCurrentBackgroundIcon()
    {
	    return SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.backgroundAndIcons[GetBackgroundSetIndex()].collection[1] as Sprite;
    }

    public Sprite GetCurrentBackSuit()
    {
	    return SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.backSuits[GetBackSuitIndex()];
    }

    public void NextCardSet()
    {
	    int indexCardSet = GetCardSetIndex();
         indexCardSet++;
         // Example: with 3 sets and a saved index of 2, the increment gives 3, which wraps to 0.
         if (indexCardSet >= SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.cardSets.Length)
         {
             indexCardSet = 0;
         }
	    // This only saves the index. Sprites already on screen change only when something reads
	    // them again.
	    PlayerPrefsX.SetInt("CardSetIndex", indexCardSet);
    }

    public void NextBackSuitSet()
    {
	    int indexBackSuitSet = GetBackSuitIndex();
         indexBackSuitSet++;
         if (indexBackSuitSet >= SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.backSuits.Length)
         {
             indexBackSuitSet = 0;
         }
	    PlayerPrefsX.SetInt("BackSuitSetINdex", indexBackSuitSet);
    }

    public void NextBackgroundSet()
    {
	    int indexBackgroundSet = GetBackgroundSetIndex();
         indexBackgroundSet++;
         if (indexBackgroundSet >= SingletonPrefab<CyneVik.GameConstructor.GameConstructor>.Instance.backgroundAndIcons.Length)
         {
             indexBackgroundSet = 0;
         }
         PlayerPrefsX.SetInt("backGrouindsSetindex", indexBackgroundSet);
    }
}
