// Small replacement for the Sprite Slicer 2D asset (outside code): cuts a PolygonCollider2D outline in two.
using System.Collections.Generic;
using UnityEngine;

public static class SpriteSlicer2D
{
    public static void SliceSprite(Vector3 worldStart, Vector3 worldEnd, GameObject sprite, bool destroySlicedObject, int maxCutDepth, ref List<SpriteSlicer2DSliceInfo> slicedObjects)
    {
        Vector2[] points = sprite.GetComponent<PolygonCollider2D>().points;
        Vector3 origin = sprite.transform.position, start = worldStart - origin, line = worldEnd - worldStart;
        List<int> edges = new List<int>();
        List<float> cuts = new List<float>();
        for (int i = 0; i < points.Length; i++)
        {
            Vector3 edge = points[(i + 1) % points.Length] - (Vector3)points[i], toEdge = points[i] - start;
            float cross = line.x * edge.y - line.y * edge.x;
            float t = (toEdge.x * edge.y - toEdge.y * edge.x) / cross, u = (toEdge.x * line.y - toEdge.y * line.x) / cross;
            if (t >= 0 && t <= 1 && u >= 0 && u < 1)
            {
                edges.Add(i);
                cuts.Add(t);
            }
        }
        if (edges.Count != 2)
        {
            return;
        }

        // 切り口の二点で輪郭を二つに分ける
        Vector3 first = start + line * cuts[0], second = start + line * cuts[1];
        List<Vector2> one = new List<Vector2> { first }, other = new List<Vector2> { second };
        for (int i = edges[0] + 1; i <= edges[0] + points.Length; i++)
        {
            (i <= edges[1] ? one : other).Add(points[i % points.Length]);
        }
        one.Add(second);
        other.Add(first);

        SpriteSlicer2DSliceInfo info = new SpriteSlicer2DSliceInfo { SlicedObject = sprite };
        info.SliceEnterWorldPosition = worldStart + line * System.Math.Min(cuts[0], cuts[1]);
        info.SliceExitWorldPosition = worldStart + line * System.Math.Max(cuts[0], cuts[1]);
        foreach (List<Vector2> half in new[] { one, other })
        {
            GameObject piece = new GameObject(sprite.name + " piece");
            piece.transform.position = origin;
            piece.AddComponent<PolygonCollider2D>().points = half.ToArray();
            piece.AddComponent<Rigidbody2D>().gravityScale = sprite.GetComponent<Rigidbody2D>().gravityScale;
            piece.AddComponent<SpriteRenderer>().color = sprite.GetComponent<SpriteRenderer>().color;
            info.ChildObjects.Add(piece);
        }
        slicedObjects.Add(info);
        if (destroySlicedObject)
        {
            Object.Destroy(sprite);
        }
    }
}
