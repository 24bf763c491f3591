/*
 * Extension helpers that detect a destroyed GameObject, activate only live objects and
 * bounds-check a list index.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameObjectUtils {

    public static bool IsDestroyed(this GameObject gameObject) {
        // Unity's overloaded == treats a destroyed object as null while the C# reference is still
        // set, so both checks together mean destroyed.
        return (gameObject == null && !object.ReferenceEquals(gameObject, null));
    }

    public static void SafeSetActive(this GameObject gameObject, bool flag) {
        if (gameObject.IsDestroyed() == false) {
            gameObject.SetActive(flag);
        }
    }

    public static bool IsValidIndex<T>(this List<T> list, int index) {
        // With Count 3, indices 0 to 2 pass and 3 fails.
        if (index < 0 || index >= list.Count) {
            return false;
        }

        return true;
    }
}
