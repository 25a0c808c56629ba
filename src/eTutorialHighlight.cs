public enum eTutorialHighlight
{
	None = 0,
	Highlighted,
}
