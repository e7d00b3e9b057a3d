/*
 * Keeps three one-time reward flags, for a like, a Facebook post and a Twitter post, as text under
 * a RewardName node of the shared SaveData tree.
 */
using UnityEngine;
using SimpleJSON;
public class RewardData : MonoBehaviour
{
    static readonly string RewardName = "RewardName";

    static readonly string LikeReward_key = "LikeReward";

    static readonly string FacebookPostReward_key = "FacebookPostReward";

    static readonly string TwitterPostReward_key = "TwitterPostReward";

    /// <summary>
    /// Each getter reads false until its flag is stored. Each setter writes the bool as text
    /// without calling SaveData.save, so the value reaches the file and PlayerPrefs with the next
    /// SaveActucal write.
    /// </summary>
    public static bool LikeReward
    {
        get {

            bool reword = false ;
            if (SaveData.data[RewardName][LikeReward_key]  != null)
            {

                    reword = SaveData.data[RewardName][LikeReward_key].AsBool;
            }
            return reword;
        }

        set {

			SaveData.data[RewardName][LikeReward_key] = value.ToString();
        }
    }


    public static bool FacebookPostReward
    {
        get
        {

            bool reword = false;
            if (SaveData.data[RewardName][FacebookPostReward_key] != null)
            {

                reword = SaveData.data[RewardName][FacebookPostReward_key].AsBool;
            }
            return reword;
        }

        set
        {

			SaveData.data[RewardName][FacebookPostReward_key] = value.ToString();
        }
    }


    public static bool TwitterPostReward
    {
        get
        {
            bool reword = false;
            if (SaveData.data[RewardName][TwitterPostReward_key] != null)
            {

                reword = SaveData.data[RewardName][TwitterPostReward_key].AsBool;
            }
            return reword;
        }

        set{
			SaveData.data[RewardName][TwitterPostReward_key] = value.ToString();
        }
    }


    }
