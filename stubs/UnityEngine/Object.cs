// Stand-in for UnityEngine's Object: name, Instantiate (hierarchy copy), deferred Destroy, FindObjectOfType, destroyed == null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = !a, bNull = !b;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == o as Object; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		public static Object Instantiate(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject go = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree(go, null, map);
			copy.name = go.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyComponent((Component)pair.Key, (Component)pair.Value, map);
			// Outside a Tick the copies wake next frame; Unity calls Awake before Instantiate
			// returns.
			EngineHost.AwakeTree(copy);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_Active = src.m_Active;
			Transform s = src.transform, t = go.transform;
			map[src] = go;
			map[s] = t;
			t.m_LocalPosition = parent == null ? s.position : s.m_LocalPosition;
			t.m_LocalRotation = parent == null ? s.rotation : s.m_LocalRotation;
			t.m_LocalScale = s.m_LocalScale;
			if (parent != null) t.SetParentRaw(parent);
			foreach (Component c in src.m_Components)
				if (!(c is Transform))
				{
					var cc = (Component)Activator.CreateInstance(c.GetType(), true);
					cc.m_GameObject = go;
					go.m_Components.Add(cc);
					map[c] = cc;
				}
			foreach (Transform child in s.m_Children)
				CloneTree(child.gameObject, t, map);
			return go;
		}

		static void CopyComponent(Component src, Component dst, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType)
			{
				CopyFields(t, src, dst, map);
				if (t.Assembly == typeof(Object).Assembly)
					foreach (PropertyInfo p in t.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
						if (p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0 && IsSerializable(p.PropertyType))
							p.SetValue(dst, CopyValue(p.GetValue(src), map));
			}
		}

		static void CopyFields(Type t, object src, object dst, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			object mapped;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object) return map.TryGetValue(v, out mapped) ? mapped : v;
			Type t = v.GetType();
			if (t.IsArray)
			{
				var a = (Array)v;
				var c = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map), i);
				return c;
			}
			if (v is IList)
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object o in (IList)v) l.Add(CopyValue(o, map));
				return l;
			}
			object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			for (Type b = t; b != typeof(object); b = b.BaseType) CopyFields(b, v, n, map);
			return n;
		}

		public static void Destroy(Object obj) { if (obj) EngineHost.s_DestroyQueue.Add(obj); }
		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in EngineHost.s_Objects)
				if (go.IsLive && go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) found.Add(go);
					foreach (Component c in go.m_Components) if (type.IsInstanceOfType(c)) found.Add(c);
				}
			return found.ToArray();
		}
	}

	public class MissingReferenceException : Exception
	{
		public MissingReferenceException(string message) : base(message) { }
	}
}
