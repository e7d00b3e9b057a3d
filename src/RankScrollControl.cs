/*
 * Builds and refreshes the leaderboard list from a JSON array and shows the player's own rank.
 * SetCells turns each array entry into a RankCell under ScrollViewPanel and keeps the created
 * cells in cells, so later calls reuse them instead of creating new ones. SetRankText runs on
 * TournamentData.rankChangeEvent while the object is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;



public class RankScrollControl : MonoBehaviour {

    public RankCell rankCell;
    public List<RankCell> cells;
    public Transform ScrollViewPanel;

    readonly string rank_key = "rank";

    readonly string userId_key = "userId";
    readonly string score_key = "score";
    public static  RankScrollControl current;

    void Awake()
    {
        current = this;
    }

    void OnEnable()
    {
        TournamentData.rankChangeEvent += SetRankText;
    }

    void OnDisable()
    {
        TournamentData.rankChangeEvent -= SetRankText;
    }

    public Text UserRankText;

    void SetRankText()
    {
        Debug.Log("setRankText");
        // A rank of zero or below counts as no rank and clears the label. Otherwise the rank fills
        // placeholder 0 of the localized MyRank text.
        if(TournamentData.currentRank>0)
        {
            UserRankText.text = string.Format(LocalizedString.val(LocalizedString.TextKey.MyRank), TournamentData.currentRank);
        }
        else
        {
            UserRankText.text = string.Empty;
        }

    }

    public void SetCells( string dataStr )
    {
        // Each entry is expected to carry rank, userId and score fields; userId is what the cell
        // shows as the name.
        JSONNode data = JSONNode.Parse(dataStr);

        //JSON header -- Array --
        if( data is JSONArray ) 
        {
            int count = data.Count;
                // An empty list counts as a first fill, so after an earlier empty array the cells
                // are created fresh here.
                if (cells == null || cells.Count == 0)
                {
                    cells = new List<RankCell>();
                    for (int i = 0; i < count; i++)
                    {
                        RankCell cell = GameObject.Instantiate(rankCell);
                        // SetParent keeps world scale by default, so local scale is reset to one
                        // to undo any scaling the parent applies.
                        cell.transform.SetParent(ScrollViewPanel);
                        cell.transform.localScale = Vector3.one;

                        JSONNode node = data[i];
                        cell.SetData(node[rank_key].AsInt, node[userId_key].Value, node[score_key].AsInt);


                        cells.Add(cell);
                    }
                }
                else
                {
                    // All pooled cells are hidden first, so when the new array is shorter, for
                    // example 5 entries against 8 cells, cells 6 to 8 stay hidden.
                    for(int i =0; i<cells.Count; i++)
                    {
                        RankCell cell = cells[i];
                        cell.gameObject.SetActive(false);
                    }

                    for(int i =0; i<count; i++)
                    {
                        if(i<cells.Count)
                        {
                            RankCell cell = cells[i];

                            // A null or destroyed slot is skipped, and its data row is not shown.
                            if(cell != null)
                            {
                                cell.gameObject.SetActive(true);
                                JSONNode node = data[i];
                                cell.SetData(node[rank_key].AsInt, node[userId_key].Value, node[score_key].AsInt);
                            }

                        }
                        else
                        {
                            RankCell cell = GameObject.Instantiate(rankCell);
                            cell.transform.SetParent(ScrollViewPanel);
                            cell.transform.localScale = Vector3.one;

                            JSONNode node = data[i];
                            cell.SetData(node[rank_key].AsInt, node[userId_key].Value, node[score_key].AsInt);


                            cells.Add(cell);
                        }
                    }
                }
        }
        else
        {
            Debug.Log("Rank Data Must be Array");
        }


    }
}
