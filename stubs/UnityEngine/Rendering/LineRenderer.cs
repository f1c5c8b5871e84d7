// Stand-in for UnityEngine.LineRenderer (Unity engine, not available here): keeps its points, widths and colours;
// nothing is drawn.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The widths and colours are four separate fields here, whereas Unity's startWidth and
    /// endWidth edit a width curve, and startColor and endColor edit a colour gradient. In this
    /// stub, setting one never touches a curve or gradient.
    /// </summary>
    public sealed class LineRenderer : Renderer
    {
        [SerializeField] private Vector3[] m_Positions = { Vector3.zero, new Vector3(0f, 0f, 1f) };
        [SerializeField] private float m_StartWidth = 1f;
        [SerializeField] private float m_EndWidth = 1f;
        [SerializeField] private Color m_StartColor = Color.white;
        [SerializeField] private Color m_EndColor = Color.white;

        public int positionCount
        {
            get => m_Positions.Length;
            set
            {
                Vector3[] positions = new Vector3[Math.Max(0, value)];
                Array.Copy(m_Positions, positions, Math.Min(m_Positions.Length, positions.Length));
                m_Positions = positions;
            }
        }

        // Sets the first positionCount points (the count does not change), as Unity does.
        public void SetPositions(Vector3[] positions)
        {
            Array.Copy(positions, m_Positions, Math.Min(positions.Length, m_Positions.Length));
        }

        public Vector3 GetPosition(int index)
        {
            return m_Positions[index];
        }

        public float startWidth
        {
            get => m_StartWidth;
            set => m_StartWidth = value;
        }

        public float endWidth
        {
            get => m_EndWidth;
            set => m_EndWidth = value;
        }

        public Color startColor
        {
            get => m_StartColor;
            set => m_StartColor = value;
        }

        public Color endColor
        {
            get => m_EndColor;
            set => m_EndColor = value;
        }
    }
}
