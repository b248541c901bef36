/*
 * Holds the game's drawing palette in static fields, so all code reads the same colours. The
 * fields are not readonly, so one assignment changes a colour program-wide.
 */
using System.Drawing;

namespace _52Pickup
{
    public struct colors
    {
        /// <summary>
        /// FromArgb takes alpha first, and 255 makes these custom colours fully opaque.
        /// </summary>
        public static Color backgroundColor = Color.FromArgb(255, 135, 206, 235);
        public static Color activeBoxBorder = Color.PaleGreen;
        public static Color inactiveBoxBorder = Color.LightBlue;
        public static Color activeBoxScoreBorder = Color.Yellow;
        /// <summary>
        /// The inactive borders and the inactive score box all share LightBlue.
        /// </summary>
        public static Color inactiveBoxScoreBorder = Color.LightBlue;
        public static Color activeBoxScore = Color.Yellow;
        public static Color inactiveBoxScore = Color.LightBlue;

        public static Color activeScoreLabel = Color.White;
        public static Color activeScoreNumber = Color.FromArgb(255, 255, 245, 0);
        public static Color inactiveScoreLabel = Color.White;
        public static Color inactiveScoreNumber = Color.FromArgb(255, 179, 219, 255);

        public static Color activePlayerLabel = Color.White;
        public static Color activePlayerName = Color.Yellow;

        public static Color highScoreToBeat = Color.White;
        public static Color lowScoreToBeat = Color.White;

        public static Color pileLabel = Color.White;
        public static Color pileName = Color.Yellow;
    }
}
