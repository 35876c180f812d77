/*
 * Runs one game on a table of columns, a draw pile and a finished pile. StartGame deals shuffled
 * cards. Each frame, Update passes mouse input to DragHandle, which lifts a run from a column into
 * dragDeck, makes it follow the pointer and drops it on a column; a click on the draw pile instead
 * animates one card onto each column. After every drop or deal, FindStartAnimationCompletedDeck
 * moves finished Ace-to-King runs to completeDeck and checks for a win or a loss, and
 * UpdatePossibleMoves rebuilds the hint list that ShowPossibleMoveHint animates. Score and move
 * counters live here and are pushed to the HUD; GetSavingData and LoadSavingDataFrom turn the
 * decks and counters into string pairs and back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class Gamefield : MonoBehaviour
{
	public GameObject cardPrefab;

	[Header("Decks")]
	public SlotDeck[] slotDecks;
	public MainDeck mainDeck;
	public CompleteDeck completeDeck;
	/// <summary>
	/// Holds the run being carried between mouse down and mouse up; whenever it is emptied it is
	/// moved to grid point (-1, -1).
	/// </summary>
	public DragDeck dragDeck;

	[Header("Color helper")]
	public Color colorFrom;
	public Color colorTo;

	public bool isPaused;

	/// <summary>
	/// While true, running out of moves with an empty draw pile does not cause a loss.
	/// </summary>
	public bool loseLater;

	/// <summary>
	/// Added for each scoring drop; a drop that uncovers the same rank it lands on scores nothing.
	/// </summary>
	public int scorePerMove = 10;

	private int score;
	private int moves;

	/// <summary>
	/// Captured at mouse down: the card's screen depth and the pointer-to-card distance, so the run
	/// follows the pointer without jumping onto it.
	/// </summary>
	private Vector3 screenPoint;
	private Vector3 offset;

	private NavigationList <PossibleMove> possibleMoves = new NavigationList<PossibleMove>();

	#region Update
	/// <summary>
	/// Undo state and hints are refreshed when a drop really moved cards to a different column;
	/// once the draw pile is empty, the lose check after every drop refreshes the hints too.
	/// </summary>
	void Update()
	{
		// Tweens switch gameState to Animation, so no drag can start or end while cards are
		// flying.
		if (!isPaused && Singleton<GameplayManager>.Instance.GetGameState() == GameState.Play)
		{
			bool hasChange = false;
			DragHandle(out hasChange);
			if (hasChange) {
				// Saved after the drop and the redraw, so the stored field matches the table now
				// shown.
				Singleton<UndoRedoManager>.Instance.SaveStateField ();
				possibleMoves = UpdatePossibleMoves ();
			}
		}
	}

	void DragHandle(out bool hasChange)
	{
		Vector2 mousePosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		hasChange = false;

		if (Input.GetMouseButtonDown (0)) {
			// Any hint still playing is stopped before the click is handled.
			ClearAllHelp ();
			// A zero-direction ray acts as a point test under the pointer on the Card layer only,
			// so clicks on empty columns do nothing here.
			RaycastHit2D hit = Physics2D.Raycast(mousePosWorld, Vector2.zero, 100f, 1 << LayerMask.NameToLayer("Card"));
			if(hit.collider != null)
			{
				Card _card = hit.collider.GetComponent<Card>();
				// Only column cards can be lifted; the source is remembered so a rejected drop can
				// return the cards to it.
				if (_card.deck is SlotDeck) {
					screenPoint = Camera.main.WorldToScreenPoint (_card.transform.position);
					offset = _card.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
					dragDeck.SetSourceDeck (_card.deck);
					// If the clicked card can be taken, it and the cards above it are lifted;
					// otherwise the column's movable run from GetCorrectSequnceDeck is lifted.
					if (_card.CanTaken ()) {
						dragDeck.AddCards (_card.deck.GetCardsFrom (_card, true));
					} else {
						dragDeck.AddCards (_card.deck.GetCorrectSequnceDeck (true));
					}
					SingletonPrefab<SoundManager>.Instance.PlayTakeCardSound ();
				}


				if (_card.deck is MainDeck) {
					// Takes up to one card per column from the end of the pile; with fewer cards
					// left than columns, only the first columns receive one.
					List<Card> takenCards = mainDeck.TakeFromHead (slotDecks.Length);

					Sequence s = DOTween.Sequence ();
					for (int i = 0; i < takenCards.Count; i++) {
						Vector3 endPos = slotDecks [i].GetPositionNextCard ();
						// For-loop variables are shared across iterations, so the copy makes each
						// callback flip its own card.
						int tmpIndex = i;
						s.Append (takenCards [i].transform.DOMove (endPos, 0.1f).OnComplete(() => 
							{
								if(!takenCards [tmpIndex].IsOpenCard()){
									takenCards [tmpIndex].FlipCard ();
								}
							}));
					}

					s.Play ().OnStart (() =>{
						SingletonPrefab<SoundManager>.Instance.PlayTakeFromHeadSound ();
						// Animation state stops Update from reading input until OnComplete sets
						// Play again.
						Singleton<GameplayManager>.Instance.gameState = GameState.Animation;
					}).OnComplete(() => 
					{
						for (int i = 0; i < takenCards.Count; i++) {
							// Cards join the columns only after the whole animation ends.
							slotDecks [i].AddCard (takenCards [i]);
						}
						mainDeck.UpdateView ();
						AddMoves ();
						Singleton<GameplayManager>.Instance.gameState = GameState.Play;
						// The deal is saved before finished runs are looked for; if runs are
						// found, the state is saved again once they have been removed.
						Singleton<UndoRedoManager>.Instance.SaveStateField ();
						FindStartAnimationCompletedDeck ();
						for (int i = 0; i < slotDecks.Length; i++) {
							if (slotDecks [i].CountCards () > 0 && !slotDecks [i].GetLastCard ().IsOpenCard ()) {
								slotDecks [i].GetLastCard ().FlipCard ();
							}
							slotDecks [i].DrawDeck ();
						}
						UpdatePossibleMoves ();
					});
				}
			}
		}

		// While the button is held, the run follows the pointer and keeps the grab offset.
		if (Input.GetMouseButton (0) && dragDeck.CountCards () > 0) {
			Vector3 curScreenPoint = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
			Vector3 curPosition = Camera.main.ScreenToWorldPoint(curScreenPoint) + offset;
			dragDeck.transform.position = curPosition;
		}

		if (Input.GetMouseButtonUp (0) && dragDeck.CountCards () > 0) {
			// The drag layer is excluded so the ray misses the carried run and finds what lies
			// beneath it.
			RaycastHit2D hit = Physics2D.Raycast(mousePosWorld, Vector2.zero, 100f, ~(1 << LayerMask.NameToLayer("DragCard")));
			if(hit.collider != null) {
				Deck deckColliderChild;
				Card cardChild = hit.collider.GetComponent<Card> ();

				// A hit on a card stands for that card's column; a hit on an empty column's own
				// collider gives the deck directly.
				if (cardChild != null) {
					deckColliderChild = cardChild.GetDeck ();
				} else {
					deckColliderChild = hit.collider.GetComponent<Deck> ();
				}
				// Only columns accept drops; any other hit falls through, and the cards return to
				// their source below.
				if (deckColliderChild is SlotDeck && dragDeck.CountCards () > 0) {
					// An empty column takes any run.
					if(deckColliderChild.CountCards() == 0) {
						dragDeck.GetSourceDeck ().UpdateTakenStatusCard ();
						deckColliderChild.AddCards (dragDeck.GetCardList ());
						dragDeck.RemoveCards ();
						dragDeck.gameObject.transform.position = Singleton<GridManager>.Instance.Grid2WorldCoord (new Point(-1, -1));
						if (dragDeck.GetSourceDeck () != deckColliderChild) {
							hasChange = true;
							AddMoves ();
							AddScore ();
						}
						SingletonPrefab<SoundManager>.Instance.PlayDropCardSound ();
					} else if(deckColliderChild.CountCards()>0 && CheckPutCard(dragDeck.GetFirstCard(), deckColliderChild.GetLastCard ())){
						// Read before the source is updated. If the card now on top of the source
						// has the target's top rank, the move scores nothing; for example, moving
						// a Five off one Six onto another Six counts a move but no points.
						bool isSameRang = dragDeck.GetSourceDeck ().CountCards () > 0 && deckColliderChild.GetLastCard ().rang == dragDeck.GetSourceDeck ().GetLastCard ().rang;
						dragDeck.GetSourceDeck ().UpdateTakenStatusCard ();
						deckColliderChild.AddCards (dragDeck.GetCardList ());
						dragDeck.RemoveCards ();
						dragDeck.gameObject.transform.position = Singleton<GridManager>.Instance.Grid2WorldCoord (new Point(-1, -1));
						// Dropping back on the source column counts no move, gives no points and
						// flags no change.
						if (dragDeck.GetSourceDeck () != deckColliderChild) {
							hasChange = true;
							AddMoves ();
							if (!isSameRang) {
								AddScore ();
							}
						}
						SingletonPrefab<SoundManager>.Instance.PlayDropCardSound ();
					}
				}
			} else if(dragDeck.CountCards () > 0) {
				// With nothing under the pointer, the columns from GetNearestDeckDrop are tried in
				// the order given, and the first one that accepts the run gets it.
				List<SlotDeck> nearestDeckDrops = dragDeck.GetNearestDeckDrop ();
				for (int i = 0; i < nearestDeckDrops.Count; i++) {
					SlotDeck bestDeck = nearestDeckDrops [i];
					if (bestDeck.CountCards () == 0) {
						dragDeck.GetSourceDeck ().UpdateTakenStatusCard ();
						bestDeck.AddCards (dragDeck.GetCardList ());
						dragDeck.RemoveCards ();
						dragDeck.gameObject.transform.position = Singleton<GridManager>.Instance.Grid2WorldCoord (new Point(-1, -1));
						if (dragDeck.GetSourceDeck () != bestDeck) {
							hasChange = true;
							AddMoves ();
							AddScore ();
						}
						SingletonPrefab<SoundManager>.Instance.PlayDropCardSound ();
						break;
					} else if (bestDeck.CountCards () > 0 && CheckPutCard (dragDeck.GetFirstCard (), bestDeck.GetLastCard ())) {
						bool isSameRang = dragDeck.GetSourceDeck ().CountCards () > 0 && bestDeck.GetLastCard ().rang == dragDeck.GetSourceDeck ().GetLastCard ().rang;
						dragDeck.GetSourceDeck ().UpdateTakenStatusCard ();
						bestDeck.AddCards (dragDeck.GetCardList ());
						dragDeck.RemoveCards ();
						dragDeck.gameObject.transform.position = Singleton<GridManager>.Instance.Grid2WorldCoord (new Point(-1, -1));
						if (dragDeck.GetSourceDeck () != bestDeck) {
							hasChange = true;
							AddMoves ();
							if(!isSameRang){
								AddScore ();
							}
						}
						SingletonPrefab<SoundManager>.Instance.PlayDropCardSound ();
						break;
					}
				}
			}

			// Cards still held here were accepted nowhere, so they go back to the column they came
			// from.
			if (dragDeck.CountCards () > 0) {
				dragDeck.GetSourceDeck ().AddCards (dragDeck.GetCardList ());
				dragDeck.RemoveCards ();
				dragDeck.gameObject.transform.position = Singleton<GridManager>.Instance.Grid2WorldCoord (new Point (-1, -1));
				SingletonPrefab<SoundManager>.Instance.PlayDropCardSound ();
			}

			// Runs on every release, accepted or not, so finished runs are removed and the game
			// checks for a win or a loss.
			FindStartAnimationCompletedDeck ();

			// Flips each newly exposed top card and refreshes which cards can be taken before
			// redrawing.
			for (int  i = 0; i < slotDecks.Length; i++) {
				if (slotDecks [i].CountCards () > 0 && !slotDecks [i].GetLastCard ().IsOpenCard ()) {
					slotDecks [i].GetLastCard ().FlipCard ();
				}
				slotDecks [i].UpdateTakenStatusCard ();
				slotDecks [i].DrawDeck ();
			}
		}
	}

	void ClearAllHelp()
	{
		// Kills the hint tween by its id without completing it; the redraw then hides any helper
		// sprite left visible.
		DOTween.Kill ("ToggleGroup", false);
		UpdateDecks ();
	}

	#endregion

	#region Init and Clear Game
	/// <summary>
	/// Tweens are killed before the old cards are cleared, counters are reset before dealing, and
	/// undo starts from the freshly dealt table.
	/// </summary>
	public void StartGame(int countSuit)
	{
		AdManager.Instance.ShowVideoSkippableOrFull (0);
		DOTween.KillAll ();
		gameObject.SetActive (true);
		isPaused = false;
		loseLater = false;
		ClearGamefield ();
		ClearMoves ();
		ClearScore ();
		InitGameField (countSuit);
		Singleton<UndoRedoManager>.Instance.OnStartGameInit ();
		possibleMoves = UpdatePossibleMoves ();
	}

	void InitGameField(int countSuit)
	{
		List<Card> cards = new List<Card>();

		// Integer division: one suit gives 8 copies of the 13 ranks, two suits give 4 each and
		// four suits give 2 each, so each of these makes 104 cards.
		int cardInSuitCount = 8 / countSuit;
		for (int suitIndex = 0; suitIndex < countSuit; suitIndex++) {
			for (int i = 0; i < cardInSuitCount; i++) {
				for (int rangIndex = 0; rangIndex < 13; rangIndex++) {
					GameObject cardObject = Instantiate (cardPrefab);

					Card tmpCard = cardObject.GetComponent<Card> ();
					// Ranks and suits are taken from enum values in declaration order, starting at
					// 0.
					tmpCard.rang = (RangCard)rangIndex;
					tmpCard.suit = (SuitCard)suitIndex;
					tmpCard.isOpen = false;
					cards.Add (tmpCard);
				}
			}
		}

		cards = Utils.Shuffle (cards.ToArray ()).ToList ();
		// The first four columns get 6 cards and the rest get 5; with ten columns that deals 54
		// cards and leaves 50 for the draw pile.
		for (int skIndex = 0; skIndex < slotDecks.Length; skIndex++) {
			int countInDeck = 6;
			if (skIndex > 3) {
				countInDeck = 5;
			}
			List<Card> slCards = cards.GetRange (0, countInDeck);
			slotDecks [skIndex].InitDeck (slCards);
			// Only the top card of each column starts face up.
			slotDecks [skIndex].GetLastCard ().FlipCard ();
			slotDecks [skIndex].DrawDeck ();
			cards.RemoveRange (0, countInDeck);
		}

		mainDeck.InitDeck (cards);
		mainDeck.DrawDeck ();

		completeDeck.InitDeck ();
		completeDeck.DrawDeck ();

		dragDeck.InitDeck ();
		dragDeck.DrawDeck ();
	}

	void ClearGamefield()
	{
		for (int i = 0; i < slotDecks.Length; i++) {
			Utils.ClearChildTransforms (slotDecks [i].cardContainer);
		}
		Utils.ClearChildTransforms (mainDeck.transform);
		Utils.ClearChildTransforms (completeDeck.transform);
		Utils.ClearChildTransforms (dragDeck.transform);
	}
	#endregion

	/// <summary>
	/// Finished runs leave the columns, so the game is won once the draw pile and every column are
	/// empty; completeDeck is not checked.
	/// </summary>
	bool IsGameWin()
	{
		if (mainDeck.CountCards () > 0)
			return false;
		for (int i = 0; i < slotDecks.Length; i++) {
			if (slotDecks [i].CountCards () > 0)
				return false;
		}
		return true;
	}

	SlotDeck[] GetSlotDeks()
	{
		return slotDecks;
	}

	#region Serializer
	/// <summary>
	/// One slotDeck_ key per column from 0 upward, then mainDeck, completeDeck, moves and scores;
	/// only the column lists are written through StringEnumConverter.
	/// </summary>
	public Dictionary<string, string> GetSavingData()
	{
		Dictionary<string, string> result = new Dictionary<string, string>();
		for (int i = 0; i < slotDecks.Length; i++){
			List<CardInfo> ciList = slotDecks [i].GetSerializableInfo ();
			result.Add ("slotDeck_" + i, JsonConvert.SerializeObject (ciList, new JsonConverter[]{ new StringEnumConverter () }));
		}
		result.Add ("mainDeck", JsonConvert.SerializeObject (mainDeck.GetSerializableInfo ()));
		result.Add ("completeDeck", JsonConvert.SerializeObject (completeDeck.GetSerializableInfo ()));
		result.Add ("moves", GetMove ().ToString ());
		result.Add ("scores", GetScore ().ToString ());
		return result;
	}

	/// <summary>
	/// Needs every key that GetSavingData writes for the current column count; a missing key makes
	/// the dictionary indexer throw.
	/// </summary>
	public void LoadSavingDataFrom(Dictionary<string, string> source)
	{
		for (int i = 0; i < slotDecks.Length; i++){
			slotDecks [i].LoadFromSerializableInfo (JsonConvert.DeserializeObject <List<CardInfo>> (source ["slotDeck_" + i]));
		}
		mainDeck.LoadFromSerializableInfo (JsonConvert.DeserializeObject <List<CardInfo>>(source ["mainDeck"]));
		completeDeck.LoadFromSerializableInfo (JsonConvert.DeserializeObject <List<CardInfo>>(source ["completeDeck"]));
		UpdateDecks ();
		// The fields are set directly, so the HUD is updated by hand right after.
		score = Convert.ToInt32(source ["scores"]);
		moves = Convert.ToInt32(source ["moves"]);
		Singleton<HudManager>.Instance.UpdateScore (score);
		Singleton<HudManager>.Instance.UpdateMoves (moves);
		possibleMoves = UpdatePossibleMoves ();
	}
	#endregion

	public void UpdateDecks()
	{
		for (int i = 0; i < slotDecks.Length; i++) {
			slotDecks [i].DrawDeck ();
		}
		mainDeck.DrawDeck ();
		completeDeck.DrawDeck();
		mainDeck.UpdateView ();
	}

	/// <summary>
	/// Removes all finished runs, then checks win or loss; a loss needs an empty draw pile, no
	/// hints for the columns as they now stand, and loseLater unset.
	/// </summary>
	void FindStartAnimationCompletedDeck()
	{
		List <List <Card>> decksCanRemove = GetCompletedDecks();
		if (decksCanRemove.Count > 0) {
			Sequence s = DOTween.Sequence ();
			foreach(List <Card> deck in decksCanRemove)
			{
				// Each run animates from its last card (the Ace) back to its King, one 0.1 s move
				// per card, with a 0.2 s pause between runs.
				for (int i = deck.Count-1; i >= 0; i--)
				{
					Vector3 endPos = completeDeck.GetPositionNextCard ();
					s.Append(deck [i].transform.DOMove (endPos, 0.1f));
				}
				s.AppendInterval (0.2f);
			}

			s.Play ().OnStart (() =>{
				SingletonPrefab<SoundManager>.Instance.PlayTakeFromHeadSound ();
				Singleton<GameplayManager>.Instance.gameState = GameState.Animation;
			}).OnComplete(() => 
			{
				// Cards join completeDeck only after every run has finished moving.
				for (int i = 0; i < decksCanRemove.Count; i++) {
					completeDeck.AddCards (decksCanRemove [i]);
				}
				Singleton<UndoRedoManager>.Instance.SaveLastStateAnew ();
				Singleton<GameplayManager>.Instance.gameState = GameState.Play;
				if (IsGameWin ()) 
					Singleton<GameplayManager>.Instance.ChangeState(GameState.Win);
				else if(mainDeck.CountCards() == 0
				        && UpdatePossibleMoves().Count == 0
				        && !loseLater)
				{
					Singleton<GameplayManager>.Instance.ChangeState(GameState.Lose);
				}
			});
		} else {
			// With no finished runs, the loss check happens at once.
			if(mainDeck.CountCards() == 0
			   && UpdatePossibleMoves().Count == 0
			   && !loseLater)
			{
				Singleton<GameplayManager>.Instance.ChangeState(GameState.Lose);
			}
		}
	}

	/// <summary>
	/// Finds a run only where a column holds at least 13 cards, its top card is a face-up Ace, and
	/// walking down from it each card is the next rank up in the same suit, up to a King.
	/// </summary>
	List<List<Card>> GetCompletedDecks()
	{
		List<List<Card>> result = new List<List<Card>>();
		for (int skIndex = 0; skIndex < slotDecks.Length; skIndex++) {
			if (slotDecks [skIndex].CountCards () < 13) continue;
			if (!slotDecks [skIndex].GetLastCard ().IsOpenCard()) continue;
			RangCard curRang = slotDecks [skIndex].GetLastCard ().rang;
			SuitCard curSuit = slotDecks [skIndex].GetLastCard ().suit;
			if (curRang != RangCard.Ace) continue;
			// Example: the top Ace, then a Two, a Three and so on toward the start of the list;
			// reaching the King adds the King and every card above it as one run.
			for (int i = slotDecks [skIndex].CountCards() - 2; i >= 0; i--) {
				Card cur = slotDecks [skIndex].GetCardAt (i);
				if (cur.rang - 1 == curRang && cur.suit == curSuit) {
					if (cur.rang == RangCard.King) {
						result.Add (slotDecks [skIndex].GetCardsFrom (cur, true));
						// After a King the expected rank resets to Ace, and the walk goes on below
						// the run.
						curRang = RangCard.Ace;
					} else {
						curRang = slotDecks [skIndex].GetCardAt (i).rang;
						curSuit = slotDecks [skIndex].GetCardAt (i).suit;
					}
				} else {
					// Any break in rank or suit ends the walk for this column.
					break;
				}
			}
		}
		return result;
	}

	bool CheckPutCard(Card source, Card dest)
	{
		// Only rank is compared and suit is ignored: the source must be one rank below the
		// destination, such as a Five of any suit on any Six.
		return dest.rang == source.rang + 1;
	}

	/* Score and Move Logic */
	void AddMoves()
	{
		// Each change is pushed to the HUD at once.
		moves++;
		Singleton<HudManager>.Instance.UpdateMoves (moves);
	}

	void AddScore()
	{
		score+=scorePerMove;
		Singleton<HudManager>.Instance.UpdateScore (score);
	}

	void ClearMoves()
	{
		moves = 0;
		Singleton<HudManager>.Instance.UpdateMoves (moves);
	}

	void ClearScore()
	{
		score = 0;
		Singleton<HudManager>.Instance.UpdateScore (score);
	}

	public int GetScore()
	{
		return score;
	}

	public int GetMove()
	{
		return moves;
	}

	public NavigationList<PossibleMove> GetPossibleMoves()
	{
		return possibleMoves;
	}

	NavigationList <PossibleMove> UpdatePossibleMoves()
	{
		// The new list is stored in the field as well as returned, so GetPossibleMoves sees it
		// even where a caller ignores the result.
		possibleMoves = new NavigationList<PossibleMove>();
		for (int i = 0; i < slotDecks.Length; i++)
		{
			// The movable run of each column, read without being taken; columns with no run are
			// skipped.
			List <Card> takenCards = slotDecks[i].GetCorrectSequnceDeck(false);
			if (takenCards != null && takenCards.Count > 0) {
				for (int j = 0; j < slotDecks.Length; j++) {
					if (j != i) {
						SlotDeck final = slotDecks [j];
						// An empty column accepts any run; a filled one needs the run's first card
						// one rank below its top card. The source column is never a target.
						if (final.CountCards () == 0 || (final.CountCards () > 0 && CheckPutCard (takenCards [0], final.GetLastCard ()))) 
						{
							// Several entries may share one takenCards list, one entry per fitting
							// target.
							possibleMoves.Add (new PossibleMove(){deckTo = final, cardsMove = takenCards});
						}
					}
				}
			}
		}
		return possibleMoves;
	}

	public void ShowPossibleMoveHint(PossibleMove possibleMove)
	{
		List <Card> cardsMove = possibleMove.cardsMove;
		SlotDeck finalDeck = possibleMove.deckTo;
		DOTween.Kill ("ToggleGroup", false);
		Sequence seqHelp = DOTween.Sequence ();
		for (int i = 0; i < cardsMove.Count; i++) {
			cardsMove [i].helperFrom.gameObject.SetActive (true);
			cardsMove [i].helperFrom.color = colorFrom;
			// Every source highlight fades in from transparent at time 0 over one second, and each
			// completion hides all of them.
			seqHelp.Insert (0, cardsMove [i].helperFrom.DOFade (0, 1).From ().SetLoops (1, LoopType.Restart).SetEase(Ease.Linear).OnComplete(()=>
				{
					for(int z = 0; z < cardsMove.Count; z++){
						cardsMove[z].helperFrom.color = colorFrom;
						cardsMove[z].helperFrom.gameObject.SetActive(false);
					}
				}));

		}
		// Target highlight: the column's own helper when it is empty, otherwise its top card's
		// helper.
		SpriteRenderer helperTo = finalDeck.helperTo;
		if (finalDeck.CountCards () > 0) {
			helperTo = finalDeck.GetLastCard ().helperTo;
		}
		helperTo.gameObject.SetActive (true);
		helperTo.color = colorTo;
		// Appended, so the target highlight plays after the source highlights, with its own sound.
		seqHelp.Append (helperTo.DOFade (0, 1).From ().SetLoops (1, LoopType.Restart).SetEase(Ease.Linear).OnStart(()=> {SingletonPrefab<SoundManager>.Instance.PlayHintToSound();} ).OnComplete(()=> {helperTo.gameObject.SetActive (false);}))
			.SetRecyclable(true).Pause ().SetId("ToggleGroup").OnStart(()=> {
				SingletonPrefab<SoundManager>.Instance.PlayHintFromSound();});
		seqHelp.Restart (true);

	}
}
