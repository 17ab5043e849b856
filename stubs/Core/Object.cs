// Stand-in for UnityEngine.Object: fake null, name, deferred Destroy, DontDestroyOnLoad marks,
// FindObject(s)OfType over active scene objects and Instantiate (cloning in StandInClone).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Base of every engine object. A destroyed object compares equal to null and is false as a bool.
    /// </summary>
    public class Object
    {
        private string objectName = "";

        internal bool IsDestroyed;

        #region Name

        /// <summary>A component shares its GameObject's name.</summary>
        public string name
        {
            get => GetName();
            set => SetName(value);
        }

        internal virtual string GetName() => objectName;

        internal virtual void SetName(string value) => objectName = value ?? "";

        #endregion

        #region Fake null

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.IsDestroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);

        public static implicit operator bool(Object exists) => !IsNull(exists);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsDestroyed;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override string ToString() => $"{name} ({GetType().FullName})";

        #endregion

        #region Destroy

        /// <summary>Destroys the object at the end of the current frame.</summary>
        public static void Destroy(Object obj) => StandInLoop.DestroyLater(obj);

        public static void DestroyImmediate(Object obj) => StandInLifecycle.Destroy(obj);

        /// <summary>Marks the root of the target's hierarchy as surviving scene loads.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.KeepOnLoad = true;
        }

        #endregion

        #region Find

        public static Object FindObjectOfType(Type type) => FindAll(type).FirstOrDefault();

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));

        /// <summary>Every active scene object of the type, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => FindAll(typeof(T)).Cast<T>().ToArray();

        private static IEnumerable<Object> FindAll(Type type) =>
            StandInLoop.Components.Where(c => !c.IsDestroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy)
                .ToArray();

        #endregion

        #region Instantiate

        /// <summary>Clones a whole GameObject tree (the original's, for a component) or another object.</summary>
        public static T Instantiate<T>(T original) where T : Object =>
            (T)StandInClone.Clone(original, null, false, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)StandInClone.Clone(original, parent, false, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)StandInClone.Clone(original, parent, worldPositionStays, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)StandInClone.Clone(original, null, false, position);

        #endregion
    }
}
