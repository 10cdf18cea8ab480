// Stand-in for the Unity engine: Camera, with a plain projection (looks along its +z; renders nothing).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// A camera: perspective (vertical fieldOfView) or orthographic, looking along its transform's forward;
    /// screen points are pixels of the screen (or of its target texture), (0,0) at the bottom left.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        private static readonly List<Camera> Cameras = new List<Camera>();

        private float aspectValue = -1f;

        private Camera()
        {
            Cameras.RemoveAll(c => c.isDestroyed);
            Cameras.Add(this);
        }

        public float fieldOfView { get; set; } = 60f;

        public bool orthographic { get; set; }

        public float orthographicSize { get; set; } = 5f;

        public float nearClipPlane { get; set; } = 0.3f;

        public float depth { get; set; }

        public RenderTexture targetTexture { get; set; }

        /// <summary>Width over height: of the target texture or the screen, unless set.</summary>
        public float aspect
        {
            get { return aspectValue > 0f ? aspectValue : (float)pixelWidth / pixelHeight; }
            set { aspectValue = value; }
        }

        public int pixelWidth
        {
            get { return targetTexture != null ? targetTexture.width : Screen.width; }
        }

        public int pixelHeight
        {
            get { return targetTexture != null ? targetTexture.height : Screen.height; }
        }

        /// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
        public static Camera main
        {
            get
            {
                return Cameras.FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera"));
            }
        }

        /// <summary>Renders nothing.</summary>
        public void Render()
        {
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = orthographic ? orthographicSize : Math.Abs(local.z) * HalfTan();
            if (halfHeight < 1E-8f)
            {
                return new Vector3(0.5f, 0.5f, local.z);
            }
            return new Vector3(0.5f + local.x / (halfHeight * aspect) * 0.5f, 0.5f + local.y / halfHeight * 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// <summary>The world point at the viewport point, z units in front of the camera.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = orthographic ? orthographicSize : position.z * HalfTan();
            Vector3 local = new Vector3((position.x - 0.5f) * 2f * halfHeight * aspect, (position.y - 0.5f) * 2f * halfHeight,
                position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        /// <summary>The ray from the near plane through the viewport point.</summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            if (orthographic)
            {
                return new Ray(near, transform.forward);
            }
            Vector3 far = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        private float HalfTan()
        {
            return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
        }
    }
}
