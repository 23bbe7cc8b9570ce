using UnityEngine;

/// <summary>
/// A body that can be burst. The first kill of this body gives ScoreValue and a combo step to the
/// level's GameProgress.
/// </summary>
public class Flesh : MonoBehaviour
{
    public int ScoreValue;
    private bool firstKillDone;

    /// <summary>
    /// Sent by Bullet when it hits a "Flesh"-tagged body.
    /// </summary>
    public void DestroyBody()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Counts only once per body, so a revived body killed again gives nothing. Without a
    /// GameProgress in the scene nothing is given.
    /// </summary>
    public void SetFirstKill()
    {
        if (firstKillDone)
        {
            return;
        }
        firstKillDone = true;

        GameProgress gameProgress = FindObjectOfType<GameProgress>();
        if (gameProgress != null)
        {
            gameProgress.ApplyScore(ScoreValue);
            gameProgress.ApplyCombo();
        }
    }
}
