using UnityEngine;

/// <summary>
/// Marks the player's aim point; enemies find it and aim their bullets at it.
/// </summary>
public class PlayerTarget : MonoBehaviour
{
}
