/*
 * Holds the player's saved settings, tutorial flag and scores, and converts them to and from a
 * SimpleJSON object. ToJsonClass writes seven fields, and ToThis reads the same seven keys back.
 * achievementData is not part of either conversion. Loading also copies the best score into
 * ResultViewController.
 */
using SimpleJSON;
using System.Collections.Generic;
using UnityEngine;

public class UserData : IData
{
    public string countryCode = "";
    public string countryState = "";
    public bool isEnableMusic = true;
    public bool isEnableSound = true;
    public bool isTutorialDone = false;
    public int bestScore = 0;
    /// <summary>
    /// Starts at -1 and is saved and loaded like the other fields.
    /// </summary>
    public int indexNotEnough = -1;
    public Dictionary<RProject.LevelCup, int> achievementData;

    /// <summary>
    /// Key names here must match the ones ToThis reads, or a saved value won't be restored.
    /// </summary>
    public JSONClass ToJsonClass()
    {
        JSONClass cls = new JSONClass();
        cls["countryCode"] = countryCode;
        cls["countryState"] = countryState;
        cls["isEnableMusic"].AsBool = isEnableMusic;
        cls["isEnableSound"].AsBool = isEnableSound;
        cls["isTutorialDone"].AsBool = isTutorialDone;
        cls["bestScore"].AsInt = bestScore;
        cls["indexNotEnough"].AsInt = indexNotEnough;
        return cls;
    }

    public void ToThis(JSONNode userNode)
    {
        // Logs the whole incoming node before any field is read.
        Debug.Log("userNode " + userNode.ToString());
        countryCode = userNode["countryCode"];
        countryState = userNode["countryState"];
        isEnableMusic = userNode["isEnableMusic"].AsBool;
        isEnableSound =  userNode["isEnableSound"].AsBool;
        isTutorialDone = userNode["isTutorialDone"].AsBool;
        bestScore = userNode["bestScore"].AsInt;
        // Loading also records the stored best score as the result screen's earlier best, so it
        // can be compared with a new score later.
        ResultViewController.bestScoreOld = bestScore;
        indexNotEnough = userNode["indexNotEnough"].AsInt;
    }
}
