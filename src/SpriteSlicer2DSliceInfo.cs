using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds information about a slice of geometry after it has been sliced.
/// </summary>
public class SpriteSlicer2DSliceInfo
{
    /// <summary>
    /// The game object that has now been sliced.
    /// </summary>
    public GameObject SlicedObject
    {
        get;
        set;
    }


    /// <summary>
    /// The child objects created by the slicing.
    /// </summary>
    private List<GameObject> m_ChildObjects = new List<GameObject>();
    /// <summary>
    /// Starts as an empty list. The setter swaps the list itself, so anyone still holding the old
    /// list does not see the new one.
    /// </summary>
    public List<GameObject> ChildObjects
    {
        get
        {
            return m_ChildObjects;
        }
        set
        {
            m_ChildObjects = value;
        }
    }


    /// <summary>
    /// The position in *world space* where the slice entered the object.
    /// </summary>
    public Vector2 SliceEnterWorldPosition
    {
        get;
        set;
    }


    /// <summary>
    /// The position in *world space* where the slice exited the object.
    /// </summary>
    public Vector2 SliceExitWorldPosition
    {
        get;
        set;
    }
   
}
