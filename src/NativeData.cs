/*
 * Persists one flag, whether a Facebook login has been recorded, under its own node in the shared
 * SaveData tree.
 */
using UnityEngine;
using SimpleJSON;
public class NativeData : MonoBehaviour
{

    static readonly string NativeData_key ="NativeData";

    static readonly string FacebookLogined_key = "FacebookLogined";

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    /// <summary>
    /// Reads false until set; the setter stores the bool as text and calls SaveData.save right
    /// away.
    /// </summary>
    public static bool FacebookLogined
    {
        get
        {
            bool reword = false;
            if (SaveData.data[NativeData_key][FacebookLogined_key] != null)
            {

                reword = SaveData.data[NativeData_key][FacebookLogined_key].AsBool;
            }
            return reword;
        }

        set
        {

            SaveData.data[NativeData_key][FacebookLogined_key] = value.ToString();
            SaveData.save();
        }
    }


    
}
