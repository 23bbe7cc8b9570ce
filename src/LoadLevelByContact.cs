using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLevelByContact : MonoBehaviour
{
    public string CollideWithTag;
    public string LevelName;
    public int EnterPos;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag(CollideWithTag))
        {
            // One second delay before loading; each entering collider schedules another load.
            Invoke("LoadLevel", 1.0f);
        }
    }
    void LoadLevel()
    {
        // The entry position passes to the next scene through the shared TemporaryData.
        Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData").EntryPoint = EnterPos;
        SceneManager.LoadScene(LevelName);
    }
}
