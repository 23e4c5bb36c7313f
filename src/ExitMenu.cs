using UnityEngine;

/// <summary>
/// Exit dialog.
/// </summary>
public class ExitMenu : MonoBehaviour {
}
