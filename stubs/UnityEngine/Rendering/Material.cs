// Stand-in for UnityEngine.Material (Unity engine, not available here): a shader and the property values set on
// it; nothing is drawn.
namespace UnityEngine
{
    /// <summary>
    /// The shader is only held and never consulted, so values are stored whatever properties it
    /// declares. color gives white until _Color is set, through color or SetColor.
    /// </summary>
    public class Material : Object
    {
        private static readonly int s_Color = Shader.PropertyToID("_Color");

        [SerializeField] private Shader m_Shader;
        private readonly MaterialProperties m_Properties = new MaterialProperties();

        public Material(Shader shader)
        {
            m_Shader = shader;
        }

        public Material(Material source)
        {
            m_Shader = source.m_Shader;
            m_Properties.CopyFrom(source.m_Properties);
            name = source.name;
        }

        private Material()
        {
        }

        public Shader shader
        {
            get => m_Shader;
            set => m_Shader = value;
        }

        public Color color
        {
            get => m_Properties.Has(s_Color) ? m_Properties.Get<Color>(s_Color) : Color.white;
            set => m_Properties.Set(s_Color, value);
        }

        public void SetFloat(string name, float value) => m_Properties.Set(Shader.PropertyToID(name), value);

        public void SetFloat(int nameID, float value) => m_Properties.Set(nameID, value);

        public void SetColor(string name, Color value) => m_Properties.Set(Shader.PropertyToID(name), value);

        public void SetColor(int nameID, Color value) => m_Properties.Set(nameID, value);

        internal void CopyPropertiesFrom(Material source) => m_Properties.CopyFrom(source.m_Properties);
    }
}
