using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Save
{
    public bool seenNotification;
    public bool seenTrophy1;
    public bool seenTrophy2;
    public bool seenTrophy3;
    public int levelMax;                                        // Highest level unlocked.
    public List<int> highScoreAmount = new List<int>();         // High score for each level.
    public List<int> noOfStars = new List<int>();               // Stars earned for each level.
}
