/*
 * Displays one leaderboard row, with the rank and nickname on one label and the score on another.
 */
using UnityEngine;
using UnityEngine.UI;
public class RankCell : MonoBehaviour {

    public Text RankAndNameText;

    public Text ScoreText;

    public void SetData(int rank, string nick, int score)
    {
        // For example, rank 3 and nick "abc" give "3. abc".
        string rankAndName = string.Format("{0}. {1}", rank, nick);

        RankAndNameText.text = rankAndName;

        ScoreText.text = score.ToString();
    }

}
