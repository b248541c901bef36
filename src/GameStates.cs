namespace _52Pickup
{
    public enum GameStates
    {
        /// <summary>
        /// This is zero, so an unassigned GameStates field reads as JUST_OPENED.
        /// </summary>
        JUST_OPENED = 0,
        SWIPING,
        DEALING,
        PLAYING,
        GAME_ENDING,
        GAME_OVER,
        GAME_CLOSING,
        TUTORIAL,
        NOT_PLAYING,
        /// <summary>
        /// EXPIRED displays the program expiry notice.
        /// </summary>
        EXPIRED

    }
}
