using UnityEngine;

namespace com.norriria.gameworks {
	/// <summary>
	/// Scene-independent single instance of T: the scene's one, or a new object named after T. It is
	/// kept across scenes, and an ISingleton gets OnSingletonInit once, before it is returned.
	/// </summary>
	public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour {
		private static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = (T)FindObjectOfType(typeof(T));
					if (instance == null) {
						instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
					DontDestroyOnLoad(instance.gameObject);
					(instance as ISingleton)?.OnSingletonInit();
				}
				return instance;
			}
		}
	}
}
