// Stand-in for GoKit's tween manager (Go, AbstractGoTween, GoTweenFlow), for the .NET build:
// a small working replacement driven by the engine stand-in's frames (Engine.Ticked, game time).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Go
{
	static readonly List<AbstractGoTween> tweens = new List<AbstractGoTween>();

	static Go()
	{
		Engine.Ticked += tick;
	}

	public static void addTween(AbstractGoTween tween)
	{
		if (!tweens.Contains(tween))
			tweens.Add(tween);
	}

	/// <summary>
	/// Stops every running tween on the target, and the target's tweens inside flows; no handler is called.
	/// </summary>
	public static void killAllTweensWithTarget(object target)
	{
		tweens.RemoveAll(t => t.kill(target));
	}

	static void tick(float deltaTime)
	{
		foreach (var tween in tweens.ToArray()) {
			if (!tweens.Contains(tween))
				continue;
			try {
				if (tween.step(deltaTime)) {
					tweens.Remove(tween);
					tween.finish();
				}
			}
			catch (Exception e) {
				// logged like a script's error; the tween is dropped and the others go on
				tweens.Remove(tween);
				Debug.LogException(e);
			}
		}
	}
}


public abstract class AbstractGoTween
{
	public float duration;
	/// <summary>Finished tweens are always removed; kept for the callers that set it.</summary>
	public bool autoRemoveOnComplete = true;
	protected float elapsed;
	protected bool dropped;
	Action<AbstractGoTween> onComplete;

	public AbstractGoTween setCompleteHandler(Action<AbstractGoTween> handler)
	{
		onComplete = handler;
		return this;
	}

	/// <summary>Advances by deltaTime; true once done (or dropped because its target is gone).</summary>
	internal abstract bool step(float deltaTime);

	/// <summary>True when the tween works on the target (and so is to be removed whole).</summary>
	internal abstract bool kill(object target);

	internal void finish()
	{
		if (!dropped && onComplete != null)
			onComplete(this);
	}
}


/// <summary>
/// Runs its inserted tweens, each from its start time; done when all of them are.
/// </summary>
public class GoTweenFlow : AbstractGoTween
{
	class Item { public float startTime; public AbstractGoTween tween; public bool started, finished; }
	readonly List<Item> items = new List<Item>();

	public GoTweenFlow insert(float startTime, AbstractGoTween tween)
	{
		items.Add(new Item { startTime = startTime, tween = tween });
		duration = Math.Max(duration, startTime + tween.duration);
		return this;
	}

	public void play()
	{
		Go.addTween(this);
	}

	internal override bool step(float deltaTime)
	{
		elapsed += deltaTime;
		foreach (var item in items.ToArray()) {
			if (item.finished || elapsed < item.startTime)
				continue;
			// a tween starting inside this step only gets the part after its start time
			float dt = item.started ? deltaTime : elapsed - item.startTime;
			item.started = true;
			if (item.tween.step(dt)) {
				item.finished = true;
				item.tween.finish();
			}
		}
		return items.TrueForAll(i => i.finished);
	}

	internal override bool kill(object target)
	{
		items.RemoveAll(i => !i.finished && i.tween.kill(target));
		return false;
	}
}
