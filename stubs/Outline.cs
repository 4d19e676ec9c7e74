// Stand-in for the Outline component of a Unity asset (not the asset): it keeps its colour and whether it is on, and draws nothing.
using UnityEngine;

public class Outline : MonoBehaviour
{
    public Color OutlineColor = Color.white;
}
