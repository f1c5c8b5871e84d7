// Stand-in for UnityEngine.Renderer (Unity engine, not available here): what every renderer keeps (enabled,
// material, property block); nothing is drawn.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        [SerializeField] private Material m_Material;
        private MaterialPropertyBlock m_PropertyBlock;
        private bool m_MaterialInstanced;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public Material sharedMaterial
        {
            get => m_Material;
            set
            {
                m_Material = value;
                m_MaterialInstanced = false;
            }
        }

        // This renderer's own copy of its material (made on first use, as Unity does).
        public Material material
        {
            get
            {
                if (!m_MaterialInstanced && m_Material != null)
                {
                    m_Material = new Material(m_Material) { name = m_Material.name + " (Instance)" };
                    m_MaterialInstanced = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_MaterialInstanced = true;
            }
        }

        // The renderer keeps a copy of the block's values.
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_PropertyBlock = null;
                return;
            }
            m_PropertyBlock ??= new MaterialPropertyBlock();
            m_PropertyBlock.m_Properties.CopyFrom(properties.m_Properties);
        }
    }
}
