/*
 * Connects Tapjoy's Unity-independent layer to Unity's scene system only once. The first Awake
 * installs the Android binding, forwards scene change, load and unload events, and supplies
 * delegates for scene queries and JSON, passing every scene as a SceneCompat wrapper. The static
 * flag makes later instances do nothing, so the handlers are never added twice.
 */
using TapjoyUnity;
using TapjoyUnity.Internal;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TapjoyUnity.Internal
{
	public sealed class TapjoyUnityInit : MonoBehaviour
	{
		private static bool initialized = false;

		private void Awake()
		{
			if (!initialized)
			{
				initialized = true;

				ApiBindingAndroid.Install();

				SceneManager.activeSceneChanged += (oldScene, newScene) =>
				{
					UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
				};
				SceneManager.sceneLoaded += (scene, mode) =>
				{
					UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);
				};
				SceneManager.sceneUnloaded += scene =>
				{
					UnityDependency.OnSceneUnloaded(Wrap(scene));
				};
				UnityDependency.sceneCount = () => { return SceneManager.sceneCount; };
				UnityDependency.GetActiveScene = () => { return Wrap(SceneManager.GetActiveScene()); };
				UnityDependency.GetSceneAt = (int index) => { return Wrap(SceneManager.GetSceneAt(index)); };
				UnityDependency.ToJson = JsonUtility.ToJson;
			}
		}

		/// <summary>
		/// Copies the scene's validity, build index, name and path into the wrapper along with the
		/// scene itself.
		/// </summary>
		private static UnityCompat.SceneCompat Wrap(Scene scene)
		{
			return new UnityCompat.SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
		}
	}
}
