/*
 * Holds one turn of a challenge match, with a parser that turns a semicolon-separated string into
 * a list of turns, four fields each.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class Turn
{
    public string playerID;
    public int score;
    public int turnNum;
    public int turnLevel;

    public Turn(string playerID, int score, int turnNum, int turnLevel)
    {
        this.playerID = playerID;
        this.score = score;
        this.turnNum = turnNum;
        this.turnLevel = turnLevel;
    }

    public static List<Turn> ParseToList(string input)
    {
        List<Turn> turnList = new List<Turn>();
        string[] data = input.Split(';');
        
        Debug.Log("Length: " + data.Length);
        // Fewer than four fields give an empty list. Groups are read four at a time; a short final
        // group throws IndexOutOfRangeException and ends the loop, so "a;5;1;2;" yields one turn.
        // A non-numeric field throws FormatException out of the method.
        if (data.Length < 4)
        {
            return turnList;
        }
        for (int i = 0; i < data.Length; i += 4)
        {
            try
            {
                turnList.Add(new Turn(data[i],int.Parse(data[i + 1]), int.Parse(data[i + 2]), int.Parse(data[i + 3])));
            }
            catch (IndexOutOfRangeException)
            {
                break;
            }
        }
        return turnList;
    }
}
