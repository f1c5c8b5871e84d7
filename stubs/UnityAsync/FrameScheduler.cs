// Stand-in for UnityAsync's FrameScheduler (UnityAsync package, not available here): the point of the frame at
// which a wait resumes. This frame loop has no physics simulation step (Physics2D answers its queries from the
// colliders' current poses), so the point after physics is the update slot, like Update.
namespace UnityAsync
{
    public enum FrameScheduler
    {
        Update,
        AfterPhysics
    }
}
