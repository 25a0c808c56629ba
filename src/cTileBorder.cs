using UnityEngine;

public class cTileBorder : MonoBehaviour
{
	// The border meshes around the board are art only; they are not rebuilt here.
	public void GenerateBorder(cGameBoard board)
	{
	}
}
