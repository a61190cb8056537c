using UnityEngine;

/// <summary>
/// Marks ground, walls and platforms, so the shots and bullets that touch them are removed.
/// </summary>
public class Ground : MonoBehaviour
{
}
