/*
 * Holds the counters for one game's result through plain get/set properties with no validation.
 */
using UnityEngine;

public class Score 
{
	int mPoints = 0;
	int mKills = 0;
	int mHighestCombo = 0;
    /// <summary>
    /// Kept separate from mHighestCombo; nothing in this class links the two.
    /// </summary>
    int mCombos = 0;
    int mHighestChain = 0;
    int mEncounteredSpawners = 0;
    int mNumDays = 0;
    /// <summary>
    /// Difficulty starts at 1; every other counter starts at 0.
    /// </summary>
    int mDifficulty = 1;

    public int points
    {
        get
        {
            return mPoints;
        }

        set
        {
            mPoints = value;
        }
    }

    public int kills
    {
        get
        {
            return mKills;
        }
        set
        {
            mKills = value;
        }
    }

    public int highestCombo
    {
        get
        {
            return mHighestCombo;
        }

        set
        {
            mHighestCombo = value;
        }
    }

    public int combos
    {
        get
        {
            return mCombos;
        }

        set
        {
            mCombos = value;
        }
    }

    public int highestChain
    {
        get
        {
            return mHighestChain;
        }

        set
        {
            mHighestChain = value;
        }
    }

    public int encounteredSpawners
    {
        get
        {
            return mEncounteredSpawners;
        }
        set
        {
            mEncounteredSpawners = value;
        }
    }

    public int difficulty
    {
        get
        {
            return mDifficulty;
        }
        set
        {
            mDifficulty = value;
        }
    }

    public int numDays
    {
        get
        {
            return mNumDays;
        }

        set
        {
            mNumDays = value;
        }
    }
}
