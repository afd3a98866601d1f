/*
 * Compile-time constant false; every check of IS_MIUI sees a fixed value.
 */
using UnityEngine;

public class Define {
    public const bool IS_MIUI = false;
}
