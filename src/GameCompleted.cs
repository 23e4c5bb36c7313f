using UnityEngine;

/// <summary>
/// Stage-completed screen.
/// </summary>
public class GameCompleted : MonoBehaviour {
}
