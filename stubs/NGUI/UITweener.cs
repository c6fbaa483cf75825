// Stand-in for the NGUI library: UITweener, the base of the tweens. A tween moves a factor from 0
// to 1 (forward) or 1 to 0 (reverse) over `duration` seconds of game time, one step each frame, and
// applies the value for that factor. Once: at the end it applies the final value, disables itself
// and runs onFinished. Loop and PingPong never finish.
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong,
	}

	public Style style = Style.Once;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	// Run-time state, not serialized (a copy starts again at the beginning, going forward).
	float mFactor = 0f;
	bool mForward = true;

	/// <summary>Where the tween is, 0 = from, 1 = to.</summary>
	public float tweenFactor { get { return mFactor; } }

	void Update()
	{
		// Tiny slack so that, e.g., 50 steps of 0.02 s end a 1 s tween despite float rounding.
		const float slack = 1e-4f;
		float step = duration > 0f ? Time.deltaTime / duration : 2f;
		mFactor += mForward ? step : -step;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= (float)Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)Math.Floor(mFactor));
				mForward = !mForward;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)Math.Floor(mFactor);
				mForward = !mForward;
			}
		}

		if (style == Style.Once && (mForward ? mFactor >= 1f - slack : mFactor <= slack))
		{
			mFactor = mForward ? 1f : 0f;
			Sample(mFactor, true);
			enabled = false;
			Finish();
		}
		else
		{
			Sample(mFactor, false);
		}
	}

	// As in NGUI: the callbacks run from the old list while onFinished is a fresh one, so a callback
	// can Set new ones; the old ones are then kept as well unless already there.
	void Finish()
	{
		if (onFinished == null) return;
		List<EventDelegate> done = onFinished;
		onFinished = new List<EventDelegate>();
		EventDelegate.Execute(done);
		for (int i = 0; i < done.Count; ++i)
		{
			if (done[i] != null) EventDelegate.Add(onFinished, done[i]);
		}
	}

	/// <summary>Applies the value for a factor.</summary>
	public void Sample(float factor, bool isFinished)
	{
		OnUpdate(Mathf.Clamp01(factor), isFinished);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>NGUI 3 marks this obsolete in favour of PlayForward().</summary>
	public void Play() { Play(true); }

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Sets the direction and enables the tween; it goes on from its current factor.</summary>
	public void Play(bool forward)
	{
		mForward = forward;
		enabled = true;
	}

	/// <summary>Back to the start of the current direction, with the start value applied.</summary>
	public void ResetToBeginning()
	{
		mFactor = mForward ? 0f : 1f;
		Sample(mFactor, false);
	}
}
