/// <summary>
/// Ace is 0 and each rank rises by one up to King; the rules count on it.
/// </summary>
public enum RangCard
{
	Ace, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Jack, Queen, King
}

public enum SuitCard
{
	Spades, Hearts, Diamonds, Clubs
}

/// <summary>
/// None comes first, so a new GameplayManager starts at None.
/// </summary>
public enum GameState
{
	None, MainMenu, Settings, Themes, Win, Lose, RateUs, Play, Pause, Animation
}

public enum GameDifficult
{
	Easy, Medium, Hard
}
