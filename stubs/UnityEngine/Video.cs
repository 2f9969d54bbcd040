// Plain stand-in for the Unity engine's video player (not the engine): it keeps its clip, a name and a length.
namespace UnityEngine.Video;

public class VideoClip : Object
{
    public double length;
}

public class VideoPlayer : Behaviour
{
    public VideoClip clip;
}
