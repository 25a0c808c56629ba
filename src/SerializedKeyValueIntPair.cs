/// <summary>
/// A pair of ints marked serializable so that Unity can store it in serialized fields and lists.
/// </summary>
[System.Serializable]
public class SerializedKeyValueIntPair
{
	public int Key;
	public int Value;
}
