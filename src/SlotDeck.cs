/*
 * Lays out one column. Face-down cards step by distanceClosedCards, and face-up cards step by an
 * amount that shrinks so the column stays within maxPoint. Each card sits one deltaZ deeper with a
 * rising sort order. GetPositionNextCard gives the world point where an added card would land,
 * which Gamefield uses as a tween target.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class SlotDeck : Deck
{
	public SpriteRenderer helperFrom;
	public SpriteRenderer helperTo;

	[Header("Drawing options for Slot decks")]
	public float deltaZ = -0.01f;

	/// <summary>
	/// Grid row that bounds how far face-up cards may reach; maxPoint is its world point for this
	/// column and is recomputed every frame.
	/// </summary>
	public int maxIndexYGridExpand = 7;
	public Vector2 distanceClosedCards = new Vector2 (0,-1);

	private Gamefield gamefieldLink;
	private Vector3 maxPoint;

	private Vector3 scaleCard;

	void Awake()
	{
		gamefieldLink = Singleton<GameplayManager>.Instance.gameField;
		maxPoint = Singleton<GridManager>.Instance.Grid2WorldCoord (new Point(coordDeck.x, maxIndexYGridExpand));
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere (maxPoint, 1);

		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere (GetPosLastCloseCard (), 1);
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere (GetPositionNextCard (), 1);
		maxPoint = Singleton<GridManager>.Instance.Grid2WorldCoord (new Point(coordDeck.x, maxIndexYGridExpand));
	}

	private void Update()
	{
		maxPoint = Singleton<GridManager>.Instance.Grid2WorldCoord (new Point(coordDeck.x, maxIndexYGridExpand));
	}

	public override void DrawDeck()
	{
		scaleCard = Singleton<GridManager>.Instance.GetBlockScale (slotSprite.sprite);
		transform.localScale = new Vector3 (scaleCard.x, scaleCard.y, 1);

		helperFrom.color = gamefieldLink.colorFrom;
		helperTo.color = gamefieldLink.colorTo;

		// Hides every hint highlight on the column and its cards, which is how ClearAllHelp
		// removes them.
		helperFrom.gameObject.SetActive (false);
		helperTo.gameObject.SetActive (false);

		int order = 1;

		Vector3 curPos = Vector3.zero;

		// Computed once from the current face-up count and used for every face-up card.
		float curDeltaYOpen = GetDeltaYOpenCard (GetPosLastCloseCard(), CountOpenedCards());
		for (int i = 0; i < cards.Count; i++)
		{
			cards[i].transform.SetParent(cardContainer, false);
			cards[i].transform.localPosition = curPos;
			if (cards[i].IsOpenCard ()) {
				curPos = new Vector3 (curPos.x, curPos.y + curDeltaYOpen, curPos.z + deltaZ);
			} else {
				curPos += new Vector3 (distanceClosedCards.x, distanceClosedCards.y, deltaZ);
			}
			cards[i].helperFrom.color = gamefieldLink.colorFrom;
			cards[i].helperTo.color = gamefieldLink.colorTo;

			cards[i].helperFrom.gameObject.SetActive (false);
			cards[i].helperTo.gameObject.SetActive (false);

			cards[i].SetOrder (order++);
			cards[i].UpdateViewSprite ();
		}
	}

	float GetDeltaYOpenCard(Vector3 from, int countOpenCards)
	{
		// Example with a downward step: from.y 0, step -1 and 8 cards end at -8; with maxPoint.y
		// -6 the gap is 2, so the step becomes -0.75 and the run ends at -6.
		float endY = from.y + distanceCard.y * countOpenCards;
		if (endY < maxPoint.y) {
			float deltaUp = Math.Abs(maxPoint.y - endY);
			return distanceCard.y + deltaUp / countOpenCards;
		}
		return distanceCard.y;
	}
	Vector3 GetPosLastCloseCard()
	{
		// World position of the last face-down card in list order, or the deck's own position when
		// none is face down.
		Vector3 result = transform.position;
		for (int i = 0; i < cards.Count; i++)
		{
			if (!cards [i].IsOpenCard ()) {
				result = cards [i].transform.position;
			}
		}
		return result;
	}

	public override Vector3 GetPositionNextCard()
	{
		Vector3 result = Vector3.zero;
		// An empty column returns its own origin; otherwise the point is one more face-up step
		// past the top card, converted to world space.
		if (CountCards () > 0) {
			result = GetLastCard ().transform.localPosition;
			result += new Vector3 (0, GetDeltaYOpenCard(GetPosLastCloseCard(), CountOpenedCards() + 1), deltaZ);

		}
		return transform.TransformPoint (result);
	}
}
