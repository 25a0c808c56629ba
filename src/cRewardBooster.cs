public class cRewardBooster : cRewardBase
{
	public eBoosterType m_Type;
}
