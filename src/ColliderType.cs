namespace CommonEnum
{
    /// <summary>
    /// The kind of collider that AutoRotate and RotateObj add to themselves.
    /// </summary>
    public enum ColliderType
    {
        Box,
        Sphere,
        Capsule,
        Mesh,
        Wheel,
        Terrain
    }
}
