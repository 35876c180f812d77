/*
 * A deck layout that matches the base Deck drawing, except that every card's sort order is set to
 * 100.
 */
using UnityEngine;

public class CompleteDeck : Deck
{

    public CompleteDeck() {
    }

    /// <summary>
    /// Layout is the same grouping scheme as Deck.DrawDeck: only the first card of each
    /// groupByCard-sized group stays active, and each group is shifted by distanceCard and 0.1
    /// lower in z.
    /// </summary>
    public override void DrawDeck()
    {
        float zOrder = 0.0f;
        int groupIndex = 0;

       Vector3 blockScale =  GridManager.Instance.GetBlockScale(this.slotSprite.sprite);
        transform.localScale = new Vector3(blockScale.x, blockScale.y, 1);
        for (int i = 0; i < this.cards.Count; i++)
        {
            this.cards[i].transform.SetParent(this.transform, false);
            this.cards[i].transform.localPosition = new Vector3(groupIndex * this.distanceCard.x, groupIndex * this.distanceCard.y, zOrder);
            this.cards[i].UpdateViewSprite();
            // This fixed order of 100 is the only difference from the base layout; DragDeck uses
            // 200.
            this.cards[i].SetOrder(100);
            if (i % this.groupByCard == 0)
            {
                zOrder -= 0.1f;
                groupIndex++;
            }
            else
            {
                this.cards[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The result is the same as the base method: the world point one distanceCard step past the
    /// last card, or the deck origin when the deck is empty.
    /// </summary>
    public override Vector3 GetPositionNextCard()
    {
        float deltaZ = -0.1f;
        Vector3 offsetNextCard = Vector3.zero;
        if (CountCards() > 0)
        {
            offsetNextCard = GetLastCard().transform.localPosition;
            offsetNextCard += new Vector3(this.distanceCard.x, this.distanceCard.y, deltaZ);
        }

        return this.transform.TransformPoint(offsetNextCard);
    }
}
