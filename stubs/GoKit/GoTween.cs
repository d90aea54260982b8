// Stand-in for GoKit's GoTween, GoTweenConfig, GoEaseType and the Transform *To extensions, for the
// .NET build: a tween moves its target's values from where they are when it starts to the config's
// end values over game time, eased, sets the end values exactly and then calls its complete handler.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum GoEaseType
{
	Linear,
	BackIn,
	BounceOut,
	Punch,
	ElasticPunch
}


public class GoTween : AbstractGoTween
{
	public object target;
	readonly GoTweenConfig config;
	bool started;

	public GoTween(object target, float duration, GoTweenConfig config, Action<AbstractGoTween> onComplete = null)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
		if (onComplete != null)
			setCompleteHandler(onComplete);
	}

	internal override bool step(float deltaTime)
	{
		// a tween whose target was destroyed is dropped without its handler
		var obj = target as UnityEngine.Object;
		if (target == null || (!ReferenceEquals(obj, null) && obj == null)) {
			dropped = true;
			return true;
		}
		if (!started) {
			started = true;
			foreach (var prop in config.properties)
				prop.init(target);
		}
		elapsed += deltaTime;
		// a little slack so that float sums of frame times end on the frame the length calls for
		bool done = elapsed >= duration - 0.0001f;
		float eased = GoEase.ease(config.easeType, done ? 1f : elapsed / duration);
		foreach (var prop in config.properties)
			prop.set(target, eased);
		return done;
	}

	internal override bool kill(object target)
	{
		return ReferenceEquals(this.target, target);
	}
}


public class GoTweenConfig
{
	internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	internal GoEaseType easeType = GoEaseType.Linear;

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
	{
		return add(GoTweenProperty.vector(t => ((Transform)t).position, (t, v) => ((Transform)t).position = v, endValue, isRelative));
	}

	public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
	{
		return add(GoTweenProperty.vector(t => ((Transform)t).localPosition, (t, v) => ((Transform)t).localPosition = v, endValue, isRelative));
	}

	public GoTweenConfig scale(Vector3 endValue, bool isRelative = false)
	{
		return add(GoTweenProperty.vector(t => ((Transform)t).localScale, (t, v) => ((Transform)t).localScale = v, endValue, isRelative));
	}

	public GoTweenConfig scale(float endValue, bool isRelative = false)
	{
		return scale(new Vector3(endValue, endValue, endValue), isRelative);
	}

	/// <summary>Tweens a float property or field of the target, found by name.</summary>
	public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative = false)
	{
		return add(new GoTweenProperty<float>(getter<float>(propertyName), setter<float>(propertyName),
			(a, b, e) => a + (b - a) * e, (a, b) => a + b, endValue, isRelative));
	}

	/// <summary>Tweens a Color property or field of the target, found by name.</summary>
	public GoTweenConfig colorProp(string propertyName, Color endValue, bool isRelative = false)
	{
		return add(new GoTweenProperty<Color>(getter<Color>(propertyName), setter<Color>(propertyName),
			(a, b, e) => new Color(a.r + (b.r - a.r) * e, a.g + (b.g - a.g) * e, a.b + (b.b - a.b) * e, a.a + (b.a - a.a) * e),
			(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a), endValue, isRelative));
	}

	GoTweenConfig add(GoTweenProperty property)
	{
		properties.Add(property);
		return this;
	}

	static Func<object, T> getter<T>(string name)
	{
		return t => {
			var m = member(t, name);
			return (T)(m is PropertyInfo p ? p.GetValue(t) : ((FieldInfo)m).GetValue(t));
		};
	}

	static Action<object, T> setter<T>(string name)
	{
		return (t, v) => {
			var m = member(t, name);
			if (m is PropertyInfo p)
				p.SetValue(t, v);
			else
				((FieldInfo)m).SetValue(t, v);
		};
	}

	// the most derived property, else field, of that name
	static MemberInfo member(object target, string name)
	{
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (var type = target.GetType(); type != null; type = type.BaseType) {
			MemberInfo m = type.GetProperty(name, flags);
			if (m != null || (m = type.GetField(name, flags)) != null)
				return m;
		}
		throw new MissingMemberException(target.GetType().Name, name);
	}
}


internal abstract class GoTweenProperty
{
	public abstract void init(object target);
	public abstract void set(object target, float eased);

	public static GoTweenProperty vector(Func<object, Vector3> get, Action<object, Vector3> put, Vector3 endValue, bool isRelative)
	{
		return new GoTweenProperty<Vector3>(get, put,
			(a, b, e) => a + (b - a) * e, (a, b) => a + b, endValue, isRelative);
	}
}


internal sealed class GoTweenProperty<T> : GoTweenProperty
{
	readonly Func<object, T> get;
	readonly Action<object, T> put;
	readonly Func<T, T, float, T> lerp;
	readonly Func<T, T, T> add;
	readonly T value;
	readonly bool isRelative;
	T start, end;

	public GoTweenProperty(Func<object, T> get, Action<object, T> put, Func<T, T, float, T> lerp, Func<T, T, T> add, T value, bool isRelative)
	{
		this.get = get; this.put = put; this.lerp = lerp; this.add = add; this.value = value; this.isRelative = isRelative;
	}

	public override void init(object target)
	{
		start = get(target);
		end = isRelative ? add(start, value) : value;
	}

	public override void set(object target, float eased)
	{
		// exact values at the ends (a punch ends back at its start)
		put(target, eased == 0f ? start : eased == 1f ? end : lerp(start, end, eased));
	}
}


internal static class GoEase
{
	/// <summary>Eased progress for t in 0..1; 1 at the end, except the punches, which return to 0.</summary>
	public static float ease(GoEaseType type, float t)
	{
		bool punch = type == GoEaseType.Punch || type == GoEaseType.ElasticPunch;
		if (t >= 1f)
			return punch ? 0f : 1f;
		if (t <= 0f)
			return 0f;
		switch (type) {
			case GoEaseType.BackIn:
				const float s = 1.70158f;
				return t * t * ((s + 1f) * t - s);
			case GoEaseType.BounceOut:
				if (t < 1f / 2.75f)
					return 7.5625f * t * t;
				if (t < 2f / 2.75f) {
					t -= 1.5f / 2.75f;
					return 7.5625f * t * t + 0.75f;
				}
				if (t < 2.5f / 2.75f) {
					t -= 2.25f / 2.75f;
					return 7.5625f * t * t + 0.9375f;
				}
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case GoEaseType.Punch:
				// out to the end value and back, swinging less each time
				return (float)(Math.Sin(t * Math.PI * 3) * (1 - t));
			case GoEaseType.ElasticPunch:
				return (float)(Math.Pow(2, -10 * t) * Math.Sin(t * 2 * Math.PI / 0.3));
			default:
				return t;
		}
	}
}


public static class GoKitTweenExtensions
{
	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		var tween = new GoTween(self, duration, new GoTweenConfig().localPosition(endValue, isRelative));
		Go.addTween(tween);
		return tween;
	}
}
