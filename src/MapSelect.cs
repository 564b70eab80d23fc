using UnityEngine;

/// <summary>
/// The map selection's component, which UIMapSelect holds and nothing calls.
/// </summary>
public class MapSelect : MonoBehaviour
{
}
