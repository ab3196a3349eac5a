// Stand-in for the Unity engine's rendering side: camera, screen, renderers, meshes, materials,
// textures, sprites and fonts. Nothing is drawn; the host reads these to show the screen as text.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public class Camera : Behaviour {
        public float orthographicSize = 5;

        /// <summary>
        /// The first camera of the scene that is active.
        /// </summary>
        public static Camera main {
            get {
                foreach (GameObject go in GameObject.scene) {
                    Camera camera = go.GetComponent<Camera>();
                    if (camera != null && go.activeInHierarchy) {
                        return camera;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Screen pixels, origin at the bottom left, to world units of this orthographic camera; z is
        /// the distance from the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            float half_width = orthographicSize * Screen.width / Screen.height;
            Vector3 camera = transform.position;
            return new Vector3(camera.x + (position.x / Screen.width * 2 - 1) * half_width,
                camera.y + (position.y / Screen.height * 2 - 1) * orthographicSize, camera.z + position.z);
        }
    }

    public static class Screen {
        public static int width;
        public static int height;
        public static int sleepTimeout;
    }

    public static class SleepTimeout {
        public const int NeverSleep = -1;
    }

    public class Texture : Object {}

    public class Texture2D : Texture {}

    public class Sprite : Object {
        public Texture2D texture;
    }

    public class Font : Object {}

    public class Material : Object {
        public Color color = Color.white;
        public Vector2 mainTextureScale = new Vector2(1, 1);
    }

    public class Renderer : Component {
        public bool enabled = true;
        public int sortingOrder;
        public string sortingLayerName = "Default";
        private Material shared_material;
        private bool own_material;

        /// <summary>
        /// The first read gives the renderer its own copy of the shared material, as the engine does.
        /// </summary>
        public Material material {
            get {
                if (!own_material && shared_material != null) {
                    shared_material = (Material)shared_material.copyObject();
                    own_material = true;
                }
                return shared_material;
            }
            set {
                shared_material = value;
                own_material = false;
            }
        }
    }

    public class SpriteRenderer : Renderer {
        public Sprite sprite;
    }

    public class MeshRenderer : Renderer {}

    public class LineRenderer : Renderer {
        public Vector3[] positions = new Vector3[0];

        public void SetVertexCount(int count) {
            Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position) {
            positions[index] = position;
        }
    }

    public class MeshFilter : Component {
        public Mesh mesh;
    }

    public class Mesh : Object {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Vector3[] normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];

        public int vertexCount {
            get { return vertices.Length; }
        }

        public void Optimize() {}

        /// <summary>
        /// Each vertex gets the normalized sum of the normals of the triangles that use it.
        /// </summary>
        public void RecalculateNormals() {
            normals = new Vector3[vertices.Length];
            for (int n = 0; n + 2 < triangles.Length; n += 3) {
                Vector3 v0 = vertices[triangles[n]];
                Vector3 face = Vector3.Cross(vertices[triangles[n + 1]] - v0, vertices[triangles[n + 2]] - v0).normalized;
                for (int m = 0; m < 3; m++) {
                    normals[triangles[n + m]] = normals[triangles[n + m]] + face;
                }
            }
            for (int n = 0; n < normals.Length; n++) {
                normals[n] = normals[n].normalized;
            }
        }

        internal Vector2 boundsSize {
            get {
                if (vertices.Length == 0) {
                    return new Vector2(0, 0);
                }
                float min_x = float.MaxValue, max_x = float.MinValue, min_y = float.MaxValue, max_y = float.MinValue;
                foreach (Vector3 v in vertices) {
                    min_x = Math.Min(min_x, v.x);
                    max_x = Math.Max(max_x, v.x);
                    min_y = Math.Min(min_y, v.y);
                    max_y = Math.Max(max_y, v.y);
                }
                return new Vector2(max_x - min_x, max_y - min_y);
            }
        }
    }
}
