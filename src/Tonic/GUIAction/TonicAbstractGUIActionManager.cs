/*
 * Plays a configured sound when a GUI object is clicked. Awake has the subclass hook its click
 * event to Clicked and then builds a dictionary that maps resource names to sounds. It throws
 * unless the inspector list has exactly one default entry. A click plays a sound only if no
 * attached TonicAbstractGUIActionTarget opts out, the object's root name is listed and the object
 * has one of the listed component types. The resource name comes from that target component when
 * present, otherwise from the subclass, and a name with no entry falls back to the default sound.
 */
using System;
using System.Collections.Generic;
using Tonic.GUIAnimation;
using UnityEngine;

namespace Tonic.GUIAction
{
	public abstract class TonicAbstractGUIActionManager : SingletonMonoBehaviour<TonicAbstractGUIActionManager>
	{
		#region inspector

		[SerializeField]
		private List<TonicGUISound> _soundList;
		[SerializeField]
		private List<TonicGUIAnim> _animList;
		/// <summary>
		/// Names of top-level GameObjects; only objects under one of these roots can play a click
		/// sound.
		/// </summary>
		[SerializeField]
		private List<string> _soundTargetRootNameList;
		[SerializeField]
		private List<string> _animTargetRootNameList;
		/// <summary>
		/// Component type names as strings, resolved with GetComponent(string); a clicked object
		/// needs at least one of them.
		/// </summary>
		[SerializeField]
		private List<string> _soundTargetComponentList;
		[SerializeField]
		private List<string> _animTargetComponentList;

		#endregion

		/// <summary>
		/// Keyed by resource name plus the reserved key "default", filled once by
		/// CreateSoundDictionary during Awake.
		/// </summary>
		private Dictionary<string, Sound> _soundDic = new Dictionary<string, Sound>();
		private Dictionary<string, BasicAnimationSet> _animDic = new Dictionary<string, BasicAnimationSet>();

		public abstract void RegisterOnClickCallback();
		protected abstract string GetSelfResourceName(GameObject aGameObject);

		protected virtual void Awake()
		{
			RegisterOnClickCallback();

			// Throws if the sound list has zero or several default entries, which aborts the rest
			// of Awake and leaves the dictionary unfilled.
			CreateSoundDictionary();
		}

		protected virtual void Clicked(GameObject aGameObject)
		{
			//サウンド再生
			PlaySound(aGameObject);
		}

		public Sound GetDefaultSound()
		{
			// After a successful Awake the "default" key is always present; before that this
			// indexer throws KeyNotFoundException.
			return _soundDic["default"];
		}

		#region private

		private void PlaySound(GameObject aGameObject)
		{
			if(IsSoundTarget(aGameObject))
			{
				string aResourceName = GetResourceName(aGameObject);
				Sound aSound = GetSound(aResourceName);
				if(aSound != null)
				{
					aSound.Play();
				}
			}
		}

		private void PlayAnim(GameObject aTarget)
		{
			if(IsAnimTarget(aTarget))
			{
				string aResourceName = GetResourceName(aTarget);
				BasicAnimationSet aAnim = GetAnim(aResourceName);
				if(aAnim != null)
				{
				}
			}
		}

		/// <summary>
		/// サウンド再生対象かどうか
		/// </summary>
		/// <param name="aGameObject">A game object.</param>
		private bool IsSoundTarget(GameObject aGameObject)
		{
			TonicAbstractGUIActionTarget target = aGameObject.GetComponent<TonicAbstractGUIActionTarget>();
			if(target != null && target.forceNotPlaySound)
			{
				return false;
			}

			return HasTargetRoot(aGameObject, _soundTargetRootNameList, _soundTargetComponentList);
		}

		/// <summary>
		/// アニメ対象かどうか
		/// </summary>
		/// <param name="aGameObject">A game object.</param>
		private bool IsAnimTarget(GameObject aGameObject)
		{
			TonicAbstractGUIActionTarget target = aGameObject.GetComponent<TonicAbstractGUIActionTarget>();
			if(target != null && target.forceNotPlayAnim)
			{
				return false;
			}

			return HasTargetRoot(aGameObject, _animTargetRootNameList, _animTargetComponentList);
		}

		/// <summary>
		/// Both checks must pass: the root name must be listed, then any one listed component must
		/// exist. Example: root list ["UI Root"] and component list ["UIButton"] accept a child of
		/// "UI Root" only if it carries a UIButton; an empty component list always returns false.
		/// </summary>
		private bool HasTargetRoot(GameObject aGameObject, List<string> aRootNameList, List<string> aComponentList)
		{
			string aRootName = aGameObject.transform.root.name;
			if(!(aRootNameList.Contains(aRootName)))
			{
				return false;
			}

			foreach(string aComponent in aComponentList)
			{
				if(aGameObject.GetComponent(aComponent))
				{
					return true;
				}
			}

			return false;
		}
			
		/// <summary>
		/// A TonicAbstractGUIActionTarget on the object takes priority, so its
		/// GetCustomResourceName replaces the subclass's naming entirely.
		/// </summary>
		private string GetResourceName(GameObject aGameObject)
		{
			TonicAbstractGUIActionTarget target = aGameObject.GetComponent<TonicAbstractGUIActionTarget>();
			if(target != null)
			{
				return target.GetCustomResourceName();
			}

			return GetSelfResourceName(aGameObject);
		}


		private void CreateSoundDictionary()
		{
			int defaultCounter = 0;
			foreach(TonicGUISound aSound in _soundList)
			{
				if(aSound.isDefault)
				{
					defaultCounter++;
				}
			}

			if(defaultCounter == 0)
			{
				throw new Exception("please set default sound");
			}

			if(defaultCounter >= 2)
			{
				throw new Exception("default sound can set only 1");
			}

			// Dictionary.Add throws ArgumentException if two entries list the same resource name,
			// or if a non-default entry lists the name "default".
			foreach(TonicGUISound aSound in _soundList)
			{
				if(aSound.isDefault)
				{
					_soundDic.Add("default", aSound.sound);
				}
				else
				{
					foreach(string resourceName in aSound.targetResourceNameList)
					{
						_soundDic.Add(resourceName, aSound.sound);
					}
				}
			}
		}

		private void CreateAnimDictionary()
		{
			int defaultCounter = 0;
			foreach(TonicGUIAnim anim in _animList)
			{
				if(anim.isDefault)
				{
					defaultCounter++;
				}
			}

			if(defaultCounter == 0)
			{
				throw new Exception("please set default anim");
			}

			if(defaultCounter >= 2)
			{
				throw new Exception("default anim can set only 1");
			}

			foreach(TonicGUIAnim anim in _animList)
			{
				if(anim.isDefault)
				{
					_animDic.Add("default", anim.animationSet);
				}
				else
				{
					foreach(string resourceName in anim.targetResourceNameList)
					{
						_animDic.Add(resourceName, anim.animationSet);
					}
				}
			}	
		}
			
		private Sound GetSound(string aResourceName)
		{
			return this.GetAction<Sound>(aResourceName, _soundDic);
		}

		private BasicAnimationSet GetAnim(string aResourceName)
		{
			return this.GetAction<BasicAnimationSet>(aResourceName, _animDic);
		}

		private T GetAction<T>(string aResourceName, Dictionary<string, T> aDic)
		{
			// Real newlines are turned into the two characters backslash and n, so a two-line
			// label reading Yes and No is looked up as the single-line key Yes\nNo.
			aResourceName = aResourceName.Replace("\n", "\\n");
			if(!(aDic.ContainsKey(aResourceName)))
			{
				// Any unknown name, including an empty one, resolves to the default entry.
				return aDic["default"];
			}

			return aDic[aResourceName];
		}
		#endregion
	}
}
