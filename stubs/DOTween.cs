// Stand-in for DOTween: the tweens the game calls, moved on by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {

	public delegate void TweenCallback();

	public enum Ease { OutQuad, InOutCubic, InOutQuint, OutQuint }

	public class Tweener {
		internal Action<float> apply;
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		public Tweener SetEase(Ease ease) {
			this.ease = ease;
			return this;
		}

		public Tweener OnComplete(TweenCallback action) {
			onComplete = action;
			return this;
		}

		internal float Eased(float t) {
			int power = ease == Ease.OutQuad ? 2 : ease == Ease.InOutCubic ? 3 : 5;
			if(ease == Ease.OutQuad || ease == Ease.OutQuint) return 1 - MathF.Pow(1 - t, power);
			return t < 0.5f ? MathF.Pow(2 * t, power) / 2 : 1 - MathF.Pow(2 - 2 * t, power) / 2;
		}
	}

	public static class DOTween {
		static List<Tweener> tweens = new List<Tweener>();

		internal static Tweener Add(float duration, Action<float> apply) {
			Tweener tween = new Tweener { duration = duration, apply = apply };
			tweens.Add(tween);
			return tween;
		}

		internal static void Step(float deltaTime) {
			foreach(Tweener tween in tweens.ToArray()) {
				tween.elapsed += deltaTime;
				float t = Math.Min(1, tween.elapsed / tween.duration);
				tween.apply(tween.Eased(t));
				if(t >= 1) {
					tweens.Remove(tween);
					tween.onComplete?.Invoke();
				}
			}
		}

		internal static void Clear() { tweens.Clear(); }
	}

	public static class ShortcutExtensions {
		/// <summary>
		/// snapping is ignored here. In DOTween, true rounds the moved value to whole numbers.
		/// </summary>
		public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping) {
			float from = target.position.x;
			return DOTween.Add(duration, k => { Vector3 p = target.position; p.x = from + (endValue - from) * k; target.position = p; });
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping) {
			float from = target.position.y;
			return DOTween.Add(duration, k => { Vector3 p = target.position; p.y = from + (endValue - from) * k; target.position = p; });
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			Vector3 from = target.localScale;
			return DOTween.Add(duration, k => target.localScale = from + (endValue - from) * k);
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration) {
			float from = target.color.a;
			return DOTween.Add(duration, k => { Color c = target.color; c.a = from + (endValue - from) * k; target.color = c; });
		}
	}
}
