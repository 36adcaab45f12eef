// Replacement for the EZ GUI asset: EZAnimation and the two kinds the game uses, AnimateScale (a
// GameObject's local scale) and FadeSprite (a control's colour). An animation waits its delay, then
// moves its target from the start value to the end value over its duration, eased by its
// interpolator, in real time (menus animate while the game is paused), and ends on the end value.
// A hidden EZAnimator on the target's GameObject runs its animations each frame.
using System.Collections.Generic;
using UnityEngine;

public abstract class EZAnimation
{
	// To: from the current value to the given one. By: from the current value by the given amount.
	public enum ANIM_MODE { To, By }

	// Linear, then In, Out, InOut, OutIn of seven curves; the game picks one by its number.
	public enum EASING_TYPE
	{
		Linear,
		QuadraticIn, QuadraticOut, QuadraticInOut, QuadraticOutIn,
		CubicIn, CubicOut, CubicInOut, CubicOutIn,
		QuarticIn, QuarticOut, QuarticInOut, QuarticOutIn,
		QuinticIn, QuinticOut, QuinticInOut, QuinticOutIn,
		SinusoidalIn, SinusoidalOut, SinusoidalInOut, SinusoidalOutIn,
		ExponentialIn, ExponentialOut, ExponentialInOut, ExponentialOutIn,
		CircularIn, CircularOut, CircularInOut, CircularOutIn
	}

	// Maps the elapsed part of the duration (0..1) to the part of the way done.
	public delegate float Interpolator(float t);
	public delegate void CompletionDelegate(EZAnimation anim);

	protected ANIM_MODE mode;
	Interpolator interpolator;
	float duration, delay, elapsed;
	CompletionDelegate startDelegate, finishedDelegate;
	bool started, running = true;

	protected EZAnimation(GameObject target, ANIM_MODE mode, Interpolator interpolator, float duration, float delay, CompletionDelegate startDelegate, CompletionDelegate finishedDelegate)
	{
		this.mode = mode;
		this.interpolator = interpolator;
		this.duration = duration;
		this.delay = delay;
		this.startDelegate = startDelegate;
		this.finishedDelegate = finishedDelegate;
		EZAnimator driver = target.GetComponent<EZAnimator>();
		if (driver == null) driver = target.AddComponent<EZAnimator>();
		driver.animations.Add(this);
	}

	protected abstract void Begin();
	protected abstract void Apply(float f);

	public void Stop()
	{
		running = false;
	}

	// Advances the animation; false once it has ended or was stopped.
	internal bool Step(float dt)
	{
		if (!running) return false;
		elapsed += dt;
		if (elapsed < delay) return true;
		if (!started)
		{
			started = true;
			Begin();
			if (startDelegate != null) startDelegate(this);
		}
		float f = duration > 0f ? Mathf.Clamp01((elapsed - delay) / duration) : 1f;
		Apply(f < 1f ? interpolator(f) : 1f);
		if (f < 1f) return true;
		running = false;
		if (finishedDelegate != null) finishedDelegate(this);
		return false;
	}

	public static float elasticOut(float t)
	{
		if (t <= 0f || t >= 1f) return Mathf.Clamp01(t);
		return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * 2f * Mathf.PI / 0.3f) + 1f;
	}

	public static Interpolator GetInterpolator(EASING_TYPE type)
	{
		int n = (int)type - 1;
		if (n < 0 || n >= 28) return t => t;
		Interpolator easeIn = EaseIn(n / 4);
		switch (n % 4)
		{
			case 0: return easeIn;
			case 1: return t => 1f - easeIn(1f - t);
			case 2: return t => t < 0.5f ? easeIn(t * 2f) / 2f : 1f - easeIn(2f - t * 2f) / 2f;
			default: return t => t < 0.5f ? (1f - easeIn(1f - t * 2f)) / 2f : 0.5f + easeIn(t * 2f - 1f) / 2f;
		}
	}

	static Interpolator EaseIn(int curve)
	{
		switch (curve)
		{
			case 4: return t => 1f - Mathf.Cos(t * Mathf.PI / 2f);
			case 5: return t => t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case 6: return t => 1f - Mathf.Sqrt(1f - t * t);
			default: return t => Mathf.Pow(t, curve + 2);
		}
	}
}

public class AnimateScale : EZAnimation
{
	Transform target;
	Vector3 start, end, dest;

	AnimateScale(GameObject go, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay)
		: base(go, mode, interp, duration, delay, null, null)
	{
		target = go.transform;
		this.dest = dest;
	}

	public static AnimateScale Do(GameObject go, ANIM_MODE mode, Vector3 dest, Interpolator interp, float duration, float delay)
	{
		return new AnimateScale(go, mode, dest, interp, duration, delay);
	}

	protected override void Begin()
	{
		start = target.localScale;
		end = mode == ANIM_MODE.To ? dest : start + dest;
	}

	protected override void Apply(float f)
	{
		target.localScale = start + (end - start) * f;
	}
}

public class FadeSprite : EZAnimation
{
	AutoSpriteControlBase sprite;
	Color start, end;

	FadeSprite(AutoSpriteControlBase sprite, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float duration, float delay, CompletionDelegate startDelegate, CompletionDelegate finishedDelegate)
		: base(sprite.gameObject, mode, interp, duration, delay, startDelegate, finishedDelegate)
	{
		this.sprite = sprite;
		start = begin;
		end = mode == ANIM_MODE.To ? dest : begin + dest;
	}

	public static FadeSprite Do(AutoSpriteControlBase sprite, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float duration, float delay, CompletionDelegate startDelegate, CompletionDelegate finishedDelegate)
	{
		return new FadeSprite(sprite, mode, begin, dest, interp, duration, delay, startDelegate, finishedDelegate);
	}

	protected override void Begin()
	{
		sprite.SetColor(start);
	}

	protected override void Apply(float f)
	{
		sprite.SetColor(start + (end - start) * f);
	}
}

class EZAnimator : MonoBehaviour
{
	internal List<EZAnimation> animations = new List<EZAnimation>();

	void Update()
	{
		foreach (EZAnimation anim in animations.ToArray())
			if (!anim.Step(Time.unscaledDeltaTime)) animations.Remove(anim);
	}
}
