using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The race panel: its Slider shows how far along the course the player is.
/// </summary>
public class PanelGame : MonoBehaviour
{
    public Slider progress;

    public void addProgress(float value)
    {
        progress.value += value;
    }
}
