// Stand-in for Unity (UnityEngine): plain headless implementation, not the engine. An orthographic camera
// over the host's screen (HeadlessPlayer.SetScreen); it looks along its local +z.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [SerializeField] internal bool m_Orthographic = true;
        [SerializeField] internal float m_OrthographicSize = 5f;

        // Only the orthographic projection is implemented, whatever this says.
        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        // Half the view's height in world units.
        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float aspect
        {
            get { return (float)Engine.ScreenWidth / Engine.ScreenHeight; }
        }

        // Pixels (origin bottom-left); z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / Engine.ScreenWidth, position.y / Engine.ScreenHeight, position.z));
        }

        // 0..1 across the view (origin bottom-left); z is the distance in front of the camera.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * aspect;
            Vector3 local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            Transform t = transform;
            return t.position + t.rotation * local;
        }
    }
}
