using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the field's states from Gamefield.GetSavingData, the dealt position first, and hands them
/// back to LoadSavingDataFrom on Undo.
/// </summary>
public class UndoRedoManager : Singleton<UndoRedoManager>
{
	private List<Dictionary<string, string>> states = new List<Dictionary<string, string>> ();

	public void OnStartGameInit()
	{
		states.Clear ();
		SaveStateField ();
	}

	public void SaveStateField()
	{
		states.Add (Singleton<GameplayManager>.Instance.gameField.GetSavingData ());
	}

	/// <summary>
	/// Takes the newest state anew, once a finished run that was still moving when it was saved lies
	/// in the complete pile.
	/// </summary>
	public void SaveLastStateAnew()
	{
		states [states.Count - 1] = Singleton<GameplayManager>.Instance.gameField.GetSavingData ();
	}

	/// <summary>
	/// Drops the newest state and loads the one before it; the dealt position is never dropped, and
	/// nothing is undone while cards are still moving.
	/// </summary>
	public void Undo()
	{
		if (states.Count < 2 || Singleton<GameplayManager>.Instance.GetGameState () != GameState.Play) {
			return;
		}
		states.RemoveAt (states.Count - 1);
		Singleton<GameplayManager>.Instance.gameField.LoadSavingDataFrom (states [states.Count - 1]);
	}
}
