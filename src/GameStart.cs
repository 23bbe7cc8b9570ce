/*
 * Watches the assigned Player_Movement and reloads the current scene one second after its Health
 * drops to zero or below.
 */
using UnityEngine;
using UnityStandardAssets._2D;



    public class GameStart : MonoBehaviour
    {
        public Player_Movement playerMovement;
        public Transform StartPosition;
        public Rigidbody2D Player;
        public Camera2DFollow Camera;
        bool playerSet;

        // Use this for initialization
        void Start() {
        }    

        void ReloadLevel()
        {
            // Reloads by the current scene's build index, which rebuilds every object in the
            // scene.
            Application.LoadLevel(Application.loadedLevel);
        }

        // Update is called once per frame
        void Update()
        {
            if (playerMovement.Health <= 0)
            {
                Invoke("ReloadLevel", 1f);
            }
        }
    }
