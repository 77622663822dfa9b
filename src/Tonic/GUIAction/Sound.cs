using UnityEngine;

namespace Tonic.GUIAction
{
	/// <summary>
	/// A clip placed in the scene, played through the AudioSource on the same object.
	/// </summary>
	public class Sound : MonoBehaviour
	{
		#region inspector

		[SerializeField]
		private AudioClip _clip;

		#endregion

		public void Play()
		{
			AudioSource source = GetComponent<AudioSource>();
			if(source == null)
			{
				source = gameObject.AddComponent<AudioSource>();
			}

			source.PlayOneShot(_clip);
		}
	}
}
