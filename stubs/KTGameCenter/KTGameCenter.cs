// Stand-in for the KTGameCenter plug-in (not rebuilt): the player is not signed in, so a score
// fetch answers with an error and no score.
using UnityEngine;

public class KTGameCenter
{
	public delegate void AuthenticationDelegate(string status);
	public delegate void ScoreSubmittedDelegate(string leaderboardId, string error);
	public delegate void ScoreFetchedDelegate(string leaderboardId, int score, string error);

	public event AuthenticationDelegate GCUserAuthenticated;
	public event ScoreSubmittedDelegate GCScoreSubmitted;
	public event ScoreFetchedDelegate GCMyScoreFetched;

	static readonly KTGameCenter instance = new KTGameCenter();

	public static KTGameCenter SharedCenter() { return instance; }

	public void FetchMyScore(string leaderboardId)
	{
		if (GCMyScoreFetched != null) GCMyScoreFetched(leaderboardId, 0, "Player is not signed in");
	}
}
