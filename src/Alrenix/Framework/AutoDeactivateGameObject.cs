/*
 * Deactivates its GameObject activateAfterSeconds after each enable, using a Unity Invoke timer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alrenix.Framework
{
	public class AutoDeactivateGameObject : MonoBehaviour
	{
		public float activateAfterSeconds;

		public AutoDeactivateGameObject()
		{

		}

        void OnEnable()
        {
			Invoke (nameof(Disable), activateAfterSeconds);
        }

		void OnDisable()
		{
			// Clears any pending timer so that re-enabling restarts the countdown.
			CancelInvoke (nameof(Disable));
			gameObject.SetActive (false);
		}

		void Disable()
		{
			gameObject.SetActive (false);
		}
	}
}
