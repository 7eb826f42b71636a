// Stand-in for the platform's game services (app store, achievements, leaderboards). The store is
// connected but nothing is bought: HasPurchased answers false unless a test's own call to
// MarkPurchased says otherwise, and a purchase answers on a later frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameServiceManager
{
	public GameStore Store = new GameStore();
	public GameAchievements Achievements = new GameAchievements();
	public GameLeaderboard Leaderboard = new GameLeaderboard();
}

public class GameStore
{
	public bool Connected = true;
	List<string> bought = new List<string>();

	// For tests only: marks a product bought.
	public void MarkPurchased(string productId) { bought.Add(productId); }
	public bool HasPurchased(string productId) { return bought.Contains(productId); }

	public void Purchase(string productId, Action<bool> done)
	{
		Engine.Print("Store: purchase " + productId);
		Engine.Later(() => done(HasPurchased(productId)));
	}

	public void RestorePurchases() { Engine.Print("Store: restore purchases, nothing to restore"); }
}

public class GameAchievements
{
	List<string> unlocked = new List<string>();

	public void UnlockAchievement(string id)
	{
		if (!unlocked.Contains(id)) unlocked.Add(id);
		Engine.Print("Achievement unlocked: " + id);
	}

	public void ShowAchievmentsUI() { Engine.Print("Achievements: " + string.Join(", ", unlocked)); }
}

public class GameLeaderboard
{
	Dictionary<string, int> best = new Dictionary<string, int>();

	public void SubmitScore(string board, int score)
	{
		if (!best.ContainsKey(board) || score > best[board]) best[board] = score;
		Engine.Print("Leaderboard " + board + ": best " + best[board]);
	}

	public void ShowLeaderBoard(string board) { Engine.Print("Leaderboard " + board + ": " + (best.ContainsKey(board) ? "best " + best[board] : "no score")); }
}
