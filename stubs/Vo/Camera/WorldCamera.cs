// Stand-in for the maker's framework Vo (not published): WorldCamera (global namespace), the rig that wraps the
// scene camera. The rig's position is the point looked at on the world plane (z = 0); the camera sits
// cameraDist behind it (a child of the rig, looking along +z), moved by the shaker's offset.
using UnityEngine;

public class WorldCamera : VoSingleton<WorldCamera>
{
    public Camera camera;
    public float cameraDist = 1000f;

    public CameraShaker shaker { get; } = new CameraShaker();

    public Vector3 position
    {
        get => transform.position;
        set => transform.position = value;
    }

    public override void Awake()
    {
        base.Awake();
        if (camera == null)
        {
            camera = GetComponentInChildren<Camera>();
        }
        PlaceCamera();
    }

    // The point on the world plane under the screen point (pixels).
    public Vector3 GetWorldPos(Vector2 screenPoint)
    {
        return camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, cameraDist));
    }

    private void LateUpdate()
    {
        shaker.Advance(Time.deltaTime);
        PlaceCamera();
    }

    private void PlaceCamera()
    {
        if (camera != null && camera.transform != transform)
        {
            camera.transform.localPosition = new Vector3(shaker.offset.x, shaker.offset.y, -cameraDist);
        }
    }
}
