// Stand-in for the AllocMem memory/FPS overlay: keeps the switches the game sets and draws nothing.
using UnityEngine;

public class AllocMem : MonoBehaviour
{
    public bool show;
    public bool showFPS;
    public bool showBattery;
    public bool showResolution;
    public bool showInEditor;
}
