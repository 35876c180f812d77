using System;
using UnityEngine;

namespace CyneVik.GameConstructor
{
	/// <summary>
	/// One set of assets: a card set's 52 faces at suit * 13 + rank, or a background at 0 and its icon
	/// at 1.
	/// </summary>
	[Serializable]
	public class ObjectCollection
	{
		public UnityEngine.Object[] collection;
	}

	/// <summary>
	/// The game's art and music.
	/// </summary>
	public class GameConstructor : SingletonPrefab<GameConstructor>
	{
		public ObjectCollection[] cardSets;
		public ObjectCollection[] backgroundAndIcons;
		public Sprite[] backSuits;
		public AudioClip[] musicMain;
	}
}
