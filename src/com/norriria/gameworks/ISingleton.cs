/*
 * Declares a single parameterless initialization hook for implementing types.
 */
using UnityEngine;

namespace com.norriria.gameworks {
	public interface ISingleton {
		void OnSingletonInit ();
	}

}
