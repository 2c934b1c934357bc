using UnityEngine;

/// <summary>
/// The game's sound clips, which Msound plays by index.
/// </summary>
public class GameSoundManager : MonoBehaviour
{
    public AudioClip[] clips;
}
