// Stand-in for the engine's Camera: perspective or orthographic projection between the world and
// the 810 x 1440 screen, in both directions, and screen rays.
using System;
using System.Linq;
using StandIn;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public bool orthographic;
        public float orthographicSize = 5;

        public static Camera main => Engine.sceneObjects
            .Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>Half the screen height over the view's half height at depth 1.</summary>
        float Scale(float depth) => orthographic
            ? Screen.height / 2f / orthographicSize
            : Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360) / depth;

        /// <summary>x and y in pixels, z the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = local.z;
            float s = Scale(orthographic || Math.Abs(depth) > 1e-6f ? depth : 1e-6f);
            return new Vector3(Screen.width / 2f + local.x * s, Screen.height / 2f + local.y * s, depth);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float depth = position.z;
            float s = Scale(orthographic || Math.Abs(depth) > 1e-6f ? depth : 1e-6f);
            Vector3 local = new Vector3((position.x - Screen.width / 2f) / s, (position.y - Screen.height / 2f) / s, depth);
            return transform.position + transform.rotation * local;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
            {
                Vector3 start = ScreenToWorldPoint(new Vector3(position.x, position.y, 0));
                return new Ray(start, transform.forward);
            }
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, 1));
            return new Ray(transform.position, far - transform.position);
        }
    }
}
