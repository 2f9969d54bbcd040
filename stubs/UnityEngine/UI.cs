// Plain stand-in for the Unity engine's UI image (not the engine): it keeps its colour.
namespace UnityEngine.UI;

public class Image : Behaviour
{
    public Color color;
}
