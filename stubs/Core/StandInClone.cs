// Stand-in for the engine's serialization rules and Object.Instantiate's cloning: which fields are
// serialized, and a whole-tree copy with references into the tree remapped to the clones.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    /// <summary>
    /// Serialized fields: public or [SerializeField], not [NonSerialized], of a serializable type
    /// (primitive, enum, string, engine object, [Serializable] non-framework type, array or List of those).
    /// Stand-in classes (this assembly) keep all their fields of such types.
    /// </summary>
    internal static class StandInClone
    {
        private static readonly HashSet<Type> EngineBases = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject),
            typeof(Transform), typeof(object), typeof(ValueType),
        };

        private static readonly Dictionary<Type, FieldInfo[]> FieldCache = new Dictionary<Type, FieldInfo[]>();

        #region Serialization rules

        internal static bool IsStandIn(Type t) => t.Assembly == typeof(Object).Assembly;

        /// <summary>Serialized instance fields of the type and its bases (engine bases excluded).</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (FieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && !EngineBases.Contains(t); t = t.BaseType)
            {
                bool standIn = IsStandIn(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic |
                                                    BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !IsSerializableType(f.FieldType)) continue;
                    if (standIn || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) fields.Add(f);
                }
            }
            return FieldCache[type] = fields.ToArray();
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return IsElementType(t.GetGenericArguments()[0]);
            return IsElementType(t);
        }

        private static bool IsElementType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return false;
            string asm = t.Assembly.GetName().Name;
            bool framework = t.Assembly == typeof(object).Assembly || asm.StartsWith("System") || asm.StartsWith("Newtonsoft");
            return t.IsSerializable && !framework;
        }

        /// <summary>New instance through the parameterless constructor (private ones too) when there is one.</summary>
        internal static object New(Type t)
        {
            if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                    null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return FormatterServices.GetUninitializedObject(t);
        }

        #endregion

        #region Instantiate

        /// <summary>Clones the GameObject tree of a GameObject or component; returns the original's clone.</summary>
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.ToArray())
            {
                if (!(pair.Key is Component from)) continue;
                CopyFields(from, pair.Value, map);
                if (from is Behaviour b) ((Behaviour)pair.Value).enabled = b.enabled;
            }
            if (parent == null || worldPositionStays)
            {
                root.transform.localPosition = source.transform.position;
                root.transform.localScale = source.transform.lossyScale;
            }
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            // Only the position is applied, because Clone takes no rotation, so the rotation
            // passed to Instantiate is dropped. Unity sets that rotation on the clone as well.
            if (position.HasValue) root.transform.position = position.Value;
            root.SetActiveQuiet(source.activeSelf);
            StandInLifecycle.HierarchyChanged(root, false);
            return map[original];
        }

        private static GameObject CloneTree(GameObject source, GameObject parentClone, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name, source.transform is RectTransform, false)
            {
                tag = source.tag,
            };
            map[source] = go;
            map[source.transform] = go.transform;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localScale = source.transform.localScale;
            if (parentClone != null)
            {
                go.transform.SetParent(parentClone.transform, false);
                go.SetActiveQuiet(source.activeSelf);
            }
            foreach (Component c in source.Components.ToArray())
                if (!(c is Transform) && !c.IsDestroyed) map[c] = go.AddQuiet(c.GetType(), false);
            foreach (Transform child in source.transform.Children.ToArray())
                if (!child.IsDestroyed) CloneTree(child.gameObject, go, map);
            return go;
        }

        /// <summary>Copies serialized fields; references found in the map are replaced by their clones.</summary>
        internal static void CopyFields(object from, object to, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
                f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
        {
            switch (value)
            {
                // A null value stays null in the copy. Unity's serializer gives a null field of a
                // [Serializable] class type a new default instance instead.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object clone) ? clone : o;
                case string _: return value;
                case Array array:
                {
                    Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth), i);
                    return copy;
                }
                case IList list:
                {
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) copy.Add(CopyValue(item, map, depth));
                    return copy;
                }
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum) return value;
            if (depth > 10) return null;
            object result = t.IsValueType ? value : New(t);
            CopyFields(value, result, map, depth + 1);
            return result;
        }

        #endregion
    }
}
