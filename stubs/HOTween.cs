// Small working replacement for HOTween: tweens a Vector3 or float property or field of a target
// with the frames.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
	public class Tweener
	{
		public string id;
		internal object target, start, end;
		internal MemberInfo member;
		internal float duration, elapsed;
		internal bool playing = true;

		internal void apply()
		{
			float f = duration <= 0 ? 1f : Mathf.Min(1f, elapsed / duration);
			// Only Vector3 and float values are interpolated here, and only linearly; HOTween
			// itself tweens many more types and applies an ease.
			object value = end is Vector3 ? (object)((Vector3)start + ((Vector3)end - (Vector3)start) * f) : (float)start + ((float)end - (float)start) * f;
			if (member is PropertyInfo) ((PropertyInfo)member).SetValue(target, value);
			else ((FieldInfo)member).SetValue(target, value);
		}
	}

	public static class HOTween
	{
		internal static List<Tweener> tweens = new List<Tweener>();

		public static Tweener To(object target, float duration, string property, object endValue)
		{
			MemberInfo member = (MemberInfo)target.GetType().GetProperty(property) ?? target.GetType().GetField(property);
			object start = member is PropertyInfo ? ((PropertyInfo)member).GetValue(target) : ((FieldInfo)member).GetValue(target);
			Tweener tweener = new Tweener { target = target, member = member, start = start, end = endValue, duration = duration };
			tweens.Add(tweener);
			return tweener;
		}

		public static void Rewind(string id)
		{
			foreach (Tweener t in tweens)
				if (t.id == id)
				{
					t.elapsed = 0;
					t.playing = false;
					t.apply();
				}
		}

		public static void Play(string id)
		{
			foreach (Tweener t in tweens)
				if (t.id == id) t.playing = true;
		}

		internal static void update(float deltaTime)
		{
			foreach (Tweener t in tweens.ToArray())
				if (t.playing && t.elapsed < t.duration)
				{
					t.elapsed += deltaTime;
					t.apply();
				}
		}
	}
}
