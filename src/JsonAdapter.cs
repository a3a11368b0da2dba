/*
 * Static wrapper over Newtonsoft.Json; serialization always writes indented JSON.
 */
using System;
using Newtonsoft.Json;
public static class JsonAdapter
{
	public static T DeserializeObject<T>(string s)
	{
		return JsonConvert.DeserializeObject<T>(s);
	}

	public static String SerializeObject(object obj)
	{
		return JsonConvert.SerializeObject(obj, Formatting.Indented);
	}
}
