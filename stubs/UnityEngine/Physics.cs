/*
 * Stand-in for the Unity engine (not rebuilt): bodies and colliders. The host moves the bodies and
 * tells a car when its position enters or leaves a collider's box.
 */
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public Vector3 centerOfMass;

        public void AddForce(Vector3 force) => velocity += force / mass * Time.deltaTime;
    }

    public class Collider : Component
    {
        public bool isTrigger;
        /// <summary>The box round the object's position.</summary>
        public Vector3 size;
    }

    public class Collision
    {
        public GameObject gameObject;

        public Collision(GameObject gameObject) => this.gameObject = gameObject;
    }

    public class WheelCollider : Collider
    {
        public float steerAngle;
        public float motorTorque;

        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            pos = transform.position;
            quat = transform.rotation;
        }
    }
}
