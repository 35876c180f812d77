using UnityEngine;

/// <summary>
/// The card prefab's component. Its layer follows its deck: "DragCard" while dragged, so the drop ray
/// finds what lies under it, and "Card" otherwise.
/// </summary>
public class Card : MonoBehaviour
{
	public RangCard rang;
	public SuitCard suit;
	public bool isOpen;
	public bool canTaken;
	public Deck deck;
	public SpriteRenderer helperFrom;
	public SpriteRenderer helperTo;

	public void SetDeck(Deck _deck)
	{
		deck = _deck;
		gameObject.layer = LayerMask.NameToLayer (deck is DragDeck ? "DragCard" : "Card");
	}

	public Deck GetDeck()
	{
		return deck;
	}

	public bool IsOpenCard()
	{
		return isOpen;
	}

	public bool CanTaken()
	{
		return canTaken;
	}

	public void FlipCard()
	{
		isOpen = !isOpen;
		UpdateViewSprite ();
	}

	/// <summary>
	/// Faces are stored 13 to a suit, in rank order.
	/// </summary>
	public void UpdateViewSprite()
	{
		GetComponent<SpriteRenderer> ().sprite = isOpen
			? Singleton<ThemeManager>.Instance.GetCurrentCardSuit ((int)suit * 13 + (int)rang)
			: Singleton<ThemeManager>.Instance.GetCurrentBackSuit ();
	}

	public void SetOrder(int order)
	{
		GetComponent<SpriteRenderer> ().sortingOrder = order;
	}
}
