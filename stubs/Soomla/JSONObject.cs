// Stand-in for Soomla's JSONObject (the Soomla SDK is not in this build); see README.
// Objects and numbers, as the sync state holds them; System.Text.Json reads the text.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
	Dictionary<string, JSONObject> m_Fields = new Dictionary<string, JSONObject>();
	public List<string> keys = new List<string>();
	public float n;
	public bool IsNumber { get; private set; }

	public JSONObject()
	{
	}

	public JSONObject(float number)
	{
		n = number;
		IsNumber = true;
	}

	public JSONObject(string text) : this(JsonDocument.Parse(text).RootElement)
	{
	}

	JSONObject(JsonElement element)
	{
		if (element.ValueKind == JsonValueKind.Number)
		{
			n = element.GetSingle();
			IsNumber = true;
		}
		else if (element.ValueKind == JsonValueKind.Object)
		{
			foreach (JsonProperty property in element.EnumerateObject())
			{
				AddField(property.Name, new JSONObject(property.Value));
			}
		}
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

	public void AddField(string name, JSONObject value)
	{
		if (!m_Fields.ContainsKey(name))
		{
			keys.Add(name);
		}
		m_Fields[name] = value;
	}

	public void AddField(string name, int value)
	{
		AddField(name, new JSONObject(value));
	}
}
