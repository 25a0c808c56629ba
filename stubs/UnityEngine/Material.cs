// Stand-in for Unity's Material (the engine is not in this build); see README. Draws nothing.
namespace UnityEngine
{
	public class Material : Object
	{
		public Texture mainTexture;

		public Material(Shader shader)
		{
		}

		public bool HasProperty(string propertyName)
		{
			return true;
		}

		public void SetColor(string propertyName, Color color)
		{
		}

		public void SetFloat(string propertyName, float value)
		{
		}

		public void SetTexture(string propertyName, Texture texture)
		{
		}
	}
}
