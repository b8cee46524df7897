// Replacement (small working version) for the LeanTween plug-in: colour and scale tweens run by the host each frame.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LTDescr
{
	internal GameObject target;
	internal Graphic graphic;
	internal bool isColor;
	internal Color fromColor, toColor;
	internal Vector3 fromScale, toScale;
	internal float time, passed;
	internal bool pingPong, back, done;
	internal int repeat = 1, loopsDone;
	bool repeatSet;

	// There and back; without setRepeat it loops forever (as LeanTween).
	public LTDescr setLoopPingPong()
	{
		pingPong = true;
		if (!repeatSet) repeat = -1;
		return this;
	}

	// Runs n times (a ping-pong pass there and back counts once); n < 0 forever.
	public LTDescr setRepeat(int repeat)
	{
		this.repeat = repeat;
		repeatSet = true;
		return this;
	}

	internal void Apply(float ratio)
	{
		if (isColor) graphic.color = Color.Lerp(fromColor, toColor, ratio);
		else target.transform.localScale = Vector3.Lerp(fromScale, toScale, ratio);
	}

	internal void Update(float dt)
	{
		if (!target || (isColor && !graphic)) { done = true; return; }
		passed += dt;
		while (!done && passed >= time)
		{
			passed -= time;
			if (pingPong && !back) { back = true; continue; }
			back = false;
			loopsDone++;
			if (repeat >= 0 && loopsDone >= repeat)
			{
				done = true;
				Apply(pingPong ? 0f : 1f);
				return;
			}
			if (time <= 0f) { done = true; return; }
		}
		float r = time > 0f ? passed / time : 1f;
		Apply(back ? 1f - r : r);
	}
}

public static class LeanTween
{
	static readonly List<LTDescr> s_Tweens = new List<LTDescr>();

	// Tweens the colour of the Graphic on rectTrans's object from its current colour.
	public static LTDescr color(RectTransform rectTrans, Color to, float time)
	{
		LTDescr d = new LTDescr { target = rectTrans != null ? rectTrans.gameObject : null, isColor = true, toColor = to, time = time };
		d.graphic = d.target != null ? d.target.GetComponent<Graphic>() : null;
		if (d.graphic != null) d.fromColor = d.graphic.color;
		s_Tweens.Add(d);
		return d;
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		LTDescr d = new LTDescr { target = gameObject, toScale = to, time = time };
		if (gameObject != null) d.fromScale = gameObject.transform.localScale;
		s_Tweens.Add(d);
		return d;
	}

	internal static void Update(float dt)
	{
		foreach (LTDescr d in s_Tweens.ToArray())
		{
			d.Update(dt);
			if (d.done) s_Tweens.Remove(d);
		}
	}

	internal static void Reset() { s_Tweens.Clear(); }
}
