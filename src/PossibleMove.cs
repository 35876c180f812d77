/*
 * A candidate move: the cards to carry and their target column.
 */
using System.Collections.Generic;

public class PossibleMove
{
	public SlotDeck deckTo;
	public List<Card> cardsMove;
}
