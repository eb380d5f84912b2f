/// <summary>
/// A FallableObject steps through these in order and never goes back.
/// </summary>
public enum FallableObjectState
{
    SAFE,
    FALLING,
    BROKEN
}
