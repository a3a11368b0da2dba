// Stand-in for Unity's Camera: plain projection values and an identity mapping between screen and world.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        private float m_OrthographicSize = 5f;

        [SerializeField]
        private float m_Aspect = (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.SceneObjects())
                {
                    if (go.m_destroyed || !go.activeInHierarchy || !go.CompareTag("MainCamera"))
                    {
                        continue;
                    }
                    foreach (Component component in go.m_components)
                    {
                        Camera camera = component as Camera;
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }

        public float aspect
        {
            get { return m_Aspect; }
            set { m_Aspect = value; }
        }

        /// <summary>
        /// Unlike Unity, ignores the camera's transform and projection: screen x and y become world
        /// x and y, cast from z -1000 along +z.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, position.y, -1000f), Vector3.forward);
        }
    }
}
