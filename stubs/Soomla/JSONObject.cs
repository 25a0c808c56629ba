// Stand-in for Soomla's JSONObject (the Soomla SDK is not in this build); see README.
using System.Collections.Generic;

public class JSONObject
{
	Dictionary<string, JSONObject> m_Fields = new Dictionary<string, JSONObject>();
	public float n;
	public bool IsNumber { get; private set; }

	public JSONObject()
	{
	}

	public JSONObject this[string name]
	{
		get
		{
			JSONObject field;
			m_Fields.TryGetValue(name, out field);
			return field;
		}
	}

	public bool HasField(string name)
	{
		return m_Fields.ContainsKey(name);
	}
}
