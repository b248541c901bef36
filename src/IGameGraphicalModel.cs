/*
 * Pairs an int place with a HooverShading side: NONE, LEFT or RIGHT.
 */
namespace _52Pickup
{
    public enum HooverShading
    {
        NONE = 0,
        LEFT = 1,
        RIGHT = 2
    };

    public struct HooverShaderData
    {
        public int whiPlace;
        public HooverShading whiSide;
    }
}
