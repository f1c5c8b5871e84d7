// Stand-in for UnityEngine.MaterialPropertyBlock (Unity engine, not available here): per-renderer property
// overrides; a renderer keeps a copy of the block given to SetPropertyBlock.
namespace UnityEngine
{
    /// <summary>
    /// Values are kept with the type they were set with. GetVector therefore gives Vector4.zero for
    /// an id that was set with SetColor or SetFloat, just as for an id never set.
    /// </summary>
    public sealed class MaterialPropertyBlock
    {
        internal readonly MaterialProperties m_Properties = new MaterialProperties();

        public bool isEmpty => m_Properties.Count == 0;

        public void Clear() => m_Properties.Clear();

        public void SetFloat(string name, float value) => m_Properties.Set(Shader.PropertyToID(name), value);

        public void SetFloat(int nameID, float value) => m_Properties.Set(nameID, value);

        public void SetColor(string name, Color value) => m_Properties.Set(Shader.PropertyToID(name), value);

        public void SetColor(int nameID, Color value) => m_Properties.Set(nameID, value);

        public void SetVector(string name, Vector4 value) => m_Properties.Set(Shader.PropertyToID(name), value);

        public void SetVector(int nameID, Vector4 value) => m_Properties.Set(nameID, value);

        public Vector4 GetVector(string name) => m_Properties.Get<Vector4>(Shader.PropertyToID(name));

        public Vector4 GetVector(int nameID) => m_Properties.Get<Vector4>(nameID);

        public void SetTexture(string name, Texture value) => m_Properties.Set(Shader.PropertyToID(name), value);

        public void SetTexture(int nameID, Texture value) => m_Properties.Set(nameID, value);
    }
}
