/*
 * Small helpers for screen picking, a 2D segment crossing test, listing layer names and random
 * success rolls.
 */
using System.Collections.Generic;
using UnityEngine;

public static class UnityUtils
{
    public static GameObject PickObject(Vector2 screenPos, int layer = -1)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPos);

        RaycastHit hit;

        if (layer != -1)
        {
            // A value other than -1 is used as Physics.Raycast's layer mask, and the ray is
            // limited to 500 units. Without it, the ray is unlimited and uses the default layers.
            return Physics.Raycast(ray, out hit, 500, layer) ? hit.collider.gameObject : null;
        }

        return Physics.Raycast(ray, out hit) ? hit.collider.gameObject : null;
    }

    public static bool CheckIntersection(Vector3 a1, Vector3 a2, Vector3 b1, Vector3 b2)
    {
        // Cross-product signs in the XY plane; z is ignored. The test is strict, so touching or
        // collinear segments give false. For example, (0,0)-(2,2) and (0,2)-(2,0) give -4·4 and
        // 4·(-4), which means they cross.
        var f1 = (b2.x - b1.x) * (a1.y - b1.y) - (b2.y - b1.y) * (a1.x - b1.x);
        var f2 = (b2.x - b1.x) * (a2.y - b1.y) - (b2.y - b1.y) * (a2.x - b1.x);
        var f3 = (a2.x - a1.x) * (b1.y - a1.y) - (a2.y - a1.y) * (b1.x - a1.x);
        var f4 = (a2.x - a1.x) * (b2.y - a1.y) - (a2.y - a1.y) * (b2.x - a1.x);

        return (f1 * f2 < 0) && (f3 * f4 < 0);
    }

    public static IList<string> GetLayers()
    {
        var result = new List<string>(10);

        // Covers all 32 Unity layers, so a layer's number is its index in the list.
        for (int i = 0; i < 32; i++)
        {
            string layer = LayerMask.LayerToName(i);
            result.Add(layer);
        }

        return result;
    }
    
    public static bool RandomSuccess(float successChance)
    {
        // Random.Range includes both ends here, so a chance of 0 never succeeds and any chance
        // above 1 always does.
        var chance = Random.Range(0, 1.0f);
        return chance < successChance;
    }
}
