// Small working replacement for UnitySerializer: an object's type name and public properties as
// JSON, written and read by the LitJson package.
using System;
using System.IO;
using LitJson;

namespace Serialization
{
	public static class UnitySerializer
	{
		public static string JSONSerialize(object item)
		{
			JsonData data = JsonMapper.ToObject(JsonMapper.ToJson(item));
			JsonData wrapper = new JsonData();
			wrapper["type"] = item.GetType().AssemblyQualifiedName;
			wrapper["value"] = data;
			return wrapper.ToJson();
		}

		public static object JSONDeserialize(Stream input)
		{
			JsonData wrapper = JsonMapper.ToObject(new StreamReader(input).ReadToEnd());
			return JsonMapper.ToObject(wrapper["value"].ToJson(), Type.GetType((string)wrapper["type"]));
		}
	}
}
