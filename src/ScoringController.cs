/*
 * Shows the stored last, best and victory scores on UI text and records game results through
 * KTPlayerPrefs. Enabling the object refreshes the texts and, when the last score equals a
 * positive best, loops a fade on the new-score label until disabling kills it. SubmitScore stores
 * the last score, raises the best, and keeps a running total and game count so the average can be
 * recomputed each time. Game Center callbacks fetch and display the victories count, and they are
 * detached from KTGameCenter on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ScoringController : MonoBehaviour
 {
public Text lastScoreText;
public Text bestScoreText;
public Text totalVictoriesText;

public Text newScoreText;
private Sequence newTextSeq;
/// <summary>
/// Negative means no count is known; both display paths skip negative values and leave the existing
/// text.
/// </summary>
private int myVictories = -1;

public const int playerKillScore = 200;
public const int enemyKillScore = 100;

private const int maxOldScores = 30;
private const string averageScoreKey = "KTAverageScore";
private const string bestScoreKey = "KTBestScore";
private const string lastScoreKey = "KTLastScore";
private const string gameOverCountKey = "KTGameOverCount";
private const string allScoresKey = "KTAllScores";
private const string totalVictoriesKey = "KTTotalVictories";
private const string topScoreLeaderboardId = "com.wolf.world.multiplayer.2.topscoreranking";
private const string topAverageScoreLeaderboardId = "com.wolf.world.multiplayer.2.topaveragescore";
private const string topLevelLeaderboardId = "com.wolf.world.multiplayer.2.topoveralllevel";
private const string totalVictoriesLeaderboardId = "com.wolf.world.multiplayer.2.totalvictories";

void Awake () {

}

void OnEnable () {
UpdateScores();
}

void OnDisable ()
{
if (newTextSeq!=null) {
    newTextSeq.Kill(false);
    newTextSeq = null;
}
}

void OnDestroy () {
KTGameCenter.SharedCenter().GCUserAuthenticated -= GCAuthentication;
KTGameCenter.SharedCenter().GCScoreSubmitted -= ScoreSubmitted;
KTGameCenter.SharedCenter().GCMyScoreFetched -= ScoreFetched;
}

void GCAuthentication (string status) {
print("delegate call back status= "+status);
KTGameCenter.SharedCenter().FetchMyScore(totalVictoriesLeaderboardId);
}

void ScoreSubmitted (string leaderboardId, string error) {
if (leaderboardId == totalVictoriesLeaderboardId) {
KTGameCenter.SharedCenter().FetchMyScore(totalVictoriesLeaderboardId);
}
}

void ScoreFetched (string leaderboardId, int score, string error) {
print("scoreFetched error= "+error);
// Only a fetch reporting no error replaces the count, so a failed fetch leaves the previous text.
if (error==string.Empty) {
myVictories = score;
if (myVictories>=0) {
totalVictoriesText.text = myVictories.ToString();
    }
}
}

void UpdateScores () {
// Victories
myVictories = KTPlayerPrefs.GetInt(totalVictoriesKey);
// Load Old Scores
int bestScore = KTPlayerPrefs.GetInt(bestScoreKey);
int lastScore = KTPlayerPrefs.GetInt(lastScoreKey);

bestScoreText.text = bestScore.ToString();
lastScoreText.text = lastScore.ToString();
totalVictoriesText.text = "...";          // We don't have this information at the time
// For example, a last score of 500 with a best of 500 flashes the label, while a last score of 0
// never does, even when both are 0.
if (lastScore==bestScore && lastScore>0) {
newScoreText.gameObject.SetActive(true);
FlashNewText();
} else {
newScoreText.gameObject.SetActive(false);
}

if (myVictories>=0) {
totalVictoriesText.text = myVictories.ToString();
}
}

void FlashNewText () {
float speed = 0.25f;
newTextSeq = DOTween.Sequence();
newTextSeq.Append(newScoreText.DOFade(0,speed));
newTextSeq.Append(newScoreText.DOFade(1,speed));
// A loop count of -1 repeats the fade-out and fade-in pair forever, and SetUpdate(true) makes it
// run independently of Time.timeScale.
newTextSeq.SetLoops(-1);
newTextSeq.SetUpdate(true);
}

public void IncreaseVictories () {
int victories = KTPlayerPrefs.GetInt(totalVictoriesKey);
victories++;
KTPlayerPrefs.SetInt(totalVictoriesKey, victories);
}

public void SubmitScore (int score) {
KTPlayerPrefs.SetInt(lastScoreKey,score);

// Compute Average
int gameOverCount = KTPlayerPrefs.GetInt(gameOverCountKey);
int bestScore = KTPlayerPrefs.GetInt(bestScoreKey);
// The comparison is strict, so tying the best leaves the stored value unchanged.
if (score > bestScore) {
KTPlayerPrefs.SetInt(bestScoreKey, score);
}

int averageScore = 0;
long allScores = KTPlayerPrefs.GetLong(allScoresKey);
if (gameOverCount == 0) {
averageScore = score;
} else {
// Example: a stored total of 900 over 2 games plus a score of 300 gives 1200 / 3 = 400, and
// integer division drops any remainder.
averageScore = (int)((allScores+score)/(gameOverCount+1));
}
// The total is kept as a long, and the cast back to int happens only after dividing.
KTPlayerPrefs.SetLong(allScoresKey, allScores+score);
KTPlayerPrefs.SetInt(averageScoreKey, averageScore);

// The count is incremented only after the average, because the divisor above already adds one for
// this game.
gameOverCount++;
KTPlayerPrefs.SetInt(gameOverCountKey,gameOverCount);
}

public void OnRankingPressed () {

}
}
