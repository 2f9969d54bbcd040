// Plain stand-in for the Unity engine's physics (not the engine): bodies fall and land on solid
// boxes, triggers tell the scripts on both objects, and a ray finds boxes on its layers. Boxes don't turn.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum ForceMode2D { Impulse }

public struct LayerMask
{
    public int value;

    public static implicit operator int(LayerMask mask) => mask.value;
    public static implicit operator LayerMask(int value) => new LayerMask { value = value };
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;

    public Vector2 position { get => transform.position; set => transform.position = value; }

    // A body's mass is 1.
    public void AddForce(Vector2 force, ForceMode2D mode) => velocity += force;
}

public class Collider2D : Behaviour
{
    public bool isTrigger;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);

    public Bounds bounds => new Bounds(transform.position, size);
}

public class BoxCollider : Component
{
    public Vector3 size = Vector3.one;

    public Bounds bounds => new Bounds(transform.position, size);
}

public struct RaycastHit2D
{
    public Collider2D collider;
    public Vector2 normal;
    public float distance;

    public static implicit operator bool(RaycastHit2D hit) => hit.collider;
}

public static class Physics2D
{
    public static Vector2 gravity = new Vector2(0, -9.81f);

    internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

    // The nearest box on the mask's layers that the ray meets, triggers too; a box that holds the
    // origin is met there, facing back along the ray.
    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        RaycastHit2D hit = new RaycastHit2D { distance = distance };
        Vector3 d = ((Vector3)direction).normalized;
        foreach (BoxCollider2D box in Host.All<BoxCollider2D>())
        {
            Bounds b = box.bounds;
            var (x0, x1) = Slab(origin.x, d.x, b.min.x, b.max.x);
            var (y0, y1) = Slab(origin.y, d.y, b.min.y, b.max.y);
            float enter = Math.Max(x0, y0), exit = Math.Min(x1, y1);
            if ((1 << box.gameObject.layer & layerMask) == 0 || exit < 0 || enter > exit || enter > hit.distance)
                continue;
            Vector2 normal = enter <= 0 ? -d : x0 > y0 ? new Vector2(-Math.Sign(d.x), 0) : new Vector2(0, -Math.Sign(d.y));
            enter = Math.Max(enter, 0);
            hit = new RaycastHit2D { collider = box, normal = normal, distance = enter };
        }
        return hit;
    }

    // Where along the ray it is between min and max on one axis.
    static (float, float) Slab(float origin, float direction, float min, float max)
    {
        if (direction == 0)
            return origin > min && origin < max ? (float.NegativeInfinity, float.PositiveInfinity) : (float.PositiveInfinity, float.NegativeInfinity);
        float a = (min - origin) / direction, b = (max - origin) / direction;
        return (Math.Min(a, b), Math.Max(a, b));
    }

    // Boxes that only touch, or overlap by a rounding error, don't overlap.
    static bool Overlaps(Bounds a, Bounds b) =>
        a.min.x < b.max.x - 1e-4f && a.max.x > b.min.x + 1e-4f && a.min.y < b.max.y - 1e-4f && a.max.y > b.min.y + 1e-4f;

    internal static void Step()
    {
        float dt = Time.fixedDeltaTime;
        List<BoxCollider2D> boxes = Host.All<BoxCollider2D>();
        HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        foreach (Rigidbody2D body in Host.All<Rigidbody2D>())
        {
            body.velocity += gravity * dt;
            BoxCollider2D own = body.GetComponent<BoxCollider2D>();
            Move(body, own, boxes, new Vector2(body.velocity.x * dt, 0));
            Move(body, own, boxes, new Vector2(0, body.velocity.y * dt));
            foreach (BoxCollider2D box in boxes)
                if (own && box != own && (own.isTrigger || box.isTrigger) && Overlaps(own.bounds, box.bounds))
                    now.Add((own, box));
        }
        foreach (var (a, b) in now)
            if (!touching.Contains((a, b)))
                Tell(a, b, "OnTriggerEnter2D");
        foreach (var (a, b) in touching)
            if (!now.Contains((a, b)))
                Tell(a, b, "OnTriggerExit2D");
        touching.Clear();
        touching.UnionWith(now);
    }

    // Moves along one axis; on meeting a solid box the body is put back against it and stops on that axis.
    static void Move(Rigidbody2D body, BoxCollider2D own, List<BoxCollider2D> boxes, Vector2 step)
    {
        body.position += step;
        if (!own || own.isTrigger)
            return;
        foreach (BoxCollider2D box in boxes)
        {
            Bounds a = own.bounds, b = box.bounds;
            if (box == own || box.isTrigger || !Overlaps(a, b))
                continue;
            if (step.x != 0)
            {
                body.position += new Vector2(step.x > 0 ? b.min.x - a.max.x : b.max.x - a.min.x, 0);
                body.velocity.x = 0;
            }
            else
            {
                body.position += new Vector2(0, step.y > 0 ? b.min.y - a.max.y : b.max.y - a.min.y);
                body.velocity.y = 0;
            }
        }
    }

    static void Tell(BoxCollider2D a, BoxCollider2D b, string message)
    {
        Host.SendAll(a.gameObject, message, b);
        Host.SendAll(b.gameObject, message, a);
    }
}
