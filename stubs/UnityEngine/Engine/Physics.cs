// Stand-in for Unity's colliders: components that are switched on and off; there is no physics.
namespace UnityEngine
{
    public class Collider : Component { public bool enabled { get; set; } = true; }
    public sealed class BoxCollider : Collider { }
    public class Collider2D : Behaviour { }
    public sealed class BoxCollider2D : Collider2D { }
}
