using UnityEngine;

/// <summary>
/// The main menu's sound switches, read by the levels: audiowala keeps all audio paused and musicWala
/// pauses the level music.
/// </summary>
public class MainMenu : MonoBehaviour
{
    public static bool audiowala, musicWala;
}
