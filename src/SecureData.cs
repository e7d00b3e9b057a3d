/*
 * Keeps a transformed second copy of selected counters in SaveData, compares it with the plain
 * value on request, and counts pet additions separately.
 */
using UnityEngine;
using SimpleJSON;
public class SecureData : MonoBehaviour {


    static readonly string secureDataName = "SecureData";

    static readonly string dataCountKey = "ac_datacount";

    static readonly string fileCheck = "fileCheck";

    public static void saveSecureData(int amount, string key)
    {

        // The amount is XORed with a fixed constant and stored as decimal text; checkMemoryHack
        // recomputes the same expression, so the two must use the same constant.
        SaveData.data[secureDataName][key] = (amount ^ 305419623).ToString();

        SaveData.save();

    }



    /// <summary>
    /// Returns false when no copy exists; on a mismatch it calls
    /// SecureControl.current.ChectingDetaction before returning true.
    /// </summary>
    public static bool checkMemoryHack(int amount, string key)
    {

        if (SaveData.data[secureDataName][key] != null)
        {
            if ((amount ^ 305419623).ToString() != SaveData.data[secureDataName][key].Value)
            {
                SecureControl.current.ChectingDetaction();
                return true;
            }

        }

        return false;

    }


    public static int dataCount
    {
        get
        {
            int value = 0;
            if (SaveData.data[fileCheck][dataCountKey] != null)
            {

                value = SaveData.data[fileCheck][dataCountKey].AsInt;
            }

            return value;
        }

        set
        {

            SaveData.data[fileCheck][dataCountKey] = (value).ToString();
            SaveData.save();
        }
    }

    public static void dataCountCheck()
    {
        int currentCount = dataCount;

        Debug.Log("SecureDataCount : " + currentCount);

        dataCount = currentCount + 1;
    }


}
