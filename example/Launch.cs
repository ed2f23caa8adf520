using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// A fresh launch of the app: the game's static fields go back to their first values, as when the
/// process starts. Runs in one process (the tests) start their game this way.
/// </summary>
public static class Launch
{
	static List<KeyValuePair<FieldInfo, object>> first;

	public static void FreshStatics()
	{
		if (first == null)
		{
			first = new List<KeyValuePair<FieldInfo, object>>();
			foreach (var type in typeof(AppManager).Assembly.GetTypes())
			{
				// The game's own classes; the add-on stand-ins clear themselves on Host.onReset.
				if (type.Namespace != null && type.Namespace != "HeroController" || type.ContainsGenericParameters) continue;
				RuntimeHelpers.RunClassConstructor(type.TypeHandle);
				foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral || f.IsInitOnly) continue;
					object value = f.GetValue(null);
					// A collection its initializer left empty starts empty again: kept as its type alone.
					if (value is ICollection && !(value is Array) && ((ICollection)value).Count == 0) value = value.GetType();
					first.Add(new KeyValuePair<FieldInfo, object>(f, value));
				}
			}
			return;
		}
		foreach (var pair in first)
		{
			object value = pair.Value;
			if (value is Type && pair.Key.FieldType != typeof(Type)) value = Activator.CreateInstance((Type)value);
			pair.Key.SetValue(null, value);
		}
	}
}
