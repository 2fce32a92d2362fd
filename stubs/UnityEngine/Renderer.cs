// Stand-in for UnityEngine's Renderer and MeshRenderer (Unity 4 API subset used by the game). Draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material m_Material;

		// Like Unity, the first use gives this renderer its own copy of the shared material.
		public Material material
		{
			get { return m_Material ?? (m_Material = sharedMaterial != null ? new Material(sharedMaterial) : new Material((Shader)null)); }
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
