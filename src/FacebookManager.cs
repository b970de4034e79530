using UnityEngine;

/// <summary>
/// Session service component for the social network's SDK; the game calls nothing on it.
/// </summary>
public class FacebookManager : MonoBehaviour
{
}
