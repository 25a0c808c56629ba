// Stand-in for Unity's Graphic (the engine is not in this build); see README.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		static Material s_DefaultMaterial;

		public Color color = Color.white;
		Material m_Material;

		public virtual Material material
		{
			get
			{
				if (m_Material != null)
				{
					return m_Material;
				}
				if (s_DefaultMaterial == null)
				{
					s_DefaultMaterial = new Material((Shader)null);
				}
				return s_DefaultMaterial;
			}
			set { m_Material = value; }
		}

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		public virtual void SetAllDirty()
		{
		}
	}
}
