/*
 * Serializable record for one dialogue entry: speaker name, portrait, message with a TH variant,
 * three decision strings, and display flags.
 */
using UnityEngine;

[System.Serializable]
public class MessageSet {
    public string npcName;
    public Sprite bustShot;
    [Multiline]
    public string message;
    [Multiline]
    public string messageTH;
    public string decisionI;
    public string decisionII;
    public string decisionIII;    
    public bool enablePlayerCode;
    public string picCode;
    public bool enableSexCode;
    public bool richTextThai;
    public bool richTextEng;

}
