/// <summary>
/// Serializable pairing of an integer limit with a game text type.
/// </summary>
[System.Serializable]
public class ComboSetting
{
	public int m_Limit;
	public cGameTextManager.eTextTypes m_Text;
}
