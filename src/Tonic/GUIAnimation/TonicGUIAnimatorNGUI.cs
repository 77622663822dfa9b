/*
 * Animates its object's local position, rotation, scale and widget alpha with coroutines. Every
 * public call goes through Play, which stops all running coroutines, idle loops included, and then
 * starts PlayParts. PlayParts starts one Tween per enabled part so they run together, waits for
 * all of them unless forced, then calls the end callback. In animations end by starting the
 * endless idle loops, and Awake must run first, since it reads the widget and the rest position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Tonic.GUIAnimation
{
	/// <summary>
	/// Plays the in/out/idle/custom settings on the NGUI widget of its object, frame by frame.
	/// Each command stops what was playing; the idle animations run after the in animation.
	/// </summary>
	public class TonicGUIAnimatorNGUI : MonoBehaviour
	{
		#region inspector

		[SerializeField]
		private MoveIn _moveIn;
		[SerializeField]
		private RotateIn _rotateIn;
		[SerializeField]
		private ScaleIn _scaleIn;
		[SerializeField]
		private FadeIn _fadeIn;

		[SerializeField]
		private MoveOut _moveOut;
		[SerializeField]
		private RotateOut _rotateOut;
		[SerializeField]
		private ScaleOut _scaleOut;
		[SerializeField]
		private FadeOut _fadeOut;

		[SerializeField]
		private MoveIdle _moveIdle;
		[SerializeField]
		private RotateIdle _rotateIdle;
		[SerializeField]
		private ScaleIdle _scaleIdle;
		[SerializeField]
		private FadeIdle _fadeIdle;

		[SerializeField]
		private List<BasicAnimationSet> _customAnimationList = new List<BasicAnimationSet>();

		#endregion

		private UIRect _widget;
		private Vector3 _defaultPosition;

		private void Awake()
		{
			_widget = GetComponent<UIRect>();
			_defaultPosition = transform.localPosition;
		}

		#region public methods

		public void PlayInAnimation()
		{
			Play(_moveIn, _rotateIn, _scaleIn, _fadeIn, false, StartIdle);
		}

		/// <summary>
		/// Forced, every part jumps from start to end within this call and the idle loops start
		/// right away.
		/// </summary>
		public void ForceIn()
		{
			Play(_moveIn, _rotateIn, _scaleIn, _fadeIn, true, StartIdle);
		}

		public void PlayOutAnimation()
		{
			Play(_moveOut, _rotateOut, _scaleOut, _fadeOut, false, null);
		}

		public void ForceOut()
		{
			Play(_moveOut, _rotateOut, _scaleOut, _fadeOut, true, null);
		}

		public void PlayCustomAnimation(string key)
		{
			// The first set with a matching key is used; an unknown key does nothing and leaves
			// current animations running.
			BasicAnimationSet set = _customAnimationList.Find(aSet => aSet.key == key);
			if(set == null)
			{
				return;
			}

			if(set.startCallback != null)
			{
				set.startCallback();
			}
			Play(set.move, set.rotate, set.scale, set.fade, false, set.allEndCallback);
		}

		#endregion

		#region private

		private void Play(MoveBase aMove, RotateBase aRotate, ScaleBase aScale, FadeBase aFade, bool aForce, Action aEndCallback)
		{
			// A new command never blends with the old one; parts cut off midway keep the values
			// they last set.
			StopAllCoroutines();
			StartCoroutine(PlayParts(aMove, aRotate, aScale, aFade, aForce, aEndCallback));
		}

		private IEnumerator PlayParts(MoveBase aMove, RotateBase aRotate, ScaleBase aScale, FadeBase aFade, bool aForce, Action aEndCallback)
		{
			List<Coroutine> parts = new List<Coroutine>();
			if(IsEnabled(aMove))
			{
				Vector3 from = GetPosition(aMove.moveFrom, aMove.fromPosition);
				Vector3 to = GetPosition(aMove.moveTo, aMove.toPosition);
				parts.Add(StartCoroutine(Tween(aMove, aForce, t => transform.localPosition = Vector3.Lerp(from, to, t))));
			}
			if(IsEnabled(aRotate))
			{
				parts.Add(StartCoroutine(Tween(aRotate, aForce, t => transform.localEulerAngles = Vector3.Lerp(aRotate.rotateFrom, aRotate.rotateTo, t))));
			}
			if(IsEnabled(aScale))
			{
				parts.Add(StartCoroutine(Tween(aScale, aForce, t => transform.localScale = Vector3.Lerp(aScale.scaleFrom, aScale.scaleTo, t))));
			}
			if(IsEnabled(aFade))
			{
				parts.Add(StartCoroutine(Tween(aFade, aForce, t => _widget.alpha = Mathf.Lerp(aFade.fadeFrom, aFade.fadeTo, t))));
			}

			// Forced parts are already at their end.
			if(!aForce)
			{
				// Waiting on each part in turn ends when the slowest is done, since all were
				// started together.
				foreach(Coroutine part in parts)
				{
					yield return part;
				}
			}

			if(aEndCallback != null)
			{
				aEndCallback();
			}
		}

		private IEnumerator Tween(InOutAnimationBase aAnim, bool aForce, Action<float> aApply)
		{
			// Applying 0 first puts the part at its start at once, so a delayed part doesn't keep
			// its old value during the delay.
			aApply(0f);
			if(!aForce && aAnim.delay > 0)
			{
				yield return new WaitForSeconds(aAnim.delay);
			}

			if(aAnim.startCallback != null)
			{
				aAnim.startCallback();
			}

			float easeTime = aForce ? 0f : aAnim.easeTime;
			float time = 0f;
			while(time < easeTime)
			{
				// Progress is elapsed time over easeTime, e.g. 0.25 s into a 0.5 s ease applies
				// 0.5; the last loop pass stays below 1, so the line after the loop sets 1
				// exactly.
				aApply(time / easeTime);
				yield return null;
				time += Time.deltaTime;
			}
			aApply(1f);

			if(aAnim.endCallback != null)
			{
				aAnim.endCallback();
			}
		}

		private void StartIdle()
		{
			if(IsEnabled(_moveIdle))
			{
				Vector3 min = GetPosition(_moveIdle.moveMin, _moveIdle.minPosition);
				Vector3 max = GetPosition(_moveIdle.moveMax, _moveIdle.maxPosition);
				StartCoroutine(Idle(_moveIdle, true, t => transform.localPosition = Vector3.Lerp(min, max, t)));
			}
			if(IsEnabled(_rotateIdle))
			{
				RotateIdle idle = _rotateIdle;
				Vector3 from = idle.rotateMin;
				Vector3 to = idle.rotateMax;
				// Turning one way, an axis starts again from its first angle instead of coming back.
				if(idle.oneDirection)
				{
					// A clockwise axis has its ends swapped and runs from max to min; other axes
					// run from min to max.
					if(idle.directionX == ROTATE_DIRECTION.CLOCKWISE) { from.x = idle.rotateMax.x; to.x = idle.rotateMin.x; }
					if(idle.directionY == ROTATE_DIRECTION.CLOCKWISE) { from.y = idle.rotateMax.y; to.y = idle.rotateMin.y; }
					if(idle.directionZ == ROTATE_DIRECTION.CLOCKWISE) { from.z = idle.rotateMax.z; to.z = idle.rotateMin.z; }
				}
				StartCoroutine(Idle(idle, !idle.oneDirection, t => transform.localEulerAngles = Vector3.Lerp(from, to, t)));
			}
			if(IsEnabled(_scaleIdle))
			{
				StartCoroutine(Idle(_scaleIdle, true, t => transform.localScale = Vector3.Lerp(_scaleIdle.scaleMin, _scaleIdle.scaleMax, t)));
			}
			if(IsEnabled(_fadeIdle))
			{
				// Fade idle runs from max down to min, the reverse order of the other idle parts.
				StartCoroutine(Idle(_fadeIdle, true, t => _widget.alpha = Mathf.Lerp(_fadeIdle.fadeMax, _fadeIdle.fadeMin, t)));
			}
		}

		// One way takes easeTime; it goes on until stopped.
		private IEnumerator Idle(IdleAnimationBase aAnim, bool aPingPong, Action<float> aApply)
		{
			float time = 0f;
			while(true)
			{
				// t counts one-way runs: with easeTime 2 and 3 s elapsed, t is 1.5, which PingPong
				// maps to 0.5 on the way back and Repeat maps to 0.5 on a fresh run.
				float t = time / aAnim.easeTime;
				aApply(aPingPong ? Mathf.PingPong(t, 1f) : Mathf.Repeat(t, 1f));
				yield return null;
				time += Time.deltaTime;
			}
		}

		private bool IsEnabled(AnimationBase aAnim)
		{
			return aAnim != null && aAnim.enable;
		}

		private Vector3 GetPosition(POS aPos, Vector3 aPosition)
		{
			// Only POS.CUSTOM uses the given position; any other choice uses the rest position
			// read in Awake.
			return aPos == POS.CUSTOM ? aPosition : _defaultPosition;
		}

		#endregion
	}
}
