using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // Matched by object name rather than tag, so renaming the player stops checkpoints
        // registering.
        if (other.name == "Sam")
        {
            levelManager.currentCheckpoint = this.gameObject;
        }
    }

    public LevelManager levelManager;
}
