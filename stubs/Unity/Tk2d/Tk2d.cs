// Stand-in for 2D Toolkit (the Unity sprite asset): tk2dBaseSprite/tk2dSprite, tk2dCamera,
// tk2dSpriteAnimator and tk2dSpriteCollectionData, with the members the game's scripts call.
// Nothing is drawn; a sprite keeps its colour and current sprite name, so the Player's `screen`
// command can print it.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    /// <summary>The name last given to SetSprite ("" until then).</summary>
    public string spriteName { get; private set; } = "";

    public void SetSprite(string name) { spriteName = name ?? ""; }
    public void SetSprite(tk2dSpriteCollectionData collection, string name) { SetSprite(name); }
}

public class tk2dSprite : tk2dBaseSprite { }

/// <summary>The sprite atlas: art, nothing to hold.</summary>
public class tk2dSpriteCollectionData : MonoBehaviour { }

public class tk2dCamera : MonoBehaviour
{
    /// <summary>The Unity camera on the same object (added when absent).</summary>
    public Camera ScreenCamera
    {
        get { Camera c = GetComponent<Camera>(); return c != null ? c : gameObject.AddComponent<Camera>(); }
    }
}

/// <summary>Clips are art: none is ever playing.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public bool IsPlaying(string clipName) { return false; }
}
