/*
 * Sends scene changes through one cached Fade component, which is found or created on first use;
 * both overloads pass their target to it and return it.
 */
using UnityEngine;

namespace submit
{
	public static class SceneManager
	{
		private static Fade mFade = null;

		public static Fade SceneChange(string sceneName)
		{
			checkObject();
			mFade.ChangeFadeScene(sceneName);
			return mFade;
		}

		public static Fade SceneChange(AsyncOperation asyncOperation)
		{
			checkObject();
			mFade.ChangeFadeScene(asyncOperation);
			return mFade;
		}

		private static void checkObject()
		{
			if(mFade == null)
			{
				// An existing instance is matched by Unity's clone name, so a second prefab is not
				// spawned.
				GameObject obj = GameObject.Find("Fade(Clone)");
				if(obj == null)
				{
					 obj = Object.Instantiate(Resources.Load("submit/Prefabs/Fade")) as GameObject; 
				}
				mFade = obj.GetComponentInChildren<Fade>();
			}
		}
	}
}
