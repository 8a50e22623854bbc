// Plain stand-in for Unity's 2D physics written for this project, not Unity's code: bodies move by
// velocity or MovePosition, axis-aligned boxes report the overlaps that begin, rays hit boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public enum RigidbodyType2D
{
    Dynamic,
    Kinematic
}

public class Rigidbody2D : Component
{
    public Vector2 velocity;
    public RigidbodyType2D bodyType;
    private Vector2? target;

    public Vector2 position
    {
        get => transform.position;
        set => transform.position = value;
    }

    public void MovePosition(Vector2 position) => target = position;

    internal void Step()
    {
        // There is no gravity and no push-back, so bodies glide through walls and each other, and
        // bodyType changes nothing. In Unity, dynamic bodies fall and are stopped by colliders.
        position = target ?? position + velocity * Time.fixedDeltaTime;
        target = null;
    }
}

public class BoxCollider2D : Component
{
    public Vector2 size = new(1f, 1f);
    public bool isTrigger;
}

public struct ContactPoint2D
{
    public Vector2 normal;
}

public class Collision2D
{
    public GameObject gameObject;
    public ContactPoint2D[] contacts;
}

public struct RaycastHit2D
{
    public BoxCollider2D collider;
}

public static class Physics2D
{
    internal static readonly HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
    {
        RaycastHit2D hit = new();
        float nearest = float.MaxValue;
        Vector2 d = direction.normalized;
        foreach (BoxCollider2D box in StandIn.Components().OfType<BoxCollider2D>())
        {
            Vector2 centre = box.transform.position;
            float enter = 0f;
            float exit = distance;
            if ((layerMask & (1 << box.gameObject.layer)) != 0
                && Slab(origin.x - centre.x, d.x, box.size.x / 2f, ref enter, ref exit)
                && Slab(origin.y - centre.y, d.y, box.size.y / 2f, ref enter, ref exit)
                && enter < nearest)
            {
                nearest = enter;
                hit.collider = box;
            }
        }
        return hit;
    }

    internal static void Step()
    {
        StandIn.Components().OfType<Rigidbody2D>().ToList().ForEach(body => body.Step());
        // Trigger boxes are left out, so OnTriggerEnter2D never fires here, unlike Unity.
        List<BoxCollider2D> boxes = StandIn.Components().OfType<BoxCollider2D>().Where(box => !box.isTrigger).ToList();
        HashSet<(BoxCollider2D, BoxCollider2D)> before = new(touching);
        touching.Clear();
        for (int i = 0; i < boxes.Count; i++)
        {
            for (int j = i + 1; j < boxes.Count; j++)
            {
                BoxCollider2D a = boxes[i];
                BoxCollider2D b = boxes[j];
                Vector2 gap = b.transform.position - a.transform.position;
                // Sizes ignore the transform's scale, which Unity applies to colliders.
                float overlapX = (a.size.x + b.size.x) / 2f - Math.Abs(gap.x);
                float overlapY = (a.size.y + b.size.y) / 2f - Math.Abs(gap.y);
                if (overlapX > 0f && overlapY > 0f && (a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                    && touching.Add((a, b)) && !before.Contains((a, b)))
                {
                    Vector2 normal = overlapX < overlapY ? new Vector2(-Math.Sign(gap.x), 0f) : new Vector2(0f, -Math.Sign(gap.y));
                    Collide(a, b, normal);
                    Collide(b, a, normal * -1f);
                }
            }
        }
    }

    private static void Collide(BoxCollider2D self, BoxCollider2D other, Vector2 normal)
    {
        Collision2D collision = new() { gameObject = other.gameObject, contacts = new[] { new ContactPoint2D { normal = normal } } };
        self.gameObject.components.ToList().ForEach(c => StandIn.Send(c, "OnCollisionEnter2D", collision));
    }

    private static bool Slab(float start, float direction, float half, ref float enter, ref float exit)
    {
        if (direction == 0f)
        {
            return start >= -half && start <= half;
        }
        float first = (-half - start) / direction;
        float second = (half - start) / direction;
        enter = Mathf.Max(enter, Math.Min(first, second));
        exit = Math.Min(exit, Mathf.Max(first, second));
        return enter <= exit;
    }
}
