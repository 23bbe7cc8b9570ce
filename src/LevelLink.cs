using UnityEngine;

/// <summary>
/// Link from one level to the next: the scene to load and the entry point to arrive at.
/// </summary>
public class LevelLink : ScriptableObject
{
    /// <summary>
    /// In LevelEnter's order, so the cast to int gives 0 left, 1 right, 2 extra.
    /// </summary>
    public enum StageEnter
    {
        Left = 0,
        Right = 1,
        Extra = 2
    }

    public string NextLevelName;
    public StageEnter stageEnter;
}
