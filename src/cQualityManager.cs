using UnityEngine;

public class cQualityManager : MonoBehaviour
{


    // Use this for initialization
    void Start()
    {
        // Passing true also applies expensive changes such as anti-aliasing.
        QualitySettings.SetQualityLevel(1, /*applyExpensiveChanges*/true);

        // actually turns off complex shaders visually
        Shader.globalMaximumLOD = 501;

        // sometimes the phones can't decide if they can do 60fps or not - so we might just always cap to 30fps
        Application.targetFrameRate = 30;
    }
		

}
