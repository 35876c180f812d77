// The host's part of the engine: builds the game's scene as the engine would load it, every field set
// before Awake, with blank placeholder art. Prefabs stay under an inactive holder, as assets do.
using System;
using System.Collections.Generic;
using System.Linq;
using CyneVik.GameConstructor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every object is built under the inactive "Scene" root, so no component wakes until Load switches
/// the root on at its end.
/// </summary>
public static class Scene
{
	/// <summary>
	/// Passing false to SetParent keeps the new object's local transform as created instead of
	/// keeping its world position.
	/// </summary>
	static GameObject Node(string name, Transform parent, params Type[] types)
	{
		var node = new GameObject(name, types);
		node.transform.SetParent(parent, false);
		return node;
	}

	static T Add<T>(string name, Transform parent) where T : Component
	{
		return Node(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Blank art at 100 pixels per unit, so the default 100 by 140 pixels is 1 by 1.4 world units,
	/// the size given to the card and slot colliders below.
	/// </summary>
	static Sprite Art(string name, float width = 100, float height = 140)
	{
		return new Sprite(name, new Rect(0, 0, width, height), 100);
	}

	static Button MakeButton(string name, Transform parent, UnityAction onClick)
	{
		var button = Add<Button>(name, parent);
		button.onClick.AddListener(onClick);
		return button;
	}

	/// <summary>
	/// No onClick listener is added here; the button's effect rests on the GameStateChanger it
	/// carries with its target state.
	/// </summary>
	static Button StateButton(string name, Transform parent, GameState target)
	{
		var button = Add<Button>(name, parent);
		button.gameObject.AddComponent<GameStateChanger>()._target = target;
		return button;
	}

	static Toggle MakeToggle(string name, Transform parent, bool isOn)
	{
		var toggle = Add<Toggle>(name, parent);
		toggle.isOn = isOn;
		return toggle;
	}

	/// <summary>
	/// The toggle starts on. The SFXToggle gets its own background and icon Images plus the colours
	/// for its on and off looks.
	/// </summary>
	static SFXToggle SoundToggle(string name, Transform parent)
	{
		var sfx = MakeToggle(name, parent, true).gameObject.AddComponent<SFXToggle>();
		sfx.backgroundImage = Add<Image>("Background", sfx.transform);
		sfx.iconImage = Add<Image>("Icon", sfx.transform);
		sfx.backgroundImageColorActive = new Color(0.2f, 0.7f, 0.3f);
		sfx.backgroundImageColorUnactive = new Color(0.5f, 0.5f, 0.5f);
		sfx.iconImageColorActive = Color.white;
		sfx.iconImageColorUnactive = new Color(0.3f, 0.3f, 0.3f);
		return sfx;
	}

	/// <summary>
	/// The helper sprite starts inactive on its own child object.
	/// </summary>
	static SpriteRenderer Helper(string name, Transform parent, Sprite sprite)
	{
		var helper = Add<SpriteRenderer>(name, parent);
		helper.sprite = sprite;
		helper.gameObject.SetActive(false);
		return helper;
	}

	/// <summary>
	/// Every deck starts with an empty card list, its grid cell, the group size and the spacing
	/// between cards. A null slot sprite leaves the deck with no slot renderer.
	/// </summary>
	static T MakeDeck<T>(string name, Transform parent, Point coord, int groupByCard, Vector2 distance, Sprite slot) where T : Deck
	{
		var deck = Add<T>(name, parent);
		deck.cards = new List<Card>();
		deck.coordDeck = coord;
		deck.groupByCard = groupByCard;
		deck.distanceCard = distance;
		if (slot != null)
		{
			deck.slotSprite = deck.gameObject.AddComponent<SpriteRenderer>();
			deck.slotSprite.sprite = slot;
		}
		return deck;
	}

	/// <summary>
	/// Each named button leads back to the main menu; a panel given no names gets no buttons.
	/// </summary>
	static GameObject Panel(string name, Transform parent, params string[] menuButtons)
	{
		var panel = Node(name, parent);
		foreach (string button in menuButtons) StateButton(button, panel.transform, GameState.MainMenu);
		return panel;
	}

	/// <summary>
	/// Loads the scene and runs its first frame.
	/// </summary>
	public static void Load()
	{
		Application.identifier = "com.example.solitaire";
		var scene = new GameObject("Scene");
		// Both holders stay inactive while fields are filled. The Prefabs holder is never
		// activated, so the templates under it never run.
		scene.SetActive(false);
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		Transform root = scene.transform;

		Sprite slotArt = Art("Slot"), helperArt = Art("Helper");
		var constructor = Add<GameConstructor>("GameConstructor", root);
		// Face i of a set is suit i / 13 and rank i % 13. For example, i = 27 gives suit 2
		// (Diamonds) and rank 1 (Two), the same index Card.UpdateViewSprite computes as suit * 13
		// + rank.
		constructor.cardSets = Enumerable.Range(0, 2).Select(set => new ObjectCollection
		{
			collection = Enumerable.Range(0, 52).Select(i => (UnityEngine.Object)Art("Set" + set + "_" + (SuitCard)(i / 13) + "_" + (RangCard)(i % 13))).ToArray()
		}).ToArray();
		constructor.backSuits = new[] { Art("Back0"), Art("Back1") };
		// Each background set holds the 1280 by 720 background at index 0 and its icon at index 1.
		constructor.backgroundAndIcons = Enumerable.Range(0, 2).Select(set => new ObjectCollection
		{
			collection = new UnityEngine.Object[] { Art("Background" + set, 1280, 720), Art("BackgroundIcon" + set) }
		}).ToArray();
		constructor.musicMain = new[] { new AudioClip("MainTheme", 120) };

		var camera = Add<Camera>("Main Camera", root);
		camera.transform.position = new Vector3(0, 0, -10);
		var grid = Add<GridManager>("Grid", root);
		grid.offsetTopLeft = new Vector2(1, 1.2f);
		grid.offsetBottomRight = new Vector2(0.2f, 0.2f);

		var cardObject = Node("Card", prefabs.transform);
		// The card template starts on the "Card" layer, and Card.SetDeck switches it to "DragCard"
		// and back.
		cardObject.layer = LayerMask.NameToLayer("Card");
		var card = cardObject.AddComponent<Card>();
		// The card template shows the first back until UpdateViewSprite runs.
		cardObject.AddComponent<SpriteRenderer>().sprite = constructor.backSuits[0];
		cardObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.4f);
		card.helperFrom = Helper("HelperFrom", cardObject.transform, helperArt);
		card.helperTo = Helper("HelperTo", cardObject.transform, helperArt);

		var gameplay = Add<GameplayManager>("GameplayManager", root);
		var field = gameplay.gameField = Add<Gamefield>("Gamefield", gameplay.transform);
		field.cardPrefab = cardObject;
		field.colorFrom = new Color(1, 0.9f, 0.2f);
		field.colorTo = new Color(0.2f, 1, 0.3f);
		field.slotDecks = new SlotDeck[10];
		for (int i = 0; i < field.slotDecks.Length; i++)
		{
			// Ten play columns sit in grid row 0 at columns 0 to 9. Open cards step 0.35 down and
			// closed ones 0.15, and each column has its own collider, card container and helpers.
			var slot = field.slotDecks[i] = MakeDeck<SlotDeck>("SlotDeck" + i, field.transform, new Point(i, 0), 1, new Vector2(0, -0.35f), slotArt);
			slot.distanceClosedCards = new Vector2(0, -0.15f);
			slot.maxIndexYGridExpand = 4;
			slot.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 1.4f);
			slot.cardContainer = Node("Cards", slot.transform).transform;
			slot.helperFrom = Helper("HelperFrom", slot.transform, helperArt);
			slot.helperTo = Helper("HelperTo", slot.transform, helperArt);
		}
		// The stock sits at column 11, row 0, and the complete pile four rows lower in the same
		// column.
		field.mainDeck = MakeDeck<MainDeck>("MainDeck", field.transform, new Point(11, 0), 10, new Vector2(0.1f, 0), slotArt);
		field.completeDeck = MakeDeck<CompleteDeck>("CompleteDeck", field.transform, new Point(11, 4), 13, new Vector2(0, 0.1f), slotArt);
		// The drag deck sits off the grid at (-1, -1) with no slot art. Its slotSprite field then
		// points at column 0's renderer, the same object and not a copy.
		field.dragDeck = MakeDeck<DragDeck>("DragDeck", field.transform, new Point(-1, -1), 1, new Vector2(0, -0.35f), null);
		field.dragDeck.slotSprite = field.slotDecks[0].slotSprite;
		var undo = Add<UndoRedoManager>("UndoRedoManager", root);

		Transform canvas = Node("Canvas", root).transform;
		var background = Add<Image>("Background", canvas);
		var hud = Add<HudManager>("Hud", canvas);
		// The main menu and in-game panels get no "Menu" button, unlike the other panels.
		Transform menu = (hud.mainMenuPanel = Panel("MainMenuPanel", canvas)).transform;
		hud.mainMenuWindow = menu.gameObject.AddComponent<MainMenuWindow>();
		var title = Add<Text>("Title", menu);
		title.text = "Solitaire";
		title.gameObject.AddComponent<UnityEngine.UI.Gradient>();
		StateButton("Play", menu, GameState.Play);
		StateButton("Settings", menu, GameState.Settings);
		StateButton("Themes", menu, GameState.Themes);
		var rateUsButton = StateButton("RateUs", menu, GameState.RateUs);
		var difficulties = menu.gameObject.AddComponent<ToggleGroup>();
		// One toggle per difficulty, in enum order: Easy, Medium, Hard. They share one
		// ToggleGroup, and only Easy starts on.
		foreach (GameDifficult difficult in Enum.GetValues(typeof(GameDifficult)))
		{
			var toggle = MakeToggle(difficult.ToString(), menu, difficult == GameDifficult.Easy);
			toggle.group = difficulties;
			toggle.gameObject.AddComponent<GameDifficultChanger>()._target = difficult;
		}
		// Five menu card images live here, and this container is handed to ThemeManager as its
		// card decoration container.
		var menuCards = Node("MenuCards", canvas, typeof(RectTransform)).GetComponent<RectTransform>();
		for (int i = 0; i < 5; i++) Add<Image>("MenuCard" + i, menuCards);

		Transform settings = (hud.settingsGamePanel = Panel("SettingsPanel", canvas, "Menu")).transform;
		hud.settingsWindow = settings.gameObject.AddComponent<SettingsWindow>();
		var soundToggle = SoundToggle("Sound", settings);
		soundToggle.gameObject.AddComponent<SoundUpdater>();
		var musicToggle = SoundToggle("Music", settings);
		musicToggle.gameObject.AddComponent<MusicUpdater>();

		Transform themes = (hud.themesPanel = Panel("ThemesPanel", canvas, "Menu")).transform;
		hud.themesWindow = themes.gameObject.AddComponent<ThemesWindow>();

		Transform inGame = (hud.inGamePanel = Panel("InGamePanel", canvas)).transform;
		hud.inGameWindow = inGame.gameObject.AddComponent<InGameWindow>();
		hud.movesText = Add<Text>("Moves", inGame);
		hud.scoreText = Add<Text>("Score", inGame);
		// The stock's taken-card counter is shown on the in-game panel.
		field.mainDeck.countGroupTakenCards = Add<Text>("PileCount", inGame);
		MakeButton("Hint", inGame, gameplay.ShowAvailableMove);
		MakeButton("Undo", inGame, undo.Undo);
		StateButton("Pause", inGame, GameState.Pause);

		Transform pause = (hud.pausePanel = Panel("PausePanel", canvas, "Menu")).transform;
		hud.pauseWindow = pause.gameObject.AddComponent<PauseWindow>();
		MakeButton("Resume", pause, gameplay.ResumeGame);
		MakeButton("Restart", pause, gameplay.RestartGame);

		Transform win = (hud.winGamePanel = Panel("WinPanel", canvas, "Menu")).transform;
		hud.completeWindow = win.gameObject.AddComponent<CompleteWindow>();
		hud.scoreCompleteText = Add<Text>("WinScore", win);
		hud.moveCompleteText = Add<Text>("WinMoves", win);
		hud.bestScoreCompleteText = Add<Text>("BestScore", win);
		MakeButton("Restart", win, gameplay.RestartGame);

		Transform lose = (hud.losePanel = Panel("LosePanel", canvas, "Menu")).transform;
		hud.loseWindow = lose.gameObject.AddComponent<LoseWindow>();
		MakeButton("Continue", lose, gameplay.ContinueGame);
		MakeButton("Restart", lose, gameplay.RestartGame);

		Transform rateUs = (hud.rateUsPanel = Panel("RateUsPanel", canvas, "Menu")).transform;
		hud.rateUsWindow = rateUs.gameObject.AddComponent<RateUsWindow>();
		var rateUsManager = Add<RateUsManager>("RateUsManager", root);
		// The menu's RateUs button is handed to the RateUsManager.
		rateUsManager.rateUsButton = new[] { rateUsButton };
		MakeButton("Rate", rateUs, rateUsManager.RateUsAction);

		var sound = Add<SoundManager>("SoundManager", root);
		sound.clickMenuClip = new AudioClip("Click", 0.2f);
		sound.takeFromHeadClip = new AudioClip("TakeFromHead", 0.5f);
		sound.fireWorksClip = new AudioClip("FireWorks", 2);
		sound.hintFromClip = new AudioClip("HintFrom", 0.5f);
		sound.hintToClip = new AudioClip("HintTo", 0.5f);
		sound.loseClip = new AudioClip("Lose", 1);
		sound.placeCardClip = new AudioClip("PlaceCard", 0.2f);
		sound.takeCardClip = new AudioClip("TakeCard", 0.2f);
		sound.winClip = new AudioClip("Win", 1);
		// Each sound manager gets the toggle that switches it.
		sound.toggleSpriteses = new[] { soundToggle };
		Add<MusicManager>("MusicManager", root).toggleSpriteses = new[] { musicToggle };

		var theme = Add<ThemeManager>("ThemeManager", root);
		theme.cardDecorContainers = new[] { menuCards };
		theme.backgroundImage = background;
		theme.cardSetContainer = Node("CardSets", themes, typeof(RectTransform)).GetComponent<RectTransform>();
		theme.backSuitSetContainer = Node("BackSuits", themes, typeof(RectTransform)).GetComponent<RectTransform>();
		theme.backgroundSetContainer = Node("Backgrounds", themes, typeof(RectTransform)).GetComponent<RectTransform>();
		// The three theme entry templates stay under the inactive Prefabs holder. Each has the
		// preview Image and the next Button that its handler's Init uses.
		var cardSet = Add<CardSetHandler>("CardSetEntry", prefabs.transform);
		cardSet.previewImage = Add<Image>("Preview", cardSet.transform);
		cardSet.nextButton = Add<Button>("CardSetNext", cardSet.transform);
		var backSuit = Add<BackSuitSetHandler>("BackSuitEntry", prefabs.transform);
		backSuit.previewImage = Add<Image>("Preview", backSuit.transform);
		backSuit.nextButton = Add<Button>("BackSuitNext", backSuit.transform);
		var backgroundSet = Add<BackgroundSetHandler>("BackgroundEntry", prefabs.transform);
		backgroundSet.previewImage = Add<Image>("Preview", backgroundSet.transform);
		backgroundSet.nextButton = Add<Button>("BackgroundNext", backgroundSet.transform);
		theme.cardSetPrefab = cardSet.gameObject;
		theme.backSuitSetPrefab = backSuit.gameObject;
		theme.backgroundSetPrefab = backgroundSet.gameObject;

		Add<CheatcodeManager>("CheatcodeManager", root);

		// Switching the root on is the moment its components wake, and one frame then runs so the
		// first updates happen before any command.
		scene.SetActive(true);
		Engine.Frame();
	}
}
