/*
 * Holds the whole game save as one SimpleJSON tree, reached through the static data property,
 * which the other data classes read and change in place. On first access the tree is loaded from a
 * file, then from the PlayerPrefs copy, then created empty. A coroutine writes it to both the file
 * and PlayerPrefs every five seconds, and it is written again when the app pauses or quits.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;


public class SaveData : MonoBehaviour
{


    /// <summary>
    /// Set in Awake; reading data before this component has woken throws a NullReferenceException.
    /// </summary>
    public static SaveData current;



    JSONNode gameData;

    

    

    static public string saveDataFileName = "saveData";

	public static JSONNode data {


		get{

			if(current.gameData == null){

				current.getGameData();

			}


			return current.gameData;
		}


		set{

			current.gameData = value;
			

		}

	}



    void Awake()
    {
        current = this;
    }

  

    // Use this for initialization
    void Start ()
    {
        StartCoroutine(saveToFile());

    }


    void getGameData()
    {
       string data =  FileSystem.ReadFile(saveDataFileName);

        Debug.Log(saveDataFileName +" : "+ data);
        // A file holding the literal text null, or nothing at all, counts as no save; either
        // fallback result is written straight back to the file.
        if (data == "null" || string.IsNullOrEmpty(data))
        {
            data = FileSystem.GetPlayerPrefsData();

            if (string.IsNullOrEmpty(data) )
            {

                gameData = new JSONClass();

				FileSystem.WriteFile (saveDataFileName, gameData.ToString());
            }

           

           else
            {
                gameData = JSON.Parse(data);


				FileSystem.WriteFile (saveDataFileName, gameData.ToString());
            }

           
          
        }
        else
        {
            gameData = JSON.Parse(data);
        }


    }


    public  static void  save(){

    }

	IEnumerator saveToFile()
	{

		while(true)
		{
			yield return new WaitForSeconds(5f);

			SaveActucal();


		}



	}

    public static void SaveActucal()
    {

		string saveValue = data.ToString ();

        FileSystem.WriteFile(saveDataFileName, saveValue);

        FileSystem.SavePlayerPrefs(saveValue);
    }


    /// <summary>
    /// Unity calls this both when pausing and when resuming, and pauseStatus is not checked, so
    /// both cases write.
    /// </summary>
    void OnApplicationPause(bool pauseStatus){

        Debug.Log("pause save" );
        SaveActucal();
        PlayerPrefs.Save();
    }

    void OnApplicationQuit(){

        Debug.Log("quit save");
        SaveActucal();
        PlayerPrefs.Save();
    }


}
