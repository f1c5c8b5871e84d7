using UnityEngine;
using Vo;

namespace BeastBreaker.DebugTools
{
    /// <summary>
    /// A cheat shown as a button by the DebugToolViewController. A plain tool runs Execute when clicked;
    /// a toggle runs Execute when turned on, then Update every frame until it is turned off.
    /// </summary>
    public abstract class DebugTool
    {
        protected readonly DebugToolViewController viewController;

        public abstract string name { get; }

        public abstract bool isToggle { get; }

        public DebugTool(DebugToolViewController viewController)
        {
            this.viewController = viewController;
        }

        public virtual void Execute()
        {
        }

        public virtual void Update()
        {
        }

        /// <summary>
        /// True when the left mouse button went down this frame and the pointer is not over the UI.
        /// </summary>
        protected bool IsMouseClicked()
        {
            return Input.GetMouseButtonDown(0) && !VoInput.IsOverlappingCanvas(Input.mousePosition);
        }
    }
}
