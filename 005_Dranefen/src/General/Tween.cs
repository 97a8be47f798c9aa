using System;

namespace Dranefen.General{
	/// <summary>
	/// Easing helpers that map linear progress in 0..1 to a shaped value.
	/// </summary>
	public static class Tween{
		public enum TweenType{
			None,
			Linear,
			EaseIn,
			EaseInOut,
			EaseOut,
			EaseOutIn,
			Inherit,
			QuadInOut,
			Sinusoidial
		}

		/// <summary>
		/// An easing equation for a parabolic (exponential) deceleration from the starting point for linear movement.
		/// </summary>
		/// <param name="progress">
		/// Progress ratio in between 0 and 1.
		/// </param>
		/// <param name="factor">
		/// A factor of the easing.
		/// </param>
		/// <returns>
		/// The sampled variation, in between 0 and 1.
		/// </returns>
		public static float EaseIn(float progress, int factor){
			// Mirrors the curve about the end point: with factor 2, progress 0.5 gives 1 - 0.25 =
			// 0.75.
			return -(float)Math.Abs(Power((progress - 1), factor)) + 1;
		}

		/// <summary>
		/// Raises p to integer power f by repeated multiplication; any f below 2 returns p
		/// unchanged.
		/// </summary>
		static float Power(float p, int f){
			float p2 = p;
			for(int i = 0; i < f-1; i++){
				p2 *= p;
			}
			return p2;
		}

		/// <summary>
		/// An easing equation for a exponential deceleration and acceleration for linear movement.
		/// </summary>
		/// <param name="progress">
		/// Progress ratio in between 0 and 1.
		/// </param>
		/// <param name="factor">
		/// A factor of the easing.
		/// </param>
		/// <returns>
		/// The sampled variation, in between 0 and 1.
		/// </returns>
		public static float EaseInOut(float progress, int factor){
			// Runs each half of the curve at double speed and scales it into its half; 0.25 with
			// factor 2 gives EaseIn(0.5)/2 = 0.375.
			if (progress < .5f)
				return EaseIn(progress * 2, factor) / 2;
			else
				return EaseOut((progress - .5f) * 2, factor) / 2 + .5f;

		}

		/// <summary>
		/// An easing equation for a parabolic (exponential) acceleration from the starting point for linear movement.
		/// </summary>
		/// <param name="progress">
		/// Progress ratio in between 0 and 1.
		/// </param>
		/// <param name="factor">
		/// A factor of the easing.
		/// </param>
		/// <returns>
		/// The sampled variation, in between 0 and 1.
		/// </returns>
		public static float EaseOut(float progress, int factor){
			// Plain power curve: with factor 3, progress 0.5 gives 0.125.
			return Power(progress, factor);
		}

		/// <summary>
		/// An easing equation for a exponential acceleration and deceleration for linear movement.
		/// </summary>
		/// <param name="progress">
		/// Progress ratio in between 0 and 1.
		/// </param>
		/// <param name="factor">
		/// A factor of the easing.
		/// </param>
		/// <returns>
		/// The sampled variation, in between 0 and 1.
		/// </returns>
		public static float EaseOutIn(float progress, int factor){
			if (progress < .5f)
				return EaseOut(progress * 2, factor) / 2;
			else
				return EaseIn((progress - .5f) * 2, factor) / 2 + .5f;

		}

		public static float Ease(TweenType type, float progress, int factor){
			switch(type){
				case TweenType.EaseIn: return EaseIn(progress, factor);
				case TweenType.EaseInOut: return EaseInOut(progress, factor);
				case TweenType.EaseOut: return EaseOut(progress, factor);
				case TweenType.EaseOutIn: return EaseOutIn(progress, factor);
				case TweenType.Linear: return progress;
				case TweenType.QuadInOut: return EaseInOut(progress, 2);
				case TweenType.Sinusoidial: return (float)(1 - Math.Cos(progress * Math.PI)) / 2;
			}
			// None, Inherit and any unknown type return 1, jumping straight to the end state.
			return 1;
		}
	}
}
