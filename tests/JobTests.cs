/*
 * Plays the card game end to end the way a user would, one job per test, and checks what the
 * player would see and what is saved. Each test starts with Launch, then drives the game with text
 * commands such as press, toggle, click, drag, wait, key and show, and checks panels, card counts,
 * HUD texts, prefs and audio. Launch with keepPrefs: true starts again with the prefs saved so
 * far, which is how settings, best score, hint counts and launch counts are checked across
 * sessions. Position lays out a chosen pile and columns so that a rule can be tried without a
 * random deal, and waits let timed deals, hints and fades finish.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

/// <summary>
/// One test for each job of the game, played as its users play it.
/// </summary>
public class JobTests
{
	/// <summary>
	/// The card count of each column in column order; whole arrays are compared, so a single column
	/// off by one fails the test.
	/// </summary>
	static int[] Counts() { return GameplayManager.Instance.gameField.slotDecks.Select(d => d.CountCards()).ToArray(); }

	/// <summary>
	/// Looks up a direct child of the settings panel by object name; if the child is renamed or
	/// moved deeper, Find gives null and the test throws.
	/// </summary>
	static T Setting<T>(string name) { return Hud.settingsGamePanel.transform.Find(name).GetComponent<T>(); }

	[Fact]
	public void Launch_shows_the_main_menu_with_saved_settings_and_music()
	{
		Launch();
		// Written under the game's own keys before the relaunch, so the checks below show
		// background and card set index 1 and sound off coming back from prefs.
		PlayerPrefs.SetInt("backGrouindsSetindex", 1);
		PlayerPrefs.SetInt("CardSetIndex", 1);
		PlayerPrefs.SetInt("SOUND_ON", 0);
		Launch(keepPrefs: true);
		string screen = Run("show");
		Assert.Equal("MainMenuPanel", ActivePanels());
		Assert.False(Field.gameObject.activeSelf);
		Assert.Contains("image Background Background1 ", screen);
		Assert.Contains("image MenuCard0 Set1_", screen);
		Assert.Equal(0, AudioListener.volume);
		Assert.False(Setting<Toggle>("Sound").isOn);
		// With sound off the listener is silent, but the music source still plays at its own
		// volume of 0.6.
		Assert.True(Source("Music").isPlaying);
		Assert.Equal(0.6f, Source("Music").volume);
	}

	[Fact]
	public void Difficulty_sets_the_suits_of_the_next_game()
	{
		Launch();
		// Easy, Medium and Hard must deal 1, 2 and 4 distinct suits; the final Easy checks that
		// the choice also goes back down after Hard.
		foreach (var choice in new[] { Tuple.Create("Easy", 1), Tuple.Create("Medium", 2), Tuple.Create("Hard", 4), Tuple.Create("Easy", 1) })
		{
			Run("toggle " + choice.Item1);
			// Joining the names of every toggle that is on must give only the chosen one, so
			// exactly one difficulty is on.
			string on = string.Join(" ", Hud.mainMenuPanel.GetComponentsInChildren<Toggle>().Where(t => t.isOn).Select(t => t.name));
			Assert.Equal(choice.Item1, on);
			Run("press Play");
			Assert.Equal(choice.Item2, AllCards().Select(c => c.suit).Distinct().Count());
			Run("press Pause", "press Menu");
		}
	}

	static Card[] AllCards() { return Field.slotDecks.SelectMany(d => d.GetCardList()).Concat(Field.mainDeck.GetCardList()).ToArray(); }

	[Fact]
	public void Play_deals_a_new_game()
	{
		Launch();
		Run("press Play");
		string screen = Run("show");
		// Two full decks, 104 cards: 4 × 6 + 6 × 5 = 54 go to the columns and 50 stay in the pile,
		// five rows of ten, shown as 5x.
		Assert.Equal(104, AllCards().Length);
		Assert.Equal(new[] { 6, 6, 6, 6, 5, 5, 5, 5, 5, 5 }, Counts());
		Assert.All(Field.slotDecks, d => Assert.Equal(1, d.CountOpenedCards()));
		Assert.All(Field.slotDecks, d => Assert.True(d.GetLastCard().isOpen));
		Assert.Equal(50, Field.mainDeck.CountCards());
		Assert.Contains("text PileCount \"5x\"", screen);
		Assert.Contains("text Score \"0\"", screen);
		Assert.Contains("text Moves \"0\"", screen);
		Assert.Equal("InGamePanel", ActivePanels());
	}

	[Fact]
	public void A_click_on_the_pile_deals_a_row()
	{
		Launch();
		Run("press Play");
		Run("click " + At(Field.mainDeck), "wait 1.5");
		// One row of ten adds a card to every column and leaves 40 in the pile, so the label drops
		// to 4x and the deal counts as one move.
		Assert.Equal(new[] { 7, 7, 7, 7, 6, 6, 6, 6, 6, 6 }, Counts());
		Assert.All(Field.slotDecks, d => Assert.True(d.GetLastCard().isOpen));
		Assert.Equal("1", Hud.movesText.text);
		Assert.Equal("4x", Field.mainDeck.countGroupTakenCards.text);
		// Four more rows empty the pile, after which the pile is hidden and its counter leaves the
		// screen.
		for (int i = 0; i < 4; i++) Run("click " + At(Field.mainDeck), "wait 1.5");
		Assert.Equal(0, Field.mainDeck.CountCards());
		Assert.False(Field.mainDeck.gameObject.activeSelf);
		Assert.DoesNotContain("PileCount", Run("show"));
	}

	[Fact]
	public void A_card_dragged_onto_one_rank_higher_moves_there()
	{
		Launch();
		// The first argument is the pile, empty here, and each further string is one column; the
		// 9s must land on the Th, one rank higher and of another suit.
		Position("", "*5h 9s", "Th");
		Drag(Column(0).GetLastCard(), Column(1).GetLastCard());
		Assert.Equal("Th 9s", Cards(Column(1)));
		Assert.Equal("5h", Cards(Column(0)));
		Assert.Equal("10", Hud.scoreText.text);
		Assert.Equal("1", Hud.movesText.text);
	}

	[Fact]
	public void Clearing_the_last_suit_wins_and_keeps_the_best_score()
	{
		Launch();
		// Spades from king down to two in column 0 and the lone ace in column 1: the ace completes
		// a run of 13, which reaches the complete deck after the wait and wins with score, moves
		// and best score of 10, 1 and 10.
		Position("", "Ks Qs Js Ts 9s 8s 7s 6s 5s 4s 3s 2s", "As");
		Drag(Column(1).GetLastCard(), Column(0).GetLastCard());
		Run("wait 1");
		Assert.Equal(13, Field.completeDeck.CountCards());
		Assert.Equal("WinPanel", ActivePanels());
		Assert.Equal(new[] { "10", "1", "10" }, new[] { Hud.scoreCompleteText.text, Hud.moveCompleteText.text, Hud.bestScoreCompleteText.text });
		Assert.Equal(10, PlayerPrefs.GetInt("bestSCore", 0));
	}

	[Fact]
	public void No_move_left_loses_continue_plays_on_and_restart_deals_anew()
	{
		Launch();
		string[] kings = Enumerable.Repeat("Ks", 10).ToArray();
		// Ten lone kings and an empty pile leave no card one rank higher to move onto, so the
		// tried drag ends the game; after Continue the same dead position must not show the lose
		// panel again.
		Position("", kings);
		Drag(Column(0).GetLastCard(), Column(1).GetLastCard());
		Assert.Equal("LosePanel", ActivePanels());
		Run("press Continue");
		Drag(Column(0).GetLastCard(), Column(1).GetLastCard());
		Assert.Equal("InGamePanel", ActivePanels());
		Run("press Pause", "press Menu");
		// The pile holds one 6h and nine 5c over ten 5c columns, so the deal puts a 6h where a 5c
		// can go and the game must go on.
		Position("6h 5c 5c 5c 5c 5c 5c 5c 5c 5c", Enumerable.Repeat("5c", 10).ToArray());
		Run("click " + At(Field.mainDeck), "wait 1.5");
		Assert.Equal("InGamePanel", ActivePanels());
		Run("press Pause", "press Menu");
		// Moving the Qs onto the Kh leaves the Ad and eight 5c on top with nothing one rank higher
		// and no pile, so it loses; Restart must then deal anew with 50 in the pile.
		Position("", new[] { "Ad Qs", "Kh" }.Concat(Enumerable.Repeat("5c", 8)).ToArray());
		Drag(Column(0).GetLastCard(), Column(1).GetLastCard());
		Assert.Equal("LosePanel", ActivePanels());
		Run("press Restart");
		Assert.Equal("InGamePanel", ActivePanels());
		Assert.Equal(50, Field.mainDeck.CountCards());
	}

	[Fact]
	public void Hint_lights_the_next_move_cycles_and_asks_for_an_ad_across_launches()
	{
		Launch();
		// Two moves exist, 9s onto Th and Th onto Jh, and the 5d columns offer none, so the hints
		// cycle between those two.
		Position("", "9s", "Th", "Jh", "5d", "5d", "5d", "5d", "5d", "5d", "5d");
		Run("press Hint", "wait 0.5");
		SpriteRenderer from = Column(0).GetLastCard().helperFrom;
		Assert.True(from.gameObject.activeSelf);
		// Half a second in, the source highlight must be shown part way through its fade; a second
		// later the highlight has passed to the target card, and one more second clears it.
		Assert.InRange(from.color.a, 0.1f, 0.9f);
		Run("wait 1");
		SpriteRenderer to = Column(1).GetLastCard().helperTo;
		Assert.True(to.gameObject.activeSelf && !from.gameObject.activeSelf);
		Run("wait 1");
		Assert.False(to.gameObject.activeSelf);
		// Each further press gives the next hint, wrapping back to the first after the second.
		Run("press Hint");
		Assert.True(Column(1).GetLastCard().helperFrom.gameObject.activeSelf);
		Run("press Hint");
		Assert.True(Column(0).GetLastCard().helperFrom.gameObject.activeSelf);
		// Nine presses before the relaunch and two after; ad requests grow by exactly one across
		// those two, so the press count has to survive the relaunch in the prefs, which must read
		// 20 afterwards.
		for (int i = 0; i < 6; i++) Run("press Hint");
		Launch(keepPrefs: true);
		Position("", "9s", "Th");
		int requests = AdManager.Instance.requests;
		Run("press Hint", "press Hint");
		Assert.Equal(requests + 1, AdManager.Instance.requests);
		Assert.Equal(20, PlayerPrefs.GetInt("limitHintForAds", 0));
	}

	[Fact]
	public void Undo_takes_back_the_last_move_and_deal()
	{
		Launch();
		// A fixed seed gives the same deal, and so the same chosen move, on every run.
		UnityEngine.Random.InitState(7);
		Run("press Play");
		string dealt = string.Join("|", Field.slotDecks.Select(Cards));
		Run("click " + At(Field.mainDeck), "wait 1.5");
		// Takes the first move whose target's top rank differs from the rank of the card the
		// moving run leaves on top of its source column.
		PossibleMove move = Field.GetPossibleMoves().First(m => m.deckTo.GetLastCard().rang != m.cardsMove[0].deck.GetCardAt(m.cardsMove[0].deck.CountCards() - m.cardsMove.Count - 1)?.rang);
		Run("drag " + At(move.cardsMove[0], 60) + " " + At(move.deckTo.GetLastCard()), "wait 0.5");
		// The deal and the move count as two moves, and only the move scores 10; each Undo then
		// takes back one step, the move first and then the deal.
		Assert.Equal(new[] { "2", "10" }, new[] { Hud.movesText.text, Hud.scoreText.text });
		Run("press Undo", "wait 0.1");
		Assert.Equal(new[] { "1", "0" }, new[] { Hud.movesText.text, Hud.scoreText.text });
		Run("press Undo", "wait 0.1");
		Assert.Equal("0", Hud.movesText.text);
		Assert.Equal(dealt, string.Join("|", Field.slotDecks.Select(Cards)));
		Assert.Equal(50, Field.mainDeck.CountCards());
		// The second deal is undone 0.3 s in, before the 1.5 s the other deals are given, and no
		// card may be lost: columns and pile must still hold all 104.
		Run("click " + At(Field.mainDeck), "wait 1.5", "click " + At(Field.mainDeck), "wait 0.3", "press Undo", "wait 1.5");
		Assert.Equal(104, Field.slotDecks.Sum(d => d.CountCards()) + Field.mainDeck.CountCards());
		Launch();
		// After the spades are completed, the later 5d-onto-6h move is the one undone, so the
		// complete deck keeps its 13.
		Position("", "Ks Qs Js Ts 9s 8s 7s 6s 5s 4s 3s 2s", "As", "5d", "6h");
		Drag(Column(1).GetLastCard(), Column(0).GetLastCard());
		Run("wait 1");
		Drag(Column(2).GetLastCard(), Column(3).GetLastCard());
		Run("press Undo", "wait 0.1");
		Assert.Equal(13, Field.completeDeck.CountCards());
	}

	[Fact]
	public void Pause_stops_time_and_resume_restart_and_menu_work()
	{
		Launch();
		Run("press Play");
		Run("click " + At(Field.mainDeck), "wait 1.5", "key Escape");
		Assert.Equal("PausePanel", ActivePanels());
		Assert.Equal(0, Time.timeScale);
		Run("press Resume");
		Assert.Equal("InGamePanel", ActivePanels());
		Assert.Equal(1, Time.timeScale);
		// Restart and then Menu are pressed while a deal is still under way, 0.3 s in, and the
		// next game must still start with 0 moves and 50 in the pile.
		Run("click " + At(Field.mainDeck), "wait 0.3", "press Pause", "press Restart", "wait 1.5");
		Assert.Equal(new[] { "InGamePanel", "0", "50" }, new[] { ActivePanels(), Hud.movesText.text, Field.mainDeck.CountCards().ToString() });
		Run("click " + At(Field.mainDeck), "wait 0.3", "press Pause", "press Menu");
		Assert.Equal("MainMenuPanel", ActivePanels());
		Run("wait 1.5", "press Play");
		Assert.Equal("InGamePanel", ActivePanels());
	}

	[Fact]
	public void Sound_and_music_toggles_silence_recolour_and_are_kept()
	{
		Launch();
		Run("press Settings", "toggle Sound", "toggle Music");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, Source("Music").volume);
		Assert.Equal(0, Source("Sound").played.Last().Value);
		Assert.Equal(new Color(0.5f, 0.5f, 0.5f), Setting<SFXToggle>("Sound").backgroundImage.color);
		// Both switches come back off after a relaunch; switching them on again gives full
		// listener volume, music at 0.6 and white icons.
		Launch(keepPrefs: true);
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal(0, Source("Music").volume);
		Run("press Settings", "toggle Sound", "toggle Music");
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal(0.6f, Source("Music").volume);
		Assert.Equal(Color.white, Setting<SFXToggle>("Music").iconImage.color);
	}

	[Fact]
	public void Themes_step_wrap_round_and_are_kept()
	{
		Launch();
		// One step of card set, back and background from their first entries lands on entry 1 of
		// each, in the previews and on the screen.
		string screen = Run("press Themes", "press CardSetNext", "press BackSuitNext", "press BackgroundNext", "show");
		foreach (string shown in new[] { "image Preview Set1_Spades_Ace", "image Preview Back1", "image Preview BackgroundIcon1", "image Background Background1" })
		{
			Assert.Contains(shown, screen);
		}
		Assert.Contains("image MenuCard0 Set1_", Run("press Menu", "show"));
		Run("press Play");
		// Only the top card of each column is open, so exactly as many sprites as there are
		// columns use the chosen face set.
		Assert.Equal(Field.slotDecks.Length, Run("show").Split('\n').Count(l => l.StartsWith("sprite ") && l.Contains(" Set1_")));
		Assert.Contains(" Back1 ", Run("show"));
		Launch(keepPrefs: true);
		Assert.Contains("image Background Background1", Run("show"));
		// Card set 1 is the saved choice after the relaunch, and one more step wraps round to set
		// 0.
		Assert.Contains("image MenuCard0 Set0_", Run("press Themes", "press CardSetNext", "press Menu", "show"));
	}

	[Fact]
	public void Rate_us_shows_from_the_fourth_launch_and_opens_the_store()
	{
		Launch();
		// Three launches in all do not show the button; the fourth does.
		for (int i = 0; i < 2; i++) Launch(keepPrefs: true);
		Assert.DoesNotContain("button RateUs", Run("show"));
		Launch(keepPrefs: true);
		var log = new StringWriter();
		TextWriter console = Console.Out;
		// The store link is checked through what is written to standard output, so the output is
		// captured around the presses and put back afterwards.
		Console.SetOut(log);
		Run("press RateUs", "press Rate");
		Console.SetOut(console);
		Assert.Contains("OpenURL http://play.google.com/store/apps/details?id=" + Application.identifier, log.ToString());
	}

	[Fact]
	public void Test_keys_open_the_win_and_lose_panels()
	{
		Launch();
		Run("press Play", "key W");
		Assert.Equal("WinPanel", ActivePanels());
		Run("press Menu", "press Play", "key L");
		Assert.Equal("LosePanel", ActivePanels());
	}

	[Fact]
	public void Actions_play_their_effects_and_the_music_loops_and_fades_in()
	{
		Launch();
		// The drag and then a deal must leave TakeCard, PlaceCard and TakeFromHead as the last
		// three sounds, in that order.
		Position("Qs Ks Ks Ks Ks Ks Ks Ks Ks Ks", "9s", "Th");
		Drag(Column(0).GetLastCard(), Column(1).GetLastCard());
		Run("click " + At(Field.mainDeck), "wait 1.5");
		Assert.Equal(new[] { "TakeCard", "PlaceCard", "TakeFromHead" }, Played("Sound").Skip(Played("Sound").Length - 3));
		AudioSource music = Source("Music");
		Assert.Equal(new[] { "MainTheme" }, Played("Music"));
		Assert.True(music.loop);
		// Starting from silence, FadeIn must be part way after 0.5 s and exactly at its 0.6 target
		// by 1.5 s.
		music.volume = 0;
		MusicManager.Instance.FadeIn();
		Run("wait 0.5");
		Assert.InRange(music.volume, 0.1f, 0.5f);
		Run("wait 1");
		Assert.Equal(0.6f, music.volume);
	}

	[Fact]
	public void Gradient_tints_the_title_from_bottom_to_top()
	{
		Launch();
		Assert.Contains("mesh Title bottom RGBA(0.00, 0.00, 0.00, 1.00) top RGBA(1.00, 1.00, 1.00, 1.00)", Run("show"));
	}

	[Fact]
	public void Decks_stand_on_the_grid_cards_scale_to_its_cells_and_the_editor_draws_it()
	{
		Launch();
		Run("press Play");
		// Column i stands on grid cell (i, 0), and its top card's world scale matches the grid's
		// block scale to four decimals.
		for (int i = 0; i < 10; i++) Assert.Equal(GridManager.Instance.Grid2WorldCoord(new Point(i, 0)), Column(i).transform.position);
		Assert.Equal(GridManager.Instance.GetBlockScale(Column(0).slotSprite.sprite).x, Column(0).GetLastCard().transform.lossyScale.x, 4);
		string[] gizmos = Run("show").Split('\n').Where(l => l.StartsWith("gizmo ")).ToArray();
		Assert.Equal(13 + 6, gizmos.Count(l => l.StartsWith("gizmo line")));
		Assert.Equal(3 * 10, gizmos.Count(l => l.StartsWith("gizmo sphere")));
	}

	[Fact]
	public void Cache_creates_a_value_once_per_key()
	{
		int calls = 0;
		var store = new Newtonsoft.Json.Utilities.ThreadSafeStore<int, string>(key => { calls++; return "v" + key; });
		// The factory runs only on a key's first lookup: keys 1, 1 and 2 make two calls, and the
		// repeated key returns the stored value.
		Assert.Equal(new[] { "v1", "v1", "v2" }, new[] { store.Get(1), store.Get(1), store.Get(2) });
		Assert.Equal(2, calls);
	}
}
