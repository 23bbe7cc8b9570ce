using UnityEngine;

/// <summary>
/// Values carried from scene to scene, loaded from Resources/ScriptableObjects/TemporaryData.
/// </summary>
public class TemporaryData : ScriptableObject
{
    /// <summary>
    /// 0 left, 1 right, 2 extra, as LevelEnter.EnterLevel reads it.
    /// </summary>
    public int EntryPoint;
    /// <summary>
    /// Lives.
    /// </summary>
    public int Leben;
    public int Bullets;
    public int Health;
    public int Score;
}
