/*
 * Each test launches with empty prefs, lays out cards through the game's own loader, acts by
 * dragging or pressing, then reads the columns, HUD texts, prefs and ad requests. Launch resets
 * the engine first, so nothing carries over from the test before. The tests run one at a time.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules and branches that the jobs rest on.
/// </summary>
public class RuleTests
{
	/// <summary>
	/// Screen y is counted up from the bottom, so this point sits 30 pixels above the bottom edge
	/// under the column. A drop there lands beside the columns, not on a card.
	/// </summary>
	static string Below(SlotDeck column)
	{
		return FormattableString.Invariant($"{Camera.main.WorldToScreenPoint(column.transform.position).x} 30");
	}

	[Fact]
	public void Drops_onto_the_same_rank_earn_nothing_and_empty_columns_take_any_run()
	{
		Launch();
		// Columns beyond those given are empty, so column 3 takes the dragged run.
		Position("", "Td 9s", "Th", "8d Ks Qs");
		Drag(Column(0).GetLastCard(), Column(1).GetLastCard());
		Assert.Equal("Th 9s", Cards(Column(1)));
		// The 9s moves from Td onto Th of the same rank: moves counts 1 while the score stays 0.
		Assert.Equal(new[] { "0", "1" }, new[] { Hud.scoreText.text, Hud.movesText.text });
		// The grab point is raised 60 pixels from Ks's position. The drop is expected to carry the
		// whole Ks Qs run, scoring 10.
		Run("drag " + At(Column(2).GetCardAt(1), 60) + " " + At(Column(3)), "wait 1");
		Assert.Equal("Ks Qs", Cards(Column(3)));
		Assert.Equal("8d", Cards(Column(2)));
		Assert.Equal(new[] { "10", "2" }, new[] { Hud.scoreText.text, Hud.movesText.text });
	}

	[Fact]
	public void Refused_drops_return_and_drops_beside_the_columns_take_the_nearest_of_three_that_accepts()
	{
		Launch();
		// Column 8 and its neighbours 7 and 9 all hold 5h, and none accepts the 9s, so it goes
		// back with no move counted. For column 2 the three are columns 1, 2 and 3, and only
		// column 1's Th accepts.
		Position("", "9s", "Th", "5d", "5c", "5h", "5h", "5h", "5h", "5h", "5h");
		Drag(Column(0).GetLastCard(), Column(2).GetLastCard());
		Assert.Equal("9s", Cards(Column(0)));
		Run("drag " + At(Column(0).GetLastCard()) + " " + Below(Column(8)), "wait 1");
		Assert.Equal("9s", Cards(Column(0)));
		Assert.Equal("0", Hud.movesText.text);
		Run("drag " + At(Column(0).GetLastCard()) + " " + Below(Column(2)), "wait 1");
		Assert.Equal("Th 9s", Cards(Column(1)));
		Assert.Equal(new[] { "10", "1" }, new[] { Hud.scoreText.text, Hud.movesText.text });
	}

	[Fact]
	public void A_closed_or_broken_card_takes_the_valid_tail_run_of_its_column()
	{
		Launch();
		// The closed Ks, and the 9h followed by spades, cannot be taken. So grabbing Ks moves only
		// the spade tail 8s 7s.
		Position("", "*Ks 9h 8s 7s", "9d");
		Assert.Equal(new[] { false, false, true, true }, Column(0).GetCardList().Select(c => c.CanTaken()));
		Run("drag " + At(Column(0).GetCardAt(0), 62) + " " + At(Column(1).GetLastCard()), "wait 1");
		Assert.Equal("9d 8s 7s", Cards(Column(1)));
		Assert.Equal("*Ks 9h", Cards(Column(0)));
		Assert.Equal(new[] { false, true, true }, Column(1).GetCardList().Select(c => c.CanTaken()));
	}

	[Fact]
	public void A_run_completes_only_from_King_to_Ace_of_one_suit()
	{
		Launch();
		string spades = "Ks Qs Js Ts 9s 8s 7s 6s 5s 4s 3s 2s";
		// The As onto the hearts makes 13 cards of mixed suit, which stays put. The As onto the
		// spades completes King to Ace and uncovers the 5d.
		Position("", "*5d " + spades, spades.Replace('s', 'h'), "As", "As");
		Drag(Column(2).GetLastCard(), Column(1).GetLastCard());
		Run("wait 2");
		Assert.Equal(13, Column(1).CountCards());
		Assert.Equal(0, Field.completeDeck.CountCards());
		Drag(Column(3).GetLastCard(), Column(0).GetLastCard());
		Run("wait 2");
		Assert.Equal(13, Field.completeDeck.CountCards());
		Assert.Equal("5d", Cards(Column(0)));
		Assert.Equal("InGamePanel", ActivePanels());
	}

	[Fact]
	public void Hints_follow_the_possible_moves_and_the_ad_threshold_doubles()
	{
		Launch();
		Position("", "9s");
		// A lone 9s with nine empty columns gives nine moves, one per empty column.
		Assert.Equal(9, Field.GetPossibleMoves().Count);
		Run("press Pause", "press Menu");
		Position("", "9s", "Th", "Jh", "5d", "5d", "5d", "5d", "5d", "5d", "5d");
		Assert.Equal(new[] { "1:9s", "2:Th" }, Field.GetPossibleMoves().Select(m => Array.IndexOf(Field.slotDecks, m.deckTo) + ":" + Cards(m.cardsMove[0].deck).Split(' ').Last()));
		int requests = AdManager.Instance.requests;
		for (int i = 0; i < 10; i++) Run("press Hint");
		// Ten hints cost one ad request and raise the stored threshold from 10 to 20. The next 20
		// hints reach 40.
		Assert.Equal(requests + 1, AdManager.Instance.requests);
		Assert.Equal(20, PlayerPrefs.GetInt("limitHintForAds", 0));
		for (int i = 0; i < 20; i++) Run("press Hint");
		Assert.Equal(requests + 2, AdManager.Instance.requests);
		Assert.Equal(40, PlayerPrefs.GetInt("limitHintForAds", 0));
		Run("press Pause", "press Menu");
		// With Ks in every column no move exists, so a hint shows no helper.
		Position("", Enumerable.Repeat("Ks", 10).ToArray());
		Run("press Hint");
		Assert.Equal(0, PlayerPrefs.GetInt("countShowingAdsForHints", -1));
		Assert.DoesNotContain("HelperFrom", Run("show"));
	}

	[Fact]
	public void Saving_writes_columns_with_enum_names_and_other_decks_with_numbers_and_loads_back()
	{
		Launch();
		// Seeding Unity's random fixes the deal.
		UnityEngine.Random.InitState(5);
		Run("press Play");
		var saved = Field.GetSavingData();
		string dealt = string.Join("|", Field.slotDecks.Select(Cards).Append(Cards(Field.mainDeck)));
		Assert.Contains("\"rang\":\"", saved["slotDeck_0"]);
		// Columns store rang as a quoted enum name; the main deck stores it as a number.
		Assert.Matches("\"rang\":[0-9]+", saved["mainDeck"]);
		// Dealing from the pile changes the layout, which the load below must undo.
		Run("click " + At(Field.mainDeck), "wait 1.5");
		Field.LoadSavingDataFrom(saved);
		Run("wait 0.1");
		Assert.Equal(dealt, string.Join("|", Field.slotDecks.Select(Cards).Append(Cards(Field.mainDeck))));
		// The replaced cards are gone: 54 in the columns and one pile card shown a deal are left.
		Assert.Equal(54 + 5, UnityEngine.Object.FindObjectsOfType<Card>().Length);
	}
}
