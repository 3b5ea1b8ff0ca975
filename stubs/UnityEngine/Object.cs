// Stand-in for UnityEngine.Object: Unity null semantics, Destroy, Instantiate (deep clone with reference remapping), Find.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId;
        internal bool m_destroyed;
        internal bool m_destroyQueued;
        readonly int m_id = ++s_nextId;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }

        internal static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b)
        {
            bool an = !Alive(a), bn = !Alive(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && !Alive(this));
        public override int GetHashCode() => m_id;
        public override string ToString() => m_destroyed ? "null" : name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!Alive(obj)) return;
            if (t > 0f) Engine.s_delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else if (!obj.m_destroyQueued)
            {
                obj.m_destroyQueued = true;
                Engine.s_destroyQueue.Add(obj);
            }
        }

        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.m_dontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();

        public static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            foreach (GameObject go in Engine.s_objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) list.Add(go);
                foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) list.Add(c);
            }
            return list.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent, false);

        public static Object Instantiate(Object original) => Clone(original, null, false, null, null);
        public static Object Instantiate(Object original, Transform parent, bool worldPositionStays) => Clone(original, parent, worldPositionStays, null, null);

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An asset such as a ScriptableObject: a field-by-field copy.
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                map[original] = copy;
                CopyFields(original, copy, map, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Engine.s_defer++;
            GameObject root;
            try
            {
                root = CloneTree(srcGo, map);
                foreach (var kv in map.ToArray())
                    if (kv.Key is Component c && !(c is Transform)) CopyFields(c, (Component)kv.Value, map, !(c is MonoBehaviour) || c.GetType().Assembly == typeof(Object).Assembly);
                root.name = srcGo.name + "(Clone)";
                Transform t = root.transform;
                // The third argument is only honoured together with a position, which the public
                // overloads never pass. So Instantiate(original, parent, true) keeps the
                // original's local values under the new parent, unlike Unity, which keeps the
                // clone at the original's world position and rotation.
                if (parent != null) t.SetParent(parent, worldStays && pos.HasValue);
                if (pos.HasValue) { t.position = pos.Value; t.rotation = rot.Value; }
            }
            finally
            {
                Engine.s_defer--;
            }
            root.RefreshTree();
            return original is GameObject ? root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            src.transform.CopyTo(go.transform);
            foreach (Component c in src.m_components)
            {
                if (c is Transform) continue;
                Component n = go.AddComponentInternal(c.GetType());
                if (c is Behaviour b) ((Behaviour)n).m_enabled = b.m_enabled;
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_children.ToArray())
            {
                GameObject cc = CloneTree(child.gameObject, map);
                cc.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] SerializedFields(Type t, bool all)
        {
            FieldInfo[] res;
            var key = all ? typeof(List<>).MakeGenericType(t) : t;
            if (s_fields.TryGetValue(key, out res)) return res;
            var list = new List<FieldInfo>();
            for (Type b = t; b != null && b != typeof(object) && b != typeof(MonoBehaviour) && b != typeof(Behaviour)
                && b != typeof(Component) && b != typeof(Object) && b != typeof(ScriptableObject); b = b.BaseType)
            {
                foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly instance fields are not skipped, so a public readonly field is
                    // copied into the clone here, unlike Unity, whose serializer ignores readonly
                    // fields.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsLiteral) continue;
                    if (all || f.IsPublic || f.IsDefined(typeof(SerializeField), true)) list.Add(f);
                }
            }
            res = list.ToArray();
            s_fields[key] = res;
            return res;
        }

        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
        {
            foreach (FieldInfo f in SerializedFields(src.GetType(), all))
            {
                object v = CopyValue(f.GetValue(src), map, all);
                if (v != Skip) f.SetValue(dst, v);
            }
        }

        static readonly object Skip = new object();

        static object Elem(object v, Dictionary<object, object> map, bool all)
        {
            object c = CopyValue(v, map, all);
            return c == Skip ? v : c;
        }

        static object CopyValue(object v, Dictionary<object, object> map, bool all)
        {
            // A null field stays null in the clone. Unity's serializer would give an empty array
            // or list, or a new instance of a serializable class.
            if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
            object done;
            // Instances already copied are reused through the map, so two fields that share one
            // plain object still share its copy. Unity's default serializer instead makes separate
            // copies.
            if (map.TryGetValue(v, out done)) return done;
            if (v is Object) return v;
            Type t = v.GetType();
            if (t.IsValueType) return v;
            if (v is Delegate d)
            {
                if (!all) return Skip;
                Delegate res = null;
                foreach (Delegate one in d.GetInvocationList())
                {
                    object target;
                    Delegate nd = one.Target is Object && map.TryGetValue(one.Target, out target)
                        ? Delegate.CreateDelegate(t, target, one.Method) : one;
                    res = Delegate.Combine(res, nd);
                }
                return res;
            }
            if (v is Array arr)
            {
                Array na = Array.CreateInstance(t.GetElementType(), arr.Length);
                map[v] = na;
                for (int i = 0; i < arr.Length; i++) na.SetValue(Elem(arr.GetValue(i), map, all), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object o in (IList)v) nl.Add(Elem(o, map, all));
                return nl;
            }
            // Dictionaries with a parameterless constructor are copied entry by entry, even for a
            // game MonoBehaviour's public fields. Unity does not serialize dictionaries, so a
            // Unity clone keeps whatever its field initializer gives.
            if (v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in dict) nd[Elem(e.Key, map, all)] = Elem(e.Value, map, all);
                return nd;
            }
            bool stubType = t.Assembly == typeof(Object).Assembly;
            if (!stubType && (t.Attributes & TypeAttributes.Serializable) == 0) return all ? v : Skip;
            object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            CopyFields(v, copy, map, stubType);
            return copy;
        }
    }
}
