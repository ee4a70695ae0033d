/*
 * Component that holds an integer depth for its object, zero by default.
 */
using UnityEngine;

public class PopupDepth : MonoBehaviour
{
    public int depth = 0;
}
