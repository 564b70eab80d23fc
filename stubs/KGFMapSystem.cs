// Stand-in for KGFMapSystem, the minimap: a plain component; the HUD only shows or hides its object.
using UnityEngine;

public class KGFMapSystem : MonoBehaviour
{
}
