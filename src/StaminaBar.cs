using UnityEngine;

/// <summary>
/// Holds the hero's stamina, refills it over time and shows it as this object's x scale, like the
/// health bar.
/// </summary>
public class StaminaBar : MonoBehaviour
{
    void Start()
    {
        currentStamina = maxStamina;
    }

    void Update()
    {
        currentStamina = Mathf.Min(currentStamina + refillSpeed * Time.deltaTime, maxStamina);
        transform.localScale = new Vector3(currentStamina / maxStamina, transform.localScale.y, transform.localScale.z);
    }

    public static float currentStamina;
    [Tooltip("The most stamina the player can have")]
    public float maxStamina = 100f;
    [Tooltip("Stamina regained each second")]
    public float refillSpeed = 10f;
}
