// Stand-in for NGUI 2.x's tweens (global namespace, and AnimationOrTween for the button-tween enums): UITweener with
// TweenColor, TweenScale and TweenTransform, UIButtonTween and TypewriterEffect. They run in the frame loop (Update) on
// real time by default, so they go on while Time.timeScale is 0.
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Trigger { OnClick, OnPress, OnPressTrue, OnPressFalse, OnActivate, OnActivateTrue, OnActivateFalse }
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
	public enum EnableCondition { DoNothing = 0, EnableThenPlay }
	public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }
}

/// <summary>Moves a factor from 0 to 1 (forward) or 1 to 0 (reverse) over duration seconds after delay and hands the
/// eased value to the subclass. A tween runs while enabled; a Once tween disables itself when it ends, then calls
/// onFinished and sends callWhenFinished to eventReceiver.</summary>
public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceIn, BounceOut }
	public enum Style { Once, Loop, PingPong }
	public delegate void OnFinished(UITweener tween);

	public Method method = Method.Linear;
	public Style style = Style.Once;
	public bool ignoreTimeScale = true;
	public float delay;
	public float duration = 1f;
	public int tweenGroup;
	public GameObject eventReceiver;
	public string callWhenFinished;
	/// <summary>Called each time a Once tween reaches its end.</summary>
	public OnFinished onFinished;

	float mFactor;
	float mDirection = 1f;
	bool mStarted;
	float mStartTime;
	int mPlays;
	internal System.Action<UITweener> ended;

	internal bool forward { get { return mDirection > 0f; } }

	float Now { get { return ignoreTimeScale ? Time.realtimeSinceStartup : Time.time; } }

	void Update()
	{
		float now = Now;
		if (!mStarted)
		{
			mStarted = true;
			mStartTime = now + delay;
		}
		if (now < mStartTime) return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		mFactor += (duration > 0f ? dt / duration : 1f) * mDirection;

		if (style == Style.Loop)
		{
			if (mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
			else if (mFactor < 0f) mFactor += Mathf.Ceil(-mFactor);
		}
		else if (style == Style.PingPong)
		{
			while (mFactor > 1f || mFactor < 0f)
			{
				mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
				mDirection = -mDirection;
			}
		}

		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);
			int plays = mPlays;
			if (onFinished != null) onFinished(this);
			if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
				eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
			if (ended != null) ended(this);
			// A callback that played the tween again keeps it running.
			if (plays == mPlays) enabled = false;
		}
		else Sample(mFactor, false);
	}

	/// <summary>Applies the eased value of a factor to what the tween drives.</summary>
	void Sample(float factor, bool isFinished)
	{
		float t = Mathf.Clamp01(factor);
		switch (method)
		{
			case Method.EaseIn: t = 1f - Mathf.Cos(t * Mathf.PI * 0.5f); break;
			case Method.EaseOut: t = Mathf.Sin(t * Mathf.PI * 0.5f); break;
			case Method.EaseInOut: t = 0.5f - 0.5f * Mathf.Cos(t * Mathf.PI); break;
			case Method.BounceIn: t = 1f - Bounce(1f - t); break;
			case Method.BounceOut: t = Bounce(t); break;
		}
		OnUpdate(t, isFinished);
	}

	/// <summary>Falls onto 1 and bounces three times, smaller each time.</summary>
	static float Bounce(float t)
	{
		const float k = 7.5625f;
		if (t < 1f / 2.75f) return k * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return k * t * t + 0.984375f;
	}

	/// <summary>Plays towards the end (forward) or back towards the start, from where the tween is now.</summary>
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mPlays++;
		enabled = true;
	}

	/// <summary>Plays the other way from the current direction.</summary>
	public void Toggle() { Play(mDirection < 0f); }

	/// <summary>Goes back to the start of the current direction (factor 0 forward, 1 reverse); the delay counts again.</summary>
	public void Reset()
	{
		mStarted = false;
		mFactor = mDirection < 0f ? 1f : 0f;
		Sample(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

/// <summary>Tweens the colour of the widget on its object (or of its renderer's material).</summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		Color c = Color.Lerp(from, to, factor);
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = c;
		else if (renderer != null && renderer.material != null) renderer.material.color = c;
	}
}

/// <summary>Tweens the local scale.</summary>
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = from + (to - from) * factor; }
}

/// <summary>Tweens position, rotation and scale from one transform's to another's; with no from it starts where
/// the object was when it first moved.</summary>
public class TweenTransform : UITweener
{
	public Transform from;
	public Transform to;

	bool mHaveStart;
	Vector3 mPos, mScale;
	Quaternion mRot;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (to == null) return;
		Transform t = transform;
		if (from == null && !mHaveStart)
		{
			mHaveStart = true;
			mPos = t.position; mRot = t.rotation; mScale = t.localScale;
		}
		Vector3 p = from != null ? from.position : mPos;
		Quaternion r = from != null ? from.rotation : mRot;
		Vector3 s = from != null ? from.localScale : mScale;
		t.position = p + (to.position - p) * factor;
		t.rotation = Quaternion.Slerp(r, to.rotation, factor);
		t.localScale = s + (to.localScale - s) * factor;
	}
}

/// <summary>Plays the tweens of a target (its own, or the whole hierarchy's with includeChildren) of one group when
/// its trigger happens on this object, or by Play. When every tween it started has ended it sends callWhenFinished
/// to eventReceiver and, as disableWhenFinished says for the direction the tween ended in, deactivates the target.</summary>
public class UIButtonTween : MonoBehaviour
{
	public GameObject tweenTarget;
	public int tweenGroup;
	public AnimationOrTween.Trigger trigger = AnimationOrTween.Trigger.OnClick;
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;
	public bool resetOnPlay;
	public AnimationOrTween.EnableCondition ifDisabledOnPlay = AnimationOrTween.EnableCondition.DoNothing;
	public AnimationOrTween.DisableCondition disableWhenFinished = AnimationOrTween.DisableCondition.DoNotDisable;
	public bool includeChildren;
	public GameObject eventReceiver;
	public string callWhenFinished;
	/// <summary>Called as each tween this button started ends.</summary>
	public UITweener.OnFinished onFinished;

	readonly List<UITweener> mPlaying = new List<UITweener>();
	bool mForward;

	void OnClick()
	{
		if (enabled && trigger == AnimationOrTween.Trigger.OnClick) Play(true);
	}

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (trigger == AnimationOrTween.Trigger.OnPress) Play(isPressed);
		else if (trigger == AnimationOrTween.Trigger.OnPressTrue && isPressed) Play(true);
		else if (trigger == AnimationOrTween.Trigger.OnPressFalse && !isPressed) Play(true);
	}

	void OnActivate(bool isActive)
	{
		if (!enabled) return;
		if (trigger == AnimationOrTween.Trigger.OnActivate) Play(isActive);
		else if (trigger == AnimationOrTween.Trigger.OnActivateTrue && isActive) Play(true);
		else if (trigger == AnimationOrTween.Trigger.OnActivateFalse && !isActive) Play(true);
	}

	/// <summary>Plays the target's tweens forward (or reverse, as playDirection says).</summary>
	public void Play(bool forward)
	{
		GameObject go = tweenTarget != null ? tweenTarget : gameObject;
		if (!NGUITools.GetActive(go))
		{
			if (ifDisabledOnPlay != AnimationOrTween.EnableCondition.EnableThenPlay) return;
			NGUITools.SetActive(go, true);
		}
		if (playDirection == AnimationOrTween.Direction.Reverse) forward = !forward;

		foreach (UITweener tw in mPlaying) tw.ended -= OnTweenEnded;
		mPlaying.Clear();
		UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>(true) : go.GetComponents<UITweener>();
		foreach (UITweener tw in tweens)
		{
			if (tw.tweenGroup != tweenGroup) continue;
			if (playDirection == AnimationOrTween.Direction.Toggle) tw.Toggle();
			else tw.Play(forward);
			if (resetOnPlay) tw.Reset();
			tw.ended += OnTweenEnded;
			mPlaying.Add(tw);
		}
		mForward = playDirection == AnimationOrTween.Direction.Toggle && mPlaying.Count > 0
			? mPlaying[0].forward : forward;
		if (mPlaying.Count == 0) Finish(go, null);
	}

	void OnTweenEnded(UITweener tw)
	{
		tw.ended -= OnTweenEnded;
		mPlaying.Remove(tw);
		if (onFinished != null) onFinished(tw);
		if (mPlaying.Count == 0) Finish(tweenTarget != null ? tweenTarget : gameObject, tw);
	}

	void Finish(GameObject go, UITweener last)
	{
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, last, SendMessageOptions.DontRequireReceiver);
		bool forward = last != null ? last.forward : mForward;
		if ((disableWhenFinished == AnimationOrTween.DisableCondition.DisableAfterForward && forward)
			|| (disableWhenFinished == AnimationOrTween.DisableCondition.DisableAfterReverse && !forward))
			NGUITools.SetActive(go, false);
	}
}

/// <summary>Types out the text of the label on its object, charsPerSecond letters a second (real time), then
/// removes itself.</summary>
public class TypewriterEffect : MonoBehaviour
{
	public int charsPerSecond = 40;

	UILabel mLabel;
	string mText;
	float mElapsed;

	void Update()
	{
		if (mLabel == null)
		{
			mLabel = GetComponent<UILabel>();
			if (mLabel == null) { Destroy(this); return; }
			mText = mLabel.text;
			mElapsed = 0f;
		}
		else mElapsed += Time.unscaledDeltaTime;
		int shown = Mathf.Min(mText.Length, 1 + Mathf.FloorToInt(mElapsed * Mathf.Max(1, charsPerSecond)));
		mLabel.text = mText.Substring(0, shown);
		if (shown >= mText.Length) Destroy(this);
	}
}
