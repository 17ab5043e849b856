// Stand-in for UnityEngine.ScriptableObject: data assets (loaded from *.asset files by StandInAssets).
using System;

namespace UnityEngine
{
    /// <summary>Base of data assets.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        /// <summary>A new instance of the type, named after it.</summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)StandInClone.New(type);
            so.name = "";
            return so;
        }
    }
}
