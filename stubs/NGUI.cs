// Small working replacement for NGUI, the UI toolkit: widgets hold their values, tables and grids
// lay out, tweeners run with the frames; drawing is not rebuilt.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AnimationOrTween
{
	public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }
}

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
	}

	public delegate void OnScreenResize();

	public static MouseOrTouch currentTouch;
	public static OnScreenResize onScreenResize;
}

public class UISpriteData
{
	public string name;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UISprite : MonoBehaviour
{
	public string spriteName;
	public UIAtlas atlas;
	public bool invert;
	public float fillAmount = 1f;

	/// <summary>Sizes the widget to its sprite; there is no art to size it by.</summary>
	public void MakePixelPerfect() { }
}

public class UILabel : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
}

public class UIButton : MonoBehaviour
{
	public string normalSprite;
	public bool isEnabled = true;
}

public class UIToggle : MonoBehaviour
{
	public bool value;
}

public class UISpriteAnimation : MonoBehaviour
{
	public bool loop = true;
}

public class UITable : MonoBehaviour
{
	public float cellHeight = 100f;

	public List<Transform> children { get { return new List<Transform>(transform.children); } }

	/// <summary>Lays the active children out one under another.</summary>
	public void Reposition()
	{
		int row = 0;
		foreach (Transform child in transform.children)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(0, -cellHeight * row++, 0);
	}
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	/// <summary>Lays the active children out one cell apart, so hidden ones leave no gap.</summary>
	public void Reposition()
	{
		int column = 0;
		foreach (Transform child in transform.children)
			if (child.gameObject.activeSelf) child.localPosition = new Vector3(cellWidth * column++, 0, 0);
	}
}

public class UIScrollView : MonoBehaviour
{
	/// <summary>Moves the view's content by delta.</summary>
	public void Scroll(float delta)
	{
		transform.localPosition = transform.localPosition + new Vector3(0, delta, 0);
	}
}

[Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public Callback callback;

	public EventDelegate() { }

	public EventDelegate(Callback call) { callback = call; }

	/// <summary>
	/// A null callback throws here, where NGUI's EventDelegate checks that it is valid and returns
	/// false otherwise.
	/// </summary>
	public void Execute() { callback(); }
}

public abstract class UITweener : MonoBehaviour
{
	public enum Method { Linear, EaseIn, EaseOut, EaseInOut }

	public float duration = 1f;
	public int tweenGroup;
	public Method method = Method.Linear;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	public float factor;
	public float amountPerDelta = 1f;

	public AnimationOrTween.Direction direction { get { return amountPerDelta < 0 ? AnimationOrTween.Direction.Reverse : AnimationOrTween.Direction.Forward; } }

	public void PlayForward() { play(1); }

	public void PlayReverse() { play(-1); }

	void play(float sign)
	{
		amountPerDelta = Math.Abs(amountPerDelta) * sign;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		factor = amountPerDelta < 0 ? 1f : 0f;
		sample();
	}

	public void AddOnFinished(EventDelegate del) { onFinished.Add(del); }

	/// <summary>
	/// Plays once only; NGUI's tweener also honours a start delay and loop or ping-pong styles,
	/// which this stub lacks.
	/// </summary>
	void Update()
	{
		factor = Mathf.Clamp(factor + RealTime.deltaTime / duration * Math.Sign(amountPerDelta), 0f, 1f);
		sample();
		if ((amountPerDelta > 0 && factor >= 1f) || (amountPerDelta < 0 && factor <= 0f))
		{
			enabled = false;
			foreach (EventDelegate del in onFinished.ToArray()) del.Execute();
		}
	}

	void sample()
	{
		float f = factor;
		if (method == Method.EaseIn) f = f * f;
		else if (method == Method.EaseOut) f = 1f - (1f - f) * (1f - f);
		else if (method == Method.EaseInOut) f = f * f * (3f - 2f * f);
		OnUpdate(f);
	}

	protected abstract void OnUpdate(float value);
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float value) { transform.localPosition = from + (to - from) * value; }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.duration = duration;
		tween.factor = 0f;
		tween.PlayForward();
		return tween;
	}
}

public static class NGUITools
{
	public static Camera FindCameraForLayer(int layer)
	{
		foreach (GameObject go in Host.objects.ToArray())
			foreach (Camera c in go.GetComponents<Camera>())
				if (c.enabled && go.activeInHierarchy && (c.cullingMask & (1 << layer)) != 0) return c;
		return null;
	}

	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		// NGUI's AddChild also resets the child's local position, rotation and scale; this stub
		// leaves them as Instantiate made them.
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.layer = parent.layer;
		return go;
	}
}

public static class RealTime
{
	/// <summary>
	/// Returns the scaled frame time here; NGUI's RealTime gives the time passed regardless of
	/// Time.timeScale.
	/// </summary>
	public static float deltaTime { get { return Time.deltaTime; } }
}
