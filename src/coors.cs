/*
 * Holds the screen layout as static values: line thickness, font sizes, and System.Drawing
 * rectangles given as x, y, width and height. The rectangles cover the play areas, the top console
 * and its labels, the drawer buttons and the front-page buttons. Like the palette, these are
 * mutable statics shared program-wide.
 */
using System.Drawing;

namespace _52Pickup
{
    public struct coors
    {
        public static int lineThickness = 3;
        public static int fontSize = 19;
        public static int dataFontSize = 19;

        /// <summary>
        /// Each trick box is 65 wide. The first spans x 5 to 70 and the second x 75 to 140, a
        /// 5-pixel gap, and both run from y 50 to 395.
        /// </summary>
        public static Rectangle trickbox1 = new Rectangle(5, 50, 65, 345);
        public static Rectangle trickbox2 = new Rectangle(75, 50, 65, 345);
        public static Rectangle scoreTrickbox1 = new Rectangle(5, 400, 80, 40);
        public static Rectangle scoreTrickbox2 = new Rectangle(80, 400, 80, 40);
        /// <summary>
        /// The discard pile spans x 5 to 800 and y 455 to 599, below the main pile, which covers x
        /// 155 to 785 and y 50 to 425.
        /// </summary>
        public static Rectangle discardPile = new Rectangle(5, 455, 795, 144);
        public static Rectangle pile = new Rectangle(155, 50, 630, 375);

        /// <summary>
        /// The console strip runs along the top from y 5 to 45 and ends at x 785, like the pile.
        /// Most of the label rectangles below fall within its height.
        /// </summary>
        public static Rectangle console = new Rectangle(5, 5, 780, 40);

        public static Rectangle pileNameLabel = new Rectangle(15, 10, 80, 26);
        public static Rectangle pileName = new Rectangle(90, 10, 190, 26);

        public static Rectangle scoreOnlyPlayerLabel = new Rectangle(210, 10, 70, 26);
        public static Rectangle scoreOnlyPlayer = new Rectangle(290, 11, 100, 30);

        public static Rectangle playerNameLabel = new Rectangle(380, 10, 80, 30);
        public static Rectangle playerName = new Rectangle(450, 10, 160, 30);
        
        /// <summary>
        /// Each player's label and score share one rectangle. Player 2's rectangle starts at x 476,
        /// where player 1's 146-pixel width ends.
        /// </summary>
        public static Rectangle scorePlayer1Label = new Rectangle(330, 1, 146, 23);
        public static Rectangle scorePlayer1 = new Rectangle(330, 1, 146, 23);
        public static Rectangle scorePlayer2Label = new Rectangle(476, 1, 146, 23);
        public static Rectangle scorePlayer2 = new Rectangle(476, 1, 146, 23);

        public static Rectangle topScoreLabel = new Rectangle(614, 10, 50, 26);
        public static Rectangle topScore = new Rectangle(715, 11, 93, 30);
        public static Rectangle onTheNet = new Rectangle(654, 12, 65, 15);
        public static Rectangle topScoreName = new Rectangle(660, 25, 120, 15);

        public static Rectangle playPhrase = new Rectangle(360, 300, 240, 40);

        /// <summary>
        /// The four drawer buttons stack at x 5, each 12 high and 15 apart, running from y 500 to
        /// 557.
        /// </summary>
        public static Rectangle btnPlayDrawer = new Rectangle(5, 500, 74, 12);
        public static Rectangle btnHighScoreDrawer = new Rectangle(5, 515, 74, 12);
        public static Rectangle btnInternetDrawer = new Rectangle(5, 530, 74, 12);
        public static Rectangle btnHelpDrawer = new Rectangle(5, 545, 74, 12);

        /// <summary>
        /// The drawer buttons are 150 by 50 at x 85, 240, 395 and 550, 5 pixels apart. The play,
        /// help, scores and internet groups reuse the same slots, so buttons in the same slot have
        /// identical rectangles.
        /// </summary>
        public static Rectangle drBtnRedeal = new Rectangle(85, 510, 150, 50);
        public static Rectangle drBtnNewDeal = new Rectangle(240, 510, 150, 50);
        public static Rectangle drBtnLayout = new Rectangle(395, 510, 150, 50);
        public static Rectangle drBtnExit = new Rectangle(550, 510, 150, 50);

        public static Rectangle drBtnTutorial = new Rectangle(85, 510, 150, 50);
        public static Rectangle drBtnHelp = new Rectangle(240, 510, 150, 50);
        public static Rectangle drBtnAbout = new Rectangle(395, 510, 150, 50);

        public static Rectangle drBtnLocalScores = new Rectangle(85, 510, 150, 50);
        public static Rectangle drBtnInternetScores = new Rectangle(240, 510, 150, 50);

        public static Rectangle drBtnSetupUser = new Rectangle(85, 510, 150, 50);
        public static Rectangle drBtnLogIn = new Rectangle(240, 510, 150, 50);
        public static Rectangle drBtnLogOut = new Rectangle(395, 510, 150, 50);
        public static Rectangle drBtnInternetStatus = new Rectangle(550, 510, 150, 50);

        /// <summary>
        /// The play button is larger, 150 by 75, and spans x 325 to 475, centred on x 400.
        /// </summary>
        public static Rectangle drBtnPlay = new Rectangle(325, 175, 150, 75);

        /// <summary>
        /// The front-page buttons form two columns of 150 by 50, at x 20 and x 624, stepping 55
        /// pixels down from y 290. The feedback button sits apart, above the right column at y 190.
        /// </summary>
        public static Rectangle drBtnFPLocalScores = new Rectangle(20, 290, 150, 50);
        public static Rectangle drBtnFPInternetScores = new Rectangle(20, 345, 150, 50);
        public static Rectangle drBtnFPChangePlayer = new Rectangle(20, 400, 150, 50);
        public static Rectangle drBtnFPCreatePlayer = new Rectangle(20, 455, 150, 50);
        public static Rectangle drBtnFPInternetStatus = new Rectangle(20, 510, 150, 50);

        public static Rectangle drBtnFPHelpTutorial = new Rectangle(624, 290, 150, 50);
        public static Rectangle drBtnFPHelpGamePlay = new Rectangle(624, 345, 150, 50);
        public static Rectangle drBtnFPHelpPlayPhrase = new Rectangle(624, 400, 150, 50);
        public static Rectangle drBtnFPHelpInternet = new Rectangle(624, 455, 150, 50);
        public static Rectangle drBtnFPHelpAbout = new Rectangle(624, 510, 150, 50);
        public static Rectangle drBtnFPFeedback = new Rectangle(624, 190, 150, 50);

        /// <summary>
        /// The eight layout buttons each have their own size and are set in two rows, starting near
        /// y 360 and near y 441.
        /// </summary>
        public static Rectangle drBtnFPLayoutFrame = new Rectangle(190, 360, 95, 61);
        public static Rectangle drBtnFPLayoutOverlap = new Rectangle(309, 368, 96, 54);
        public static Rectangle drBtnFPLayoutOriginal = new Rectangle(419, 378, 88, 44);
        public static Rectangle drBtnFPLayoutChessboard = new Rectangle(522, 360, 82, 61);
        public static Rectangle drBtnFPLayoutRandom = new Rectangle(190, 441, 97, 65);
        public static Rectangle drBtnFPLayoutTight = new Rectangle(316, 447, 81, 61);
        public static Rectangle drBtnFPLayoutClovers = new Rectangle(428, 442, 54, 66);
        public static Rectangle drBtnFPLayoutTracks = new Rectangle(513, 443, 91, 62);

        public static Rectangle drBtnFPPlayPhrase = new Rectangle(190, 290, 150, 50);

        public static Rectangle msgBox = new Rectangle(190, 360, 250, 200);
        public static Rectangle msgBoxYes = new Rectangle(190, 290, 50, 50);
        public static Rectangle msgBoxNo = new Rectangle(210, 290, 50, 50);

        public static Rectangle drBtnFPTutorialFirstTimeWindow = new Rectangle(325, 155, 150, 50);
        public static Rectangle drBtnFPCreatePlayerFirstTimeWindow = new Rectangle(325, 250, 150, 50);
        public static Rectangle drBtnFPPlayFirstTimeWindow = new Rectangle(325, 342, 150, 75);

        public static Rectangle aboutLinkMine = new Rectangle(251, 195, 327, 20);
        public static Rectangle aboutLinkSponsor = new Rectangle(251, 285, 327, 20);
        public static Rectangle aboutLinkScores = new Rectangle(251, 365, 327, 20);
        public static Rectangle helpOnlineLink = new Rectangle(624, 265, 150, 20);

    }
}
