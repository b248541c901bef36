/*
 * Declares one drawing hook taking graphics, a point and a bitmap by ref.
 */
using System.Drawing;


namespace _52Pickup
{
    public interface AlterationInterface
    {
        void DrawAlteration(Graphics p_g, Point p_point, ref Bitmap p_bitmap);
    }
}
