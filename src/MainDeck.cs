/*
 * Keeps the draw pile in one list, draws it as small stacks with one card showing per stack, hands
 * out cards from the end of the list and shows how many deals remain.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainDeck : Deck
{
	public Text countGroupTakenCards;

	public void InitDeck(List<Card> _cards)
	{
		// Keeps the caller's list itself, and makes each card point back to this deck.
		cards = _cards;
		for (int i = 0; i < cards.Count; i++)
		{
			cards[i].SetDeck (this);
			cards[i].gameObject.name = cards[i].suit + "_" + cards[i].rang;
			
		}
		transform.position = Singleton<GridManager>.Instance.Grid2WorldCoord (coordDeck);
		countGroupTakenCards.transform.position = Camera.main.WorldToScreenPoint (transform.position);
		UpdateView ();
	}

	public override void DrawDeck()
	{
		float z = 0;
		int order = 100;
		int groupIndex = 0;

		Vector3 scaleBlock = Singleton<GridManager>.Instance.GetBlockScale (slotSprite.sprite);
		transform.localScale = new Vector3 (scaleBlock.x, scaleBlock.y, 1);
		for (int i = 0; i < cards.Count; i++)
		{
			cards[i].transform.SetParent(this.transform, false);
			cards[i].transform.localPosition = new Vector3(groupIndex * distanceCard.x, groupIndex * distanceCard.y, z);
			cards[i].UpdateViewSprite ();
			cards[i].SetOrder(order);

			// Only every groupByCard-th card is shown. For example, with groupByCard 10 and 50
			// cards, cards 0, 10, 20, 30 and 40 show, each one distanceCard step further along
			// with a lower order.
			if (i % groupByCard == 0)
			{
				order--;
				groupIndex++;
			}
			else
			{
				cards[i].gameObject.SetActive(false);
			}
		}
	}

	public List<Card> TakeFromHead(int countCards)
	{
		List<Card> result = new List<Card>();
		// Takes the last countCards cards, or all of them if fewer remain; for example, with 50
		// cards and 10 requested, indices 40 to 49 are taken in list order.
		int minVal = Mathf.Clamp(cards.Count - countCards, 0, CountCards());
		for (int i = minVal; i <= cards.Count - 1; i++)
		{
			cards[i].gameObject.SetActive(true);
			result.Add(cards[i]);
		}
		foreach(Card c in result)
		{
			cards.Remove(c);
		}
		return result;
	}

	public void UpdateView()
	{
		if (CountCards () > 0) {
			// Integer division: 50 cards over 10 columns shows "5x". An empty pile hides both the
			// pile and its counter.
			countGroupTakenCards.text = cards.Count / Singleton<GameplayManager>.Instance.gameField.slotDecks.Length + "x";
			countGroupTakenCards.gameObject.SetActive (true);
			gameObject.SetActive (true);
		} else {
			countGroupTakenCards.gameObject.SetActive (false);
			gameObject.SetActive (false);
		}
	}
}
