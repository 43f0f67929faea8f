using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static bool isPause = false;
    // The player's health: it starts full and the flame soldiers take it down.
    public static float MAX_HEALTH = 100;
}
