// Stand-in for the Unity engine's Java bridge (UnityEngine, Unity 4 API): a Java class is looked up
// by its full name among the classes loaded beside the engine, and its methods and static fields
// are reached by name, as JNI would reach them on the device.
using System;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine {
	public class AndroidJavaObject {
		readonly object target;
		readonly Type type;

		internal AndroidJavaObject(object target, Type type) {
			this.target = target;
			this.type = type;
		}

		public void Call(string methodName, params object[] args) {
			Invoke(methodName, args);
		}

		public ReturnType Call<ReturnType>(string methodName, params object[] args) {
			return (ReturnType)Invoke(methodName, args);
		}

		public FieldType GetStatic<FieldType>(string fieldName) {
			const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static;
			FieldInfo field = type.GetField(fieldName, flags);
			object value = field != null ? field.GetValue(null) : type.GetProperty(fieldName, flags).GetValue(null);
			if (typeof(FieldType) == typeof(AndroidJavaObject) && value != null && !(value is AndroidJavaObject)) {
				value = new AndroidJavaObject(value, value.GetType());
			}
			return (FieldType)value;
		}

		object Invoke(string methodName, object[] args) {
			MethodInfo m = type.GetMethod(methodName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
			if (m == null) throw new MissingMethodException(type.FullName, methodName);
			return m.Invoke(m.IsStatic ? null : target, args);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass(string className) : base(null, Find(className)) {
		}

		static Type Find(string className) {
			foreach (Assembly a in AssemblyLoadContext.GetLoadContext(typeof(AndroidJavaClass).Assembly).Assemblies) {
				Type t = a.GetType(className);
				if (t != null) return t;
			}
			throw new TypeLoadException("Java class not found: " + className);
		}
	}
}
