/// <summary>
/// Padding as screen fractions: top and bottom of the height, left and right of the width.
/// </summary>
public struct FloatPadding
{
    public float top;
    public float bottom;
    public float left;
    public float right;

    public FloatPadding(float top, float bottom, float left, float right)
    {
        this.top = top;
        this.bottom = bottom;
        this.left = left;
        this.right = right;
    }
}
