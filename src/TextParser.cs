/*
 * Reads localized text out of comma-separated resource files, one file per topic. Each public
 * getter loads the whole file through getCSVData and scans it row by row on every call, with no
 * caching. The language column is picked from LocalizedString.currentLanguage at lookup time.
 * GetStr serves single-string files: row 0 is a header, column 0 is the key, and one column per
 * language follows. GetTalkItem serves dialogue files with extra talker, side and emotion columns.
 * Rows are split on plain commas and newlines, so text encodes a comma as "<.>" and a line break
 * as "</>", and quotes are stripped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;

using System;
using System.Text;


public class TextParser : MonoBehaviour {
    public static readonly string NomalTalkFile = "Talk - nomal";
    public static readonly string EquipTalkFile = "Talk - equip";
    public static readonly string tutorialTalkFile = "Talk - tutorial";
    public static readonly string TextFile = "Talk - text";
    public static readonly string NewsFile = "Talk - news";
    public static readonly string StoryFile = "Talk - story";
    public static readonly string PetFile = "Talk - pet";
    public static readonly string ItemFile = "Talk - items";
    public static readonly string UpgradeFile = "Talk - upgradeText";
    public static readonly string FairyFile = "Talk - fairyText";
    public static readonly string TimestoneFile = "Talk - timestoneText";
    public static readonly string AccessoryFile = "Talk - accessory";
    public static readonly string EquipTextFile = "Talk - equipText";
    public static readonly string TournamentTextFile = "Talk - tournamentText";
    public static readonly string ManagerCostumeTextFile = "Talk - managerCostume";

    public static readonly string ManagerCostumeChatFile = "Talk - managerTalk";

    public static readonly string key = "key";
	public static readonly string order = "order";
    public static readonly string talker = "talker";
    public static readonly string side = "side";
    public static readonly string emotion = "emotion";
    public static readonly string kor = "kor";
    public static readonly string eng = "eng";
    public static readonly string jpn = "jpn";
    public static readonly string chi = "chi";

    public JSONNode converstaionData;

    private static string getCSVData(string fileName)
    {
        return FileSystem.ReadResourceOriginalFile(fileName);
    }

    /// <summary>
    /// Collects every row whose key matches, in file order, so one key can hold a multi-line
    /// conversation. An unknown key gives an empty queue.
    /// </summary>
    public static Queue<TalkItem> GetTalkItem(string fileName,string keyStr)
    {

        string response = getCSVData(fileName);
        string[] csvLines = response.Split('\n');
        Queue<TalkItem> queue = new Queue<TalkItem>();
        
        //0번째줄이 필드
        for (int i = 1; i < csvLines.Length; i++)
        {
            string csvLine = csvLines[i];
            
            // Columns here are key, talker, side and emotion, then kor, eng, jpn and chi text at 4
            // to 7. A matching row with fewer columns throws IndexOutOfRangeException.
            string[] rowDatas = csvLine.Split(',');
            
            string key = rowDatas[0];
            
            if (keyStr == key)
            {
                //데이터 파싱해서 넣기
                TalkItem talk = new TalkItem();
                talk.talker = Conversation.ParseEnum<Conversation.Talker>(rowDatas[1]);
                bool left = false;
                // Only the exact string "1" marks the left side; any other value means right.
                if (rowDatas[2] == "1")
                    left = true;
                talk.left = left;
                talk.emotion = Conversation.ParseEnum<Conversation.Emotion>(rowDatas[3]);
                string str = string.Empty;

                // Unlike GetStr, the column is chosen per language by name here, because the text
                // starts at column 4 rather than 1.
                switch(LocalizedString.currentLanguage)
                {
                    case LocalizedString.Language.English:
                        str = rowDatas[5];
                        break;
                    case LocalizedString.Language.Korean:
                        str = rowDatas[4];
                        break;
                    case LocalizedString.Language.Japaness:
                        str = rowDatas[6];
                        break;
                    case LocalizedString.Language.Chiness:
                        str = rowDatas[7];
                        break;

                    
                }
                str = str.Replace("</>","\n");
                str = str.Replace("<.>",",");
                str = str.Replace("\"",string.Empty);
                talk.talk = str;
                queue.Enqueue(talk);
            }
        }
  
        return queue;
    }

    public static string GetText(string key)
	{
		string response = getCSVData(TextFile);

        return GetStr(response, key);

	}

    public static string GetPetText(string key)
    {
        string response = getCSVData(PetFile);

        return GetStr(response, key);
    }

    public static string GetFairyText(string key)
    {
        string response = getCSVData(FairyFile);
        return GetStr(response,key);
    }

    public static string GetTimestoneText(string key)
    {
        string response = getCSVData(TimestoneFile);
        return GetStr(response, key);
    }

    public static string GetUpgradeText(string key)
    {
        string response = getCSVData(UpgradeFile);

        return GetStr(response, key);
    }

    public static string GetItemName(string key)
    {
        string response = getCSVData(ItemFile);

        return GetStr(response, key);
    }

    public static string GetNews(string key)
    {
        string response = getCSVData(NewsFile);
        return GetStr(response, key);
    }

    public static string GetAccessoryText(string key)
    {
        string response = getCSVData(AccessoryFile);
        return GetStr(response, key);
    }

    public static string GetEquipText(string key)
    {
        string response = getCSVData(EquipTextFile);
        return GetStr(response,key);
    }

    public static string GetTournamentText(string key)
    {
        string response = getCSVData(TournamentTextFile);
        return GetStr(response,key);
    }

    private static string GetStr(string data,string key)
    {
        string[] csvLines = data.Split('\n');
        string str = null;

        //0번째줄이 필드
        for (int i = 1; i < csvLines.Length; i++)
        {
            string csvLine = csvLines[i];

            string[] rowDatas = csvLine.Split(',');

            string k = rowDatas[0];

            if (k == key)
            {
                // Korean (0) reads column 1, English column 2 and Japaness column 3. Because
                // currentLanguage never returns Chiness, column 4 is not read.
                int index = (int)LocalizedString.currentLanguage + 1;
                str = rowDatas[index];
                str = str.Replace("</>", "\n");
                str = str.Replace("\"", string.Empty);
                str = str.Replace("<.>",",");
                // The first matching row wins, and later rows with the same key are ignored.
                return str;
            }
        }

        // Reaching here means no row matched, so the result is null.
        return str;
    }
    //문자열 연결
    public static string AppendString(params string[] strs)
    {
        // Joins the strings in order with one StringBuilder. No arguments give an empty string,
        // and null entries add nothing.
        StringBuilder temp = new StringBuilder();

        for(int i =0; i<strs.Length; i++)
        {
            temp.Append(strs[i]);
        }

        return temp.ToString();
    }

    public static string GetMangerCostumeText(string key)
    {
        string response = getCSVData(ManagerCostumeTextFile);

        return GetStr(response, key);
    }
}
