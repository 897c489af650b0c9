// Stand-in for the NGUI asset's UITweener: the timing, easing, play styles and finish callbacks shared by all tweens.
using UnityEngine;

/// <summary>
/// A tween moves its factor from 0 to 1 (or back) over <see cref="duration"/> seconds once
/// <see cref="delay"/> has passed, and hands the eased value to <see cref="OnUpdate"/>. An enabled
/// tween plays, so one added by AddComponent starts at once. With the Once style it disables
/// itself at either end, calls <see cref="onFinished"/> and sends <see cref="callWhenFinished"/>
/// (with the tween as argument) to <see cref="eventReceiver"/>.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }

	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	/// <summary>Applied after the easing method; the default is the straight line from (0,0) to (1,1).</summary>
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe[] { new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f) });
	public bool ignoreTimeScale = true;
	public float delay = 0f;
	public float duration = 1f;
	public bool steeperCurves = false;
	public int tweenGroup = 0;
	public GameObject eventReceiver;
	public string callWhenFinished;
	public OnFinished onFinished;

	bool mStarted;
	float mStartTime;
	float mFactor;
	int mDirection = 1;

	/// <summary>Where the tween is, from 0 (from) to 1 (to), before easing.</summary>
	public float factor { get { return mFactor; } }

	/// <summary>How much the factor changes per second, signed by the play direction.</summary>
	public float amountPerDelta { get { return (duration > 0f ? 1f / duration : 1000f) * mDirection; } }

	internal override void ResetClone()
	{
		base.ResetClone();
		// As in the engine, a copy gets its own curve, no delegate, and starts afresh.
		if (animationCurve != null) animationCurve = new AnimationCurve(animationCurve.keys);
		onFinished = null;
		mStarted = false;
		mFactor = 0f;
		mDirection = 1;
	}

	void Update()
	{
		float delta = ignoreTimeScale ? UnscaledDelta() : Time.deltaTime;
		float time = ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;

		if (!mStarted)
		{
			mStarted = true;
			mStartTime = time + delay;
		}
		if (time + delta * 0.5f < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (style == Style.Loop)
		{
			if (mFactor > 1f || mFactor < 0f) mFactor -= (float)System.Math.Floor(mFactor);
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - (float)System.Math.Floor(mFactor));
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= (float)System.Math.Floor(mFactor);
				mDirection = -mDirection;
			}
		}

		const float eps = 1e-4f;
		bool atEnd = duration <= 0f || (mDirection > 0 ? mFactor >= 1f - eps : mFactor <= eps);
		if (style == Style.Once && atEnd)
		{
			mFactor = mDirection > 0 ? 1f : 0f;
			Sample(mFactor, true);
			Finish();
		}
		else Sample(mFactor, false);
	}

	// Disabled first, so a callback that plays the tween again is not undone afterwards.
	void Finish()
	{
		enabled = false;
		if (onFinished != null) onFinished(this);
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
		{
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>Eases the factor with <see cref="method"/> and <see cref="animationCurve"/> and applies it.</summary>
	public void Sample(float factor, bool isFinished)
	{
		float val = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn:
				val = 1f - Mathf.Cos(val * Mathf.PI * 0.5f);
				if (steeperCurves) val = val * val;
				break;
			case Method.EaseOut:
				val = Mathf.Sin(val * Mathf.PI * 0.5f);
				if (steeperCurves) val = 1f - (1f - val) * (1f - val);
				break;
			case Method.EaseInOut:
				val = 0.5f - 0.5f * Mathf.Cos(val * Mathf.PI);
				if (steeperCurves) val = val < 0.5f ? 2f * val * val : 1f - 2f * (1f - val) * (1f - val);
				break;
			case Method.BounceIn:
				val = 1f - Bounce(1f - val);
				break;
			case Method.BounceOut:
				val = Bounce(val);
				break;
		}
		if (animationCurve != null && animationCurve.keys.Length > 0) val = animationCurve.Evaluate(val);
		OnUpdate(val, isFinished);
	}

	// A ball dropped from 1 that lands at 1 after three shrinking bounces.
	static float Bounce(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}

	/// <summary>Applies the eased value (0 = from, 1 = to) to the target.</summary>
	protected abstract void OnUpdate(float factor, bool isFinished);

	/// <summary>Plays toward to (forward) or back toward from, from where the tween now is.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1 : -1;
		enabled = true;
	}

	/// <summary>Goes back to the start of the current direction (with its delay) and applies it.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0 ? 1f : 0f;
		Sample(mFactor, false);
	}

	/// <summary>Reverses a tween that has moved, or plays one at the start forward.</summary>
	public void Toggle()
	{
		mDirection = mFactor > 0f ? -mDirection : 1;
		enabled = true;
	}

	// Time that passed this frame whatever Time.timeScale is.
	static int sFrame = -1;
	static float sLastReal;
	static float sDelta;

	static float UnscaledDelta()
	{
		if (Time.frameCount != sFrame)
		{
			float now = Time.realtimeSinceStartup;
			if (Time.frameCount == sFrame + 1 && now >= sLastReal) sDelta = now - sLastReal;
			else sDelta = Time.timeScale > 0f ? Time.deltaTime / Time.timeScale : 0f;
			sFrame = Time.frameCount;
			sLastReal = now;
		}
		return sDelta;
	}
}
