// Stand-in for the NGUI library: UISpriteAnimation, which flips a sprite through the frames of its
// atlas. There are no atlases here, so it has no frames to show; it keeps whether it is playing.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	bool mActive = true;

	/// <summary>True while enabled and started (NGUI's looping animations never stop by themselves).</summary>
	public bool isPlaying { get { return enabled && mActive; } }

	/// <summary>Starts (or resumes) the animation; as in NGUI it does not touch enabled.</summary>
	public void Play() { mActive = true; }
}
