/*
 * Attribute<T> reads an attribute from a type, member, parameter or object. GetTypes caches, per
 * attribute, the loaded types that declare it directly. Refresh empties that cache so the next
 * call rescans, and RequireAssembly records an assembly and then refreshes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml.Serialization;

public static class TypeHelper {
	public static T Attribute<T>(this Type tp) where T: Attribute {
		return System.Attribute.GetCustomAttribute(tp, typeof(T)) as T;
	}
	
	/// <summary>
	/// Never returns null: when no attribute is found it returns a new default T. A Type argument
	/// takes the MemberInfo branch.
	/// </summary>
	public static T Attribute<T>(this object o) where T: Attribute, new() {
		if(o is MemberInfo) {
			var t = (o as MemberInfo).GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
			if(t==null) t = new T();
			return t;
		}
		if(o is ParameterInfo) {
			var t = (o as ParameterInfo).GetCustomAttributes(typeof(T), false).FirstOrDefault() as T;
			if(t==null) t = new T();
			return t;
		}
		var tt = o.GetType().Attribute<T>();
		if(tt==null) tt = new T();
		return tt;
	}
}

public class TypesSerialize {

	static Dictionary<Type, List<Type>> _types=new Dictionary<Type, List<Type>>();
	
	static Dictionary<Assembly, bool> _requiredAssemblies=new Dictionary<Assembly, bool>();
	
	public static List<Type> GetTypes(Type attribute) {
		if(_types.ContainsKey(attribute)) return _types[attribute];

		// Scans every type in every loaded assembly once per attribute; inherit false counts only
		// attributes declared on the type itself.
		_types[attribute]=AppDomain.CurrentDomain.GetAssemblies().SelectMany(asm => asm.GetTypes()).Where(tp => tp.IsDefined(attribute, false)).ToList();
		
		return _types[attribute];
	}
	
	public static void RequireAssembly(Assembly asm) {
		_requiredAssemblies[asm]=true;
		Refresh();
	}
	
	public static void Refresh() {
		_types=new Dictionary<Type, List<Type>>();
	}
				
}
