/*
 * Deck holds an ordered list of Card objects, where the last element is the top card. It lays the
 * cards out relative to its own transform and can save and restore them through CardInfo records.
 * After any cards are added, a SlotDeck recomputes each card's canTaken flag from
 * IsCorrrectSequence: a card can be taken when it heads a run of open cards of one suit whose rank
 * drops by one at each step to the top. Subclasses override DrawDeck and GetPositionNextCard to
 * change the layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// Plain serializable record of one card's rank, suit, open state and taken flag, used to save and
/// restore decks.
/// </summary>
[Serializable]
public class CardInfo
{
    public bool isOpen;
    public RangCard rang;
    public SuitCard suit;
    public bool canTaken;
}

public class Deck : MonoBehaviour
{
    /// <summary>
    /// Index 0 is the bottom card and the last index is the top; GetCard, GetLastCard and
    /// GetPositionNextCard rely on this order.
    /// </summary>
    public List<Card> cards;
    [Header("Draw config")]
    public Point coordDeck;
    /// <summary>
    /// Group draw card by count (example 50 cards in groupByCard 10 - draw only 5 card visual)
    /// </summary>
    [Tooltip("Group draw card by count (example 50 cards in groupByCard 10 - draw only 5 card visual)")]
    public int groupByCard = 1;
    /// <summary>
    /// Local offset added per visual group when laying out cards, also used to place the next
    /// incoming card.
    /// </summary>
    public Vector2 distanceCard;
    public Transform cardContainer;
    public SpriteRenderer slotSprite;

    /// <summary>
    /// Builds one CardInfo per card, in deck order, so LoadFromSerializableInfo can rebuild the
    /// same sequence.
    /// </summary>
    public List<CardInfo> GetSerializableInfo() {
        List<CardInfo> list = new List<CardInfo>();

        for (int i = 0; i < cards.Count; i++)
        {
            list.Add(new CardInfo() {
                rang = cards[i].rang,
                suit = cards[i].suit,
                isOpen = cards[i].isOpen,
                canTaken = cards[i].isOpen,
            });
        }

        return list;
    }

    /// <summary>
    /// Destroys the current cards, then creates a fresh card from the gamefield prefab for each
    /// record, in order; each AddCard call redraws the whole deck.
    /// </summary>
    public void LoadFromSerializableInfo(List<CardInfo> source)
    {
        Clear();

        for (int i = 0; i < source.Count; i++)
        {
            GameObject cardObject = Instantiate<GameObject>(GameplayManager.Instance.gameField.cardPrefab);
            Card card = cardObject.GetComponent<Card>();
            card.rang = source[i].rang;
            card.suit = source[i].suit;
            card.isOpen = source[i].isOpen;
            card.deck = this;
            AddCard(card);
        }
    }

    /// <summary>
    /// Starts with an empty list and moves the deck to the world position of its grid coordinate
    /// coordDeck.
    /// </summary>
    public void InitDeck() {       
        cards = new List<Card>();
        this.transform.position = GridManager.Instance.Grid2WorldCoord(coordDeck);

    }

    public void InitDeck(List<Card> _cards) {

        // Keeps the caller's list object itself, so later changes made through either reference
        // affect both.
        this.cards = _cards;
        for (int i = 0;i < cards.Count ;i++) {
            cards[i].SetDeck(this);
            cards[i].gameObject.name = cards[i].suit + "_" + cards[i].rang;
        }

        this.transform.position = GridManager.Instance.Grid2WorldCoord(coordDeck);
        // Card layout is not done here; DrawDeck runs only when cards are later added.
        UpdateTakenStatusCard();
    }

    /// <summary>
    /// Each added card goes on top, then the deck is redrawn and the taken flags are recomputed.
    /// </summary>
    public void AddCard(Card card)
    {
        card.SetDeck(this);
        this.cards.Add(card);
        DrawDeck();    
        UpdateTakenStatusCard();
    }

    public void UpdateTakenStatusCard()
    {   
        // Only slot decks track which cards can be taken; other decks leave canTaken untouched.
        if(this is SlotDeck)
        {
            for (int i = 0; i < cards.Count; i++)
            {
                if (i != cards.Count - 1)
                {
                    cards[i].canTaken = IsCorrrectSequence(i);
                } else
                {
                    // The top card can always be taken, whether or not it is open.
                    cards[i].canTaken = true;
                }
            }
        }
    }

    /// <summary>
    /// Получение всех карт начиная с последней видимой карты доступной для безопасного взятия из колоды
    /// </summary>
    public List<Card> GetCorrectSequnceDeck(bool deleteFromOrigin = false)
    {
        for (int i = 0; i < CountCards(); i++)
        {
            if (IsCorrrectSequence(i))
            {
                return GetCardsFrom(cards[i], deleteFromOrigin);
            }
        }

        return null;
    }

    /// <summary>
    /// Appends cards in the given order without redrawing after each one, then updates the flags
    /// and redraws once.
    /// </summary>
    public void AddCards(List<Card> addingCards)
    {
        foreach (Card card in addingCards)
        {
            card.SetDeck(this);
            this.cards.Add(card);
        }

        UpdateTakenStatusCard();
        DrawDeck();
    }

    public int CountOpenedCards() {
        return cards.Count(t => t.IsOpenCard());
    }

    public int CountCards() {
        return cards.Count;
    }

    public List<Card> GetCardList() {
        return cards;
    }

    /// <summary>
    /// Destroys each card's GameObject (Unity destroys it at the end of the frame) and then empties
    /// the list.
    /// </summary>
    public void Clear() {

        for (int i = 0; i < cards.Count; i++)
        {
            Destroy(cards[i].gameObject);
        }
        cards.Clear();
        
    }

    /// <summary>
    /// Returns the given card and every card above it. The card must be in this deck. By default
    /// those cards are also removed from this deck.
    /// </summary>
    public List<Card> GetCardsFrom(Card card, bool removeFromOrigin = true)
    {
        List<Card> deletingCards = new List<Card>();

        int maxCards = CountCards() - 1;
        int index = cards.IndexOf(card);
    
        for (int i = index; i <= maxCards; i++)
        {
            deletingCards.Add(this.cards[i]);
        }

        if (removeFromOrigin)
        {
            foreach (var removingCard in deletingCards)
            {
                this.cards.Remove(removingCard);
            }
        }

        return deletingCards;
    }

    /// <summary>
    /// Pops the top card without destroying it; the caller takes it over. Returns null when the
    /// deck is empty.
    /// </summary>
    public Card GetCard() {
        if (cards.Count != 0)
        {
            Card card = cards[cards.Count - 1];
            cards.RemoveAt(cards.Count - 1);
            return card;
        }
        return null;
    }

    public Card GetFirstCard() {
        if (cards.Count > 0)
        {            
            return cards[0];
        }
        return null;
    }
    
    public Card GetLastCard()
    {
        if (cards.Count > 0)
        {
            return cards[cards.Count - 1];
        }
        return null;
    }

    public Card GetCardAt(int index)
    {
        if (cards.Count > 0)
        {
            if (cards[index] != null)
            {
                return cards[index];
            }
            else
            {
                return null;
            }
        }
        return null;
    }

    /// <summary>
    /// Удаление списка без удаления карты
    /// </summary>
    public void RemoveCards() {
        // Only the list is emptied; the card objects stay in the scene for whoever now holds them.
        cards.Clear();
    }
    
    /// <summary>
    /// Uses groupByCard (at least 1) to thin the visuals. With 50 cards and groupByCard 10, cards
    /// 0, 10, 20, 30 and 40 stay active at groups 0 through 4, and the rest are deactivated. With
    /// groupByCard 1 every card is shown, each shifted by distanceCard and 0.1 lower in z than the
    /// one before.
    /// </summary>
    public virtual void DrawDeck()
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
    /// Lists each card as {index: suit-rang}, one per line, for debugging.
    /// </summary>
    public override string ToString()
    {
        string result = "  { ";
        for (int i = 0; i < cards.Count; i++)
        {
            result += "{" + i + ": " + cards[i].suit + "-" + cards[i].rang + "}\r\n";
        }
        result += "   }";
        return result;
    }
    
    private bool IsCorrrectSequence(int fromIndex)
    {
        if (fromIndex >= cards.Count)
        {
            return false;
        }

        // The loop checks each card below the top against the card above it. The top card's own
        // open state is never checked, and a start index equal to the top index passes.
        for (int i = fromIndex; i < (cards.Count - 1); i++)
        {
            // Example: open Ten of Hearts, then open Nine of Hearts, then Eight of Hearts on top
            // passes, because each rank is one higher than the next card's and the suits match.
            if (cards[i].IsOpenCard() == false || cards[i].rang != (cards[i + 1].rang + 1) || cards[i].suit != cards[i + 1].suit)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// The new position is the last card's local position plus one distanceCard step and 0.1 lower
    /// in z, converted to world space. An empty deck yields the deck's own origin.
    /// </summary>
    public virtual Vector3 GetPositionNextCard()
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
