using UnityEngine;

/// <summary>
/// Carries the bought attacks, coins, deaths and kills from scene to scene.
/// </summary>
public class StatManager : MonoBehaviour
{
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void AddMeleeCnt()
    {
        meleeCnt++;
    }

    public void AddArcherCnt()
    {
        archerCnt++;
    }

    [Tooltip("Second combo hit bought")]
    public bool atk1;
    [Tooltip("Jump attack bought")]
    public bool atk2;
    [Tooltip("Throw attack bought")]
    public bool atk3;
    public int score;
    public int TotalCoinsCollected;
    public int deathCnt;
    public int meleeCnt;
    public int archerCnt;
}
