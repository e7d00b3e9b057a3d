/*
 * Makes random 12-character strings from digits and lowercase letters. It also looks up per-type
 * entries kept under a SecureKey node in SaveData, keyed by the DataType member name.
 */
using UnityEngine;
using SimpleJSON;
using System;
using System.Text;

public class SecureKey : MonoBehaviour {
    const string _chars = "0123456789abcdefghijklmnopqrstuvwxyz";
    public enum DataType{
        stage = 0,
        attack,
        hp,
        fairystone,
        timestone,
        gold,
        added_fairy_count,
        fairylv,
    }

    static readonly string Securekey_name = "SecureKey";


    public static string RandomString() {
        int length = 12;

        var count = _chars.Length;

        var charsArray = _chars.ToCharArray();
        var CharacterBuilder = new StringBuilder();
        for (var i = 0; i < length; ++i) {
            // Range with int bounds leaves out the upper bound, so indices run from 0 to 35 across
            // the 36 characters.
            var nextCharacter = charsArray[UnityEngine.Random.Range(0, count)];
            CharacterBuilder.Append(nextCharacter);
        }

        return CharacterBuilder.ToString();
    }

    public static bool checkKey(DataType type) {
        var _key = string.Empty;
        if (SaveData.data[Securekey_name][type.ToString()] != null) {
            _key = SaveData.data[Securekey_name][type.ToString()].Value;
        }

        return false;
    }

    public static void setKey(DataType type) {
    }
}
