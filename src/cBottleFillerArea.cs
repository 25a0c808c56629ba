using UnityEngine;

public class cBottleFillerArea : MonoBehaviour
{
	// The area pieces around bottle filler tiles are art only; they are not rebuilt here.
	public void GenerateArea(cGameBoard board)
	{
	}
}
