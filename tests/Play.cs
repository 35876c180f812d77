using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as its users start it: the example's scene and commands, with what the tests read off it.
/// </summary>
static class Play
{
	public static Gamefield Field { get { return GameplayManager.Instance.gameField; } }

	public static HudManager Hud { get { return HudManager.Instance; } }

	/// <summary>
	/// A launch; prefs start empty unless kept from the launch before.
	/// </summary>
	public static void Launch(bool keepPrefs = false)
	{
		Engine.Reset();
		if (!keepPrefs) PlayerPrefs.DeleteAll();
		Scene.Load();
	}

	public static string Run(params string[] lines)
	{
		return string.Concat(lines.Select(Commands.Run));
	}

	public static string At(Component c, float dy = 0)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(c.transform.position);
		return FormattableString.Invariant($"{p.x} {p.y + dy}");
	}

	public static string Drag(Component from, Component to)
	{
		return Run("drag " + At(from) + " " + At(to), "wait 1");
	}

	/// <summary>
	/// Starts a game, then lays out a position through the game's own loader. Cards are written as
	/// rank and suit ("Ts" is the ten of spades); a "*" before one lays it face down.
	/// </summary>
	public static void Position(string pile, params string[] columns)
	{
		Run("press Play");
		var data = new Dictionary<string, string>();
		for (int i = 0; i < Field.slotDecks.Length; i++) data["slotDeck_" + i] = Json(i < columns.Length ? columns[i] : "");
		data["mainDeck"] = Json(pile);
		data["completeDeck"] = "[]";
		data["moves"] = "0";
		data["scores"] = "0";
		Field.LoadSavingDataFrom(data);
		Run("wait 0.1");
	}

	static string Json(string cards)
	{
		return JsonConvert.SerializeObject(cards.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(c => new CardInfo
		{
			isOpen = c[0] != '*',
			rang = (RangCard)"A23456789TJQK".IndexOf(c.TrimStart('*')[0]),
			suit = (SuitCard)"shdc".IndexOf(c.TrimStart('*')[1]),
		}).ToList());
	}

	public static string Cards(Deck deck)
	{
		return string.Join(" ", deck.GetCardList().Select(c => (c.isOpen ? "" : "*") + "A23456789TJQK"[(int)c.rang] + "shdc"[(int)c.suit]));
	}

	public static SlotDeck Column(int i) { return Field.slotDecks[i]; }

	public static string ActivePanels()
	{
		var panels = new[] { Hud.mainMenuPanel, Hud.settingsGamePanel, Hud.winGamePanel, Hud.losePanel, Hud.pausePanel, Hud.rateUsPanel, Hud.themesPanel, Hud.inGamePanel };
		return string.Join(" ", panels.Where(p => p.activeSelf).Select(p => p.name));
	}

	public static AudioSource Source(string name)
	{
		return UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.name == name);
	}

	public static string[] Played(string source)
	{
		return Source(source).played.Select(p => p.Key.name).ToArray();
	}
}
