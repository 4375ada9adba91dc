// Small working replacement for UnitySerializer: an object's type name and public properties as
// JSON, written and read by the LitJson package.
using System;
using System.IO;
using System.Reflection;
using LitJson;

namespace Serialization
{
	public static class UnitySerializer
	{
		public static string JSONSerialize(object item)
		{
			JsonWriter writer = new JsonWriter();
			writer.WriteObjectStart();
			writer.WritePropertyName("type");
			writer.Write(item.GetType().AssemblyQualifiedName);
			writer.WritePropertyName("value");
			writer.WriteObjectStart();
			foreach (PropertyInfo p in item.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
			{
				writer.WritePropertyName(p.Name);
				JsonMapper.ToJson(p.GetValue(item), writer);
			}
			writer.WriteObjectEnd();
			writer.WriteObjectEnd();
			return writer.ToString();
		}

		public static object JSONDeserialize(Stream input)
		{
			JsonData wrapper = JsonMapper.ToObject(new StreamReader(input).ReadToEnd());
			return JsonMapper.ToObject(wrapper["value"].ToJson(), Type.GetType((string)wrapper["type"]));
		}
	}
}
