// Plain stand-in for the Unity engine's sound, animation and rendering components (not the
// engine): each keeps the state that the scripts set and read; sounds and animations are logged.
namespace UnityEngine;

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public bool loop;
    public bool isPlaying { get; private set; }

    public void Play()
    {
        isPlaying = true;
        Host.Print($"{name} plays {clip.name}");
    }

    public void Stop()
    {
        if (isPlaying)
            Host.Print($"{name} stops {clip.name}");
        isPlaying = false;
    }

    public void PlayOneShot(AudioClip clip) => Host.Print($"{name} plays {clip.name} once");
}

public class ParticleSystem : Component
{
    public bool isPlaying { get; private set; }

    public void Play() => isPlaying = true;
    public void Stop() => isPlaying = false;
}

public class Animator : Behaviour
{
    public string state { get; private set; }

    public void Play(string stateName)
    {
        if (stateName != state)
            Host.Print($"{name} animates {stateName}");
        state = stateName;
    }
}

public class Renderer : Behaviour { }

public class SpriteRenderer : Renderer
{
    public Color color;
}

public class Camera : Behaviour { }
