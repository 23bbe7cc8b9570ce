using UnityEngine;
using UnityStandardAssets._2D;

/// <summary>
/// Finds the player ("Player_1/Character") for an enemy. While FlipTowardsPlayer is set, the
/// enemy's PlatformerCharacter2D (on this object or a parent) is turned to face the player.
/// </summary>
public class Enemy_FindPlayer : MonoBehaviour
{
    public bool FlipTowardsPlayer;
    private Transform player;
    private PlatformerCharacter2D playerCharacter;
    private PlatformerCharacter2D enemyCharacter;

    void Awake()
    {
        FindPlayer();
        enemyCharacter = GetComponentInParent<PlatformerCharacter2D>();
    }

    void Update()
    {
        if (FlipTowardsPlayer && enemyCharacter != null && FindPlayer())
        {
            // Turns only when the player stands on the other side than the enemy faces.
            float playerX = player.position.x;
            float enemyX = enemyCharacter.transform.position.x;
            bool facingRight = enemyCharacter.M_FacingRight();
            if ((playerX > enemyX && !facingRight) || (playerX < enemyX && facingRight))
            {
                enemyCharacter.Flip();
            }
        }
    }

    /// <summary>
    /// Looks the player up until it is found, so callers may ask before this object's Awake order
    /// would have found it.
    /// </summary>
    bool FindPlayer()
    {
        if (player == null)
        {
            GameObject playerObj = GameObject.Find("Player_1/Character");
            if (playerObj != null)
            {
                player = playerObj.transform;
                playerCharacter = playerObj.GetComponent<PlatformerCharacter2D>();
            }
        }
        return player != null;
    }

    /// <summary>
    /// Without a player in the scene this object's own position is returned.
    /// </summary>
    public Vector3 GetPlayerPos()
    {
        if (FindPlayer())
        {
            return player.position;
        }
        return transform.position;
    }

    public bool GetPlayerIsGrounded()
    {
        if (FindPlayer() && playerCharacter != null)
        {
            return playerCharacter.m_Grounded;
        }
        return false;
    }
}
