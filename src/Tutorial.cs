using UnityEngine;

/// <summary>
/// The tutorial's switch that holds the level's countdown while it is true.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public static bool timersBool;
}
