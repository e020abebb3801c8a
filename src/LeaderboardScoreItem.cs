using UnityEngine;

/// <summary>
/// A leaderboard row: a player and a score. A struct, so two rows with the same values are equal.
/// </summary>
public struct LeaderboardScoreItem
{
	public string playerName;
	public int score;

	public LeaderboardScoreItem(string playerName, int score)
	{
		this.playerName = playerName;
		this.score = score;
	}
}
