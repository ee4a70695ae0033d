/*
 * Tells a destroyed Unity object, which compares equal to null, apart from a true null reference.
 */
using UnityEngine;

public static class GameObjectExtensions {
    public static bool IsDestroyed (this GameObject gameObject) {
        return gameObject == null && !ReferenceEquals(gameObject, null);
    }
}
