// UnityScript/Boo runtime replacement (Boo.Lang, Boo.Lang.Runtime, UnityScript.Lang): the late
// binding, conversions and collections that code compiled from UnityScript calls, written from
// those calls. Members are found by reflection on the runtime type, public or not.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;

namespace Boo.Lang
{
	public class Hash : Hashtable { }
}

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;

		static MemberInfo Member(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, Any | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
				if (m != null) return m;
			}
			throw new MissingMemberException(type.Name, name);
		}

		internal static object GetProperty(object target, string name)
		{
			MemberInfo m = Member(target.GetType(), name);
			return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
		}

		public static object SetProperty(object target, string name, object value)
		{
			MemberInfo m = Member(target.GetType(), name);
			if (m is FieldInfo f) f.SetValue(target, value = Coerce(value, f.FieldType));
			else { var p = (PropertyInfo)m; p.SetValue(target, value = Coerce(value, p.PropertyType)); }
			return value;
		}

		static bool IsNumber(object o) { return o is int || o is long || o is float || o is double || o is short || o is byte || o is decimal; }

		// How far an argument is from a parameter type: 0 exact, then widening, then narrowing.
		static int Distance(object arg, Type type)
		{
			if (arg == null) return type.IsValueType ? -1 : 1;
			if (arg.GetType() == type) return 0;
			if (type.IsInstanceOfType(arg)) return 1;
			if (IsNumber(arg) && (type == typeof(float) || type == typeof(double))) return 2;
			if (IsNumber(arg) && (type == typeof(int) || type == typeof(long))) return arg is int || arg is long || arg is short || arg is byte ? 2 : 3;
			return -1;
		}

		public static object Invoke(object target, string name, object[] args)
		{
			Type type = target as Type ?? target.GetType();
			BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | (target is Type ? BindingFlags.Static : BindingFlags.Instance) | BindingFlags.FlattenHierarchy;
			MethodInfo best = null;
			int bestScore = int.MaxValue;
			foreach (var m in type.GetMethods(flags).Where(m => m.Name == name && !m.IsGenericMethodDefinition))
			{
				var ps = m.GetParameters();
				if (ps.Length != args.Length) continue;
				int score = 0;
				for (int i = 0; i < ps.Length && score >= 0; i++)
				{
					int d = Distance(args[i], ps[i].ParameterType);
					score = d < 0 ? -1 : score + d;
				}
				if (score >= 0 && score < bestScore) { best = m; bestScore = score; }
			}
			if (best == null) throw new MissingMethodException(type.Name, name);
			var ps2 = best.GetParameters();
			object[] converted = args.Select((a, i) => Coerce(a, ps2[i].ParameterType)).ToArray();
			try { return best.Invoke(target is Type ? null : target, converted); }
			catch (TargetInvocationException ex) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
		}

		// Indexes the value itself (an empty name) or the named member of it.
		public static object GetSlice(object target, string name, object[] args)
		{
			object value = string.IsNullOrEmpty(name) ? target : GetProperty(target, name);
			if (value is IList list) return list[UnboxInt32(args[0])];
			return Invoke(value, "get_Item", args);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			if (IsNumber(lhs) && IsNumber(rhs))
			{
				double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
				switch (operatorName)
				{
					case "op_GreaterThan": return a > b;
					case "op_LessThan": return a < b;
					case "op_GreaterThanOrEqual": return a >= b;
					case "op_LessThanOrEqual": return a <= b;
				}
				double r = operatorName == "op_Addition" ? a + b : operatorName == "op_Subtraction" ? a - b
					: operatorName == "op_Multiply" ? a * b : operatorName == "op_Division" ? a / b
					: throw new MissingMethodException("operator", operatorName);
				if (lhs is double || rhs is double) return r;
				if (lhs is float || rhs is float) return (float)r;
				// Results with neither a float nor a double operand come back as int, so long or
				// decimal operands are narrowed and 7 / 2 gives 3; Boo's own runtime keeps a long
				// result as long.
				return (int)r;
			}
			Type owner = lhs != null && lhs.GetType().GetMethods().Any(m => m.Name == operatorName) ? lhs.GetType() : rhs.GetType();
			return Invoke(owner, operatorName, new[] { lhs, rhs });
		}

		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs is UnityEngine.Object || rhs is UnityEngine.Object)
				return (lhs == null || lhs is UnityEngine.Object) && (rhs == null || rhs is UnityEngine.Object) && (UnityEngine.Object)lhs == (UnityEngine.Object)rhs;
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static bool ToBool(object value)
		{
			if (value is UnityEngine.Object o) return o;
			if (value is bool b) return b;
			if (IsNumber(value)) return Convert.ToDouble(value) != 0;
			return value != null;
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null) return toType.IsValueType ? Activator.CreateInstance(toType) : null;
			if (toType.IsInstanceOfType(value)) return value;
			if (IsNumber(value) && toType.IsPrimitive) return Convert.ChangeType(value, toType);
			if (toType.IsArray && value is IEnumerable items)
			{
				var list = items.Cast<object>().ToList();
				var array = Array.CreateInstance(toType.GetElementType(), list.Count);
				for (int i = 0; i < list.Count; i++) array.SetValue(Coerce(list[i], toType.GetElementType()), i);
				return array;
			}
			throw new InvalidCastException(value.GetType().Name + " to " + toType.Name);
		}

		public static bool UnboxBoolean(object value) { return (bool)value; }
		public static int UnboxInt32(object value) { return Convert.ToInt32(value); }
		public static float UnboxSingle(object value) { return Convert.ToSingle(value); }
		public static double UnboxDouble(object value) { return Convert.ToDouble(value); }
	}
}

namespace UnityScript.Lang
{
	// UnityScript's growable list.
	public class Array : IEnumerable
	{
		readonly ArrayList items = new ArrayList();

		public Array() { }
		public Array(params object[] values) { items.AddRange(values); }

		public int length { get { return items.Count; } }
		public object this[int index] { get { return items[index]; } set { items[index] = value; } }

		public int push(object value) { return items.Add(value) + 1; }
		public int Push(object value) { return push(value); }
		// An empty array pops nothing, as in JavaScript.
		public object pop()
		{
			if (items.Count == 0) return null;
			object last = items[items.Count - 1];
			items.RemoveAt(items.Count - 1);
			return last;
		}
		public object Pop() { return pop(); }

		public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
	}

	public static class Extensions
	{
		public static int get_length(this System.Array array) { return array.Length; }
	}

	public static class UnityRuntimeServices
	{
		public static readonly IEnumerator EmptyEnumerator = new object[0].GetEnumerator();

		// A call that returns IEnumerator on a script runs as a coroutine, as UnityScript does.
		public static object Invoke(object target, string name, object[] args, Type scriptBaseType)
		{
			object result = Boo.Lang.Runtime.RuntimeServices.Invoke(target, name, args);
			if (result is IEnumerator e && target is UnityEngine.MonoBehaviour mb) return mb.StartCoroutine_Auto(e);
			return result;
		}

		public static object GetProperty(object target, string name) { return Boo.Lang.Runtime.RuntimeServices.GetProperty(target, name); }

		public static IEnumerator GetEnumerator(object obj) { return ((IEnumerable)obj).GetEnumerator(); }

		// Writes a changed loop value back into its collection; nothing to write for a transform's
		// children.
		public static void Update(IEnumerator enumerator, object newValue) { }

		public abstract class ValueTypeChange
		{
			public abstract void Propagate();
		}

		public class MemberValueTypeChange : ValueTypeChange
		{
			readonly object target, value;
			readonly string member;
			public MemberValueTypeChange(object target, string member, object value)
			{
				this.target = target;
				this.member = member;
				this.value = value;
			}
			// Only a value type needs writing back; a reference was changed in place.
			public override void Propagate()
			{
				if (value is ValueType) Boo.Lang.Runtime.RuntimeServices.SetProperty(target, member, value);
			}
		}

		public static void PropagateValueTypeChanges(ValueTypeChange[] changes)
		{
			foreach (var change in changes) change.Propagate();
		}
	}
}
