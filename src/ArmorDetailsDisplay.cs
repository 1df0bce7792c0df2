/*
 * Marker component with no members; ArmoringDisplay holds one in a static field.
 */
using UnityEngine;

public class ArmorDetailsDisplay : MonoBehaviour
{
}
