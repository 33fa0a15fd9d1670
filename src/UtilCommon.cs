using System;
using System.Reflection;

namespace UtilCommon
{
	/// <summary>
	/// ColumnType codes OracleProject.ParseDB stores; they are the ColumnTypesOracle numbers the
	/// SMTDB column writers switch on.
	/// </summary>
	public class DB_ColumnType
	{
		public const int Number = 0, Binary = 1, OLEObject = 2, Double = 3, Text = 4, LongInteger = 5,
			Raw = 6, DateTime = 8;
	}

	/// <summary>
	/// Creates and drives the types of an assembly that is loaded by name at run time, so that
	/// the library needs no compile-time reference to it. The constructor throws when the
	/// assembly cannot be loaded.
	/// </summary>
	public class DynInvoker
	{
		private Assembly assembly;
		private string assemblyName;

		public DynInvoker(string assemblyName)
		{
			this.assemblyName = assemblyName;
			assembly = Assembly.Load(assemblyName);
		}

		/// <summary>
		/// Creates "&lt;assembly&gt;.Client.&lt;typeName&gt;" with the constructor that fits ctorArgs.
		/// </summary>
		public object CreateInstance(string typeName, params object[] ctorArgs)
		{
			Type type = assembly.GetType(assemblyName + ".Client." + typeName, true);
			return Activator.CreateInstance(type, ctorArgs);
		}

		public static T safeCastTo<T>(object obj)
		{
			return obj is T ? (T)obj : default(T);
		}

		public static object InvokeMethod(object target, string methodName, params object[] args)
		{
			try
			{
				return target.GetType().InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance,
					null, target, args ?? new object[0]);
			}
			catch (TargetInvocationException ex)
			{
				throw ex.InnerException;
			}
		}

		public static T GetProperty<T>(object target, string propertyName)
		{
			return (T)FindProperty(target.GetType(), propertyName, null).GetValue(target, null);
		}

		/// <summary>
		/// Reads the property whose type is typeName, where a derived class hides a base
		/// property of the same name with another type.
		/// </summary>
		public object GetProperty(object target, string propertyName, string typeName)
		{
			return FindProperty(target.GetType(), propertyName, typeName).GetValue(target, null);
		}

		public static void SetProperty(object target, string propertyName, object value)
		{
			FindProperty(target.GetType(), propertyName, null).SetValue(target, value, null);
		}

		public object GetEnumValueByName(string enumTypeName, string valueName)
		{
			return Enum.Parse(assembly.GetType(enumTypeName, true), valueName);
		}

		// The most derived public instance property of that name (and type, when given).
		private static PropertyInfo FindProperty(Type type, string propertyName, string typeName)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				{
					if (p.Name == propertyName && (typeName == null || p.PropertyType.FullName == typeName))
						return p;
				}
			}
			throw new MissingMemberException(type.FullName, propertyName);
		}
	}
}
