// Stand-in for the Unity engine's 2D physics: bodies fall with gravity, forces accelerate them,
// solid circles are pushed out of boxes and bounce, and triggers send their enter and stay messages.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public enum ForceMode2D { Force }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public float gravityScale = 1;
        public bool isKinematic;
        internal Vector2 force;

        public void AddForce(Vector2 force, ForceMode2D mode) {
            this.force = this.force + force;
        }
    }

    public class PhysicsMaterial2D : Object {
        public float bounciness;
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;
        public Vector2 offset;
        public PhysicsMaterial2D sharedMaterial;

        internal Vector2 centre {
            get {
                Vector3 scale = transform.localScale;
                return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
            }
        }

        internal bool inPlay {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public class CircleCollider2D : Collider2D {
        public float radius = 0.5f;

        internal float worldRadius {
            get { return radius * Math.Max(Math.Abs(transform.localScale.x), Math.Abs(transform.localScale.y)); }
        }

        /// <summary>
        /// The shortest way out of another collider: the unit normal pointing from it to this
        /// circle's centre, and how deep this circle lies in it (zero or less when apart).
        /// </summary>
        internal float depthIn(Collider2D other, out Vector2 normal) {
            Vector2 c = centre;
            Vector2 from;
            if (other is BoxCollider2D) {
                BoxCollider2D box = (BoxCollider2D)other;
                Vector2 half = box.halfSize;
                Vector2 bc = box.centre;
                from = new Vector2(Math.Clamp(c.x, bc.x - half.x, bc.x + half.x), Math.Clamp(c.y, bc.y - half.y, bc.y + half.y));
                if (from.x == c.x && from.y == c.y) {
                    // The centre is inside the box: leave by the nearest side.
                    float dx = half.x - Math.Abs(c.x - bc.x);
                    float dy = half.y - Math.Abs(c.y - bc.y);
                    normal = dx < dy ? new Vector2(Math.Sign(c.x - bc.x) >= 0 ? 1 : -1, 0) : new Vector2(0, Math.Sign(c.y - bc.y) >= 0 ? 1 : -1);
                    return worldRadius + Math.Min(dx, dy);
                }
            } else {
                from = other.centre;
            }
            Vector2 d = c - from;
            float distance = d.magnitude;
            float reach = worldRadius + (other is CircleCollider2D ? ((CircleCollider2D)other).worldRadius : 0);
            normal = distance > 1e-6f ? d * (1 / distance) : new Vector2(0, 1);
            return reach - distance;
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        internal Vector2 halfSize {
            get { return new Vector2(Math.Abs(size.x * transform.localScale.x) / 2, Math.Abs(size.y * transform.localScale.y) / 2); }
        }

        /// <summary>
        /// Added to an object with a mesh, the box takes the mesh's bounds as its size.
        /// </summary>
        internal override void onAdded() {
            MeshFilter filter = gameObject.GetComponent<MeshFilter>();
            if (filter != null && filter.mesh != null) {
                size = filter.mesh.boundsSize;
            }
        }
    }

    internal static class Physics {
        private const float GRAVITY = -9.81f;
        private const int SUBSTEPS = 4;
        /// <summary>
        /// A contact slower than this does not bounce, so a body can come to rest.
        /// </summary>
        private const float BOUNCE_THRESHOLD = 1f;
        /// <summary>
        /// Colliders this close count as touching.
        /// </summary>
        private const float CONTACT_SLOP = 0.01f;

        private static Dictionary<Rigidbody2D, HashSet<Collider2D>> contacts = new Dictionary<Rigidbody2D, HashSet<Collider2D>>();

        internal static void step(float dt) {
            List<Collider2D> colliders = new List<Collider2D>();
            List<Rigidbody2D> bodies = new List<Rigidbody2D>();
            foreach (GameObject go in GameObject.scene) {
                if (go.activeInHierarchy) {
                    colliders.AddRange(go.GetComponents<Collider2D>());
                    Rigidbody2D body = go.GetComponent<Rigidbody2D>();
                    if (body != null) {
                        bodies.Add(body);
                    }
                }
            }
            foreach (Rigidbody2D body in bodies) {
                HashSet<Collider2D> now = new HashSet<Collider2D>();
                if (!body.isKinematic) {
                    move(body, colliders, dt, now);
                } else {
                    gather(body, colliders, now);
                }
                body.force = new Vector2(0, 0);
                touch(body, now);
            }
        }

        /// <summary>
        /// Moves the body in substeps; a trigger contact in any of them counts in this frame.
        /// </summary>
        private static void move(Rigidbody2D body, List<Collider2D> colliders, float dt, HashSet<Collider2D> now) {
            body.velocity = body.velocity + new Vector2(body.force.x / body.mass, GRAVITY * body.gravityScale + body.force.y / body.mass) * dt;
            for (int n = 0; n < SUBSTEPS; n++) {
                body.transform.position = body.transform.position + (Vector3)(body.velocity * (dt / SUBSTEPS));
                foreach (CircleCollider2D circle in body.gameObject.GetComponents<CircleCollider2D>()) {
                    if (circle.isTrigger || !circle.enabled) {
                        continue;
                    }
                    foreach (Collider2D other in colliders) {
                        if (other is BoxCollider2D && !other.isTrigger && other.inPlay && other.gameObject != body.gameObject) {
                            Vector2 normal;
                            float depth = circle.depthIn(other, out normal);
                            if (depth > 0) {
                                body.transform.position = body.transform.position + (Vector3)(normal * depth);
                                bounce(body, normal, circle.sharedMaterial);
                            }
                        }
                    }
                }
                gather(body, colliders, now);
            }
        }

        private static void bounce(Rigidbody2D body, Vector2 normal, PhysicsMaterial2D material) {
            float into = body.velocity.x * normal.x + body.velocity.y * normal.y;
            if (into < 0) {
                float bounciness = (material != null && -into > BOUNCE_THRESHOLD) ? material.bounciness : 0;
                body.velocity = body.velocity - normal * ((1 + bounciness) * into);
            }
        }

        /// <summary>
        /// Adds the colliders in a contact in which either collider is a trigger.
        /// </summary>
        private static void gather(Rigidbody2D body, List<Collider2D> colliders, HashSet<Collider2D> now) {
            foreach (CircleCollider2D own in body.gameObject.GetComponents<CircleCollider2D>()) {
                if (!own.enabled) {
                    continue;
                }
                foreach (Collider2D other in colliders) {
                    Vector2 normal;
                    if (other.gameObject != body.gameObject && other.inPlay && (own.isTrigger || other.isTrigger)
                        && own.depthIn(other, out normal) >= -CONTACT_SLOP) {
                        now.Add(other);
                    }
                }
            }
        }

        /// <summary>
        /// A contact sends OnTriggerEnter2D to the body's scripts when it starts and
        /// OnTriggerStay2D while it lasts.
        /// </summary>
        private static void touch(Rigidbody2D body, HashSet<Collider2D> now) {
            HashSet<Collider2D> before;
            if (!contacts.TryGetValue(body, out before)) {
                before = new HashSet<Collider2D>();
            }
            contacts[body] = now;
            foreach (Collider2D other in now) {
                if (body.gameObject.activeInHierarchy && other.inPlay) {
                    send(body.gameObject, before.Contains(other) ? "OnTriggerStay2D" : "OnTriggerEnter2D", other);
                }
            }
        }

        private static void send(GameObject go, string message, Collider2D other) {
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>()) {
                if (script.enabled) {
                    script.send(message, other);
                }
            }
        }
    }
}
