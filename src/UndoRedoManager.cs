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
	/// Drops the newest state and loads the one before it; the dealt position is never dropped.
	/// </summary>
	public void Undo()
	{
		if (states.Count < 2) {
			return;
		}
		states.RemoveAt (states.Count - 1);
		Singleton<GameplayManager>.Instance.gameField.LoadSavingDataFrom (states [states.Count - 1]);
	}
}
