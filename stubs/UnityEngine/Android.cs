// A stand-in for the phone (Android through Unity's Java bridge): each call is printed and recorded
// with its class, method and arguments, and nothing else is done. A value asked for is a reference
// that names where it came from.
using System.Linq;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		readonly string reference;

		public AndroidJavaObject(string className, params object[] args)
		{
			reference = $"new {className}({List(args)})";
			Engine.Record("phone: " + reference);
		}

		internal AndroidJavaObject(string reference, bool quiet) { this.reference = reference; }

		public void Call(string methodName, params object[] args) { Engine.Record($"phone: {this}.{methodName}({List(args)})"); }

		public T Call<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return Value<T>($"{this}.{methodName}({List(args)})");
		}

		public T CallStatic<T>(string methodName, params object[] args) { return Call<T>(methodName, args); }

		public T GetStatic<T>(string fieldName) { return Value<T>($"{this}.{fieldName}"); }

		public override string ToString() { return reference; }

		static string List(object[] args) { return string.Join(", ", args.Select(a => a?.ToString())); }

		static T Value<T>(string reference)
		{
			if (typeof(T) == typeof(string))
				return (T)(object)reference;
			return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(reference, true) : default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className, true) { }
	}
}
