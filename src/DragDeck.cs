/*
 * DragDeck holds the cards currently being dragged and remembers the source and destination decks
 * set by the caller. It draws its cards at sort order 200, above CompleteDeck's 100. It can also
 * suggest up to three slot decks for a drop, ranked by their distance from the dragged deck. Awake
 * caches the gamefield from GameplayManager, so the manager must exist before this component
 * wakes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DragDeck : Deck
{
    [Header("Drag deck prop")]
    public Deck sourceDeck;
    public Deck destinationDeck;

    private Gamefield gamefieldLink;

    void Awake()
    {
        gamefieldLink = GameplayManager.Instance.gameField;
    }

    public void SetSourceDeck(Deck deck)
    {
        this.sourceDeck = deck;
    }

    public void SetDestination(Deck deck)
    {
        this.destinationDeck = deck;
    }
    public Deck GetSourceDeck()
    {
        return sourceDeck;
    }
    public Deck GetDestination()
    {
        return destinationDeck;
    }

    /// <summary>
    /// Empty: calling it has no effect.
    /// </summary>
    public void MoveCardsTo(Deck toDeck)
    {

    }

    public override void DrawDeck()
    {
        float zOrder = 0.0f;
        int groupIndex = 0;

        Vector3 blockScale = GridManager.Instance.GetBlockScale(this.slotSprite.sprite);
        transform.localScale = new Vector3(blockScale.x, blockScale.y, 1);
        for (int i = 0; i < this.cards.Count; i++)
        {
            this.cards[i].transform.SetParent(this.transform, false);
            this.cards[i].transform.localPosition = new Vector3(groupIndex * this.distanceCard.x, groupIndex * this.distanceCard.y, zOrder);
            this.cards[i].UpdateViewSprite();
            this.cards[i].SetOrder(200);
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
    /// Find nearest available deck destiantion
    /// </summary>
    public List<SlotDeck> GetNearestDeckDrop()
    {
        List<SlotDeck> result = new List<SlotDeck>();

        // Keys are slot indices and values are distances, so the index order of the SortedList is
        // ignored and the order comes from the OrderBy below.
        SortedList<int, float> distanceSlotContainer = new SortedList<int, float>();
        for (int i = 0; i < gamefieldLink.slotDecks.Length; i++)
        {
            float distance = Vector3.Distance(this.transform.position, gamefieldLink.slotDecks[i].transform.position);
            distanceSlotContainer.Add(i, distance);
        }
        

        // Берем три ближайшие колоды
        var listVariant = distanceSlotContainer.OrderBy(v => v.Value);
        int countVariant = 0;
        // OrderBy keeps the original order for equal values, so when two distances tie, the slot
        // with the lower index comes first.
        foreach (KeyValuePair<int, float> variant in listVariant)
        {
            if (countVariant == 3)
            {
                break;
            }

            result.Add(gamefieldLink.slotDecks[variant.Key]);
            countVariant++;
        }

        return result;
    }


}
