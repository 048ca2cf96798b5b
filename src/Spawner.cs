/*
 * Counts down a start delay, then emits monsters one at a time through
 * InGameController.SpawnEnemy, spaced by monsterSpawnDelayBetweenSpawns. Update returns false
 * after the last spawn.
 */
using UnityEngine;

public class Spawner 
{
    float mCurrentStartDelayWait = 0.0f;
    
    float mMonsterSpawnDelayBetweenSpawns = 0.0f;
    /// <summary>
    /// This starts at 0, so the first monster appears on the first Update after the start delay
    /// runs out.
    /// </summary>
    float mCurrentSpawnDelayWait = 0.0f;

    string mMonsterID = string.Empty;
    int mNumMonstersToSpawn = 1;

    float mSpeed = 1.0f;

    Vector3 mStartingPosition = new Vector3(0.0f, 0.0f, 0.0f);

    public string monsterID
    {
        get
        {
            return mMonsterID;
        }

        set
        {
            mMonsterID = value;
        }
    }

    public int numMonstersToSpawn
    {
        get
        {
            return mNumMonstersToSpawn;
        }

        set
        {
            mNumMonstersToSpawn = value;
        }
    }

    public float currentStartDelayWait
    {
        get
        {
            return mCurrentStartDelayWait;
        }

        set
        {
            mCurrentStartDelayWait = value;
        }
    }

    public float monsterSpawnDelayBetweenSpawns
    {
        get
        {
            return mMonsterSpawnDelayBetweenSpawns;
        }

        set
        {
            mMonsterSpawnDelayBetweenSpawns = value;
        }
    }

    public float speed
    {
        get
        {
            return mSpeed;
        }

        set
        {
            mSpeed = value;
        }
    }

    public Vector3 startingPosition
    {
        get
        {
            return mStartingPosition;
        }

        set
        {
            mStartingPosition = value;
        }
    }

    /// <summary>
    /// Example: three monsters with a 0.5-second gap spawn when the start delay ends, then 0.5 and
    /// 1.0 seconds later, and the third spawn returns false. A count of 0 or less still spawns one
    /// monster before returning false, since the decrement happens before the spawn.
    /// </summary>
    public bool Update(float inDeltaTime)
    {
        // The start delay keeps decreasing below zero, which is harmless because only its sign is
        // checked.
        mCurrentStartDelayWait -= inDeltaTime;

        if (mCurrentStartDelayWait <= 0.0f)
        {
            mCurrentSpawnDelayWait -= inDeltaTime;
            if (mCurrentSpawnDelayWait <= 0.0f)
            {
                mNumMonstersToSpawn--;

                InGameController.GetInstance().SpawnEnemy(this);

                if (mNumMonstersToSpawn <= 0)
                {   
                    return false;
                }
                else
                {
                    mCurrentSpawnDelayWait = mMonsterSpawnDelayBetweenSpawns;
                }
            }
            
        }

        return true;
    }
}
