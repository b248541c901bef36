/*
 * Collects fixed configuration as compile-time constants: file names for scores, images, the deal
 * list and server scripts, plus the minimum window size, card size and motion rates. PILE_IDS
 * numbers the piles a card can sit in, and AOActiveData holds the start and destination piles, the
 * places and the card of the move in progress, with static per-pile counts shared by every
 * instance. Because these values are const, they are copied into each caller at compile time, so
 * changing one means rebuilding the code that reads it.
 */
using System.Xml.Serialization;

namespace _52Pickup
{
    public class GameSetup
    {
        // score files
        public const string scoreFileLocal = "scores.xml";
        public const string scoreFileNet = "scores-net.xml";
        // icons and buttons
        public const string scoreDigitsBMP = "trick-scores-1.png";
        public const string bottomHillBMP = "hills-1.png";
        public const string bottomHillOverlapBMP = "hills-2.png";
        public const string darkSkyBMP = "dark-sky-1.png";
        public const string rainbowBMP = "rainbow.png";
        public const string topPanelBMP = "top-panel.png";
        public const string mousePointerBMP = "mouse-pointer.png";
        public const string tutorialBackgroundBMP = "tutorial-background.png";
        // artwork
        public const string moreEnjoyableBMP = "more-enjoyable-text.png";
        public const string pickupTitleBMP = "52-pickup-title-logo.png";
        // DrawerButton graphics
        public const string changeUserBMP = "btn-change-player.png";
        public const string setNewUserBMP = "btn-create-player.png";
        /// <summary>
        /// Holds the same file as drbtnLayoutBMP, so the two must change together to keep showing
        /// the same image.
        /// </summary>
        public const string layoutBMP = "btn-layout.png";
        public const string drbtnPlayBMP = "btn-play.png";
        public const string playInternetBMP = "play_internet.png";
        public const string noXBMP = "no_x.png";
        public const string yesCheckBMP = "yes_check.png";
        public const string drbtnPlayDrawerBMP = "btn-play-drawer.png";
        public const string drbtnHighsDrawerBMP = "btn-high-score-drawer.png";
        public const string drbtnInternetDrawerBMP = "btn-internet-drawer.png";
        public const string drbtnHelpDrawerBMP = "btn-help-drawer.png";
        public const string drbtnRedealBMP = "btn-redeal.png";
        public const string drbtnNewDealBMP = "btn-new-deal.png";
        public const string drbtnLayoutBMP = "btn-layout.png";
        /// <summary>
        /// drbtnExitBMP has no matching field in GameImages, unlike its neighbours.
        /// </summary>
        public const string drbtnExitBMP = "btn-exit.png";
        public const string drbtnQuitGameBMP = "btn-quit-game.png";
        public const string drbtnLocalHighsBMP = "btn-local-scores.png";
        public const string drbtnInternetHighsBMP = "btn-internet-scores.png";
        public const string drbtnHelpTutorialBMP = "btn-help-tutorial.png";
        public const string drbtnHelpAboutBMP = "btn-help-about.png";
        public const string drbtnHelpGamePlayBMP = "btn-help-game-play.png";
        public const string drbtnHelpInternetBMP = "btn-help-internet.png";
        public const string drbtnHelpPlayPhraseBMP = "btn-help-play-phrase.png";
        public const string drbtnFPFeedbackBMP = "btn-feedback.png";
        public const string drbtnCreatePlayerBMP = "btn-create-player.png";
        public const string drbtnChangePlayerBMP = "btn-change-player.png";
        public const string drbtnLogInBMP = "btn-log-in.png";
        public const string drbtnLogOutBMP = "btn-log-out.png";
        public const string drbtnInternetStatusBMP = "btn-internet-status.png";
        public const string drbtnFPPlayPhraseBMP = "btn-play-phrase.png";
        public const string drbtnFPLayoutFrameBMP = "layout-frame-icon.png";
        public const string drbtnFPLayoutOverlapBMP = "layout-overlap-icon.png";
        public const string drbtnFPLayoutOriginalBMP = "layout-original-icon.png";
        public const string drbtnFPLayoutChessboardBMP = "layout-chessboard-icon.png";
        public const string drbtnFPLayoutRandomBMP = "layout-random-icon.png";
        public const string drbtnFPLayoutTightBMP = "layout-tight-icon.png";
        public const string drbtnFPLayoutCloversBMP = "layout-clovers-icon.png";
        public const string drbtnFPLayoutTracksBMP = "layout-tracks-icon.png";
        // message box buttons
        public const string msgboxbtnYesBMP = "btn-yes.png";
        public const string msgboxbtnNoBMP = "btn-no.png";
        // deal list
        public const string pileFile = "pilelist.txt";
        // script files
        public const string net_gethighscores_CGIFile = "gethighscores.pl";
        public const string net_sethighscore_CGIFile = "sethighscore.pl";
        public const string net_feedbackInGame_CGIFile = "feedbackInGame.pl";
        // setup values for basic game frame
        public const int minimalWindowSizeX = 800;
        public const int minimalWindowSizeY = 600;
        /// <summary>
        /// Cards are 65 wide by 90 high, so an 800-wide window fits at most 12 cards side by side
        /// (12 × 65 = 780).
        /// </summary>
        public const int cardWidth = 65;
        public const int cardHeight = 90;
        public const int cardSpeed = 1200;
        /// <summary>
        /// swipeSpeed is 2.5 times cardSpeed (3000 / 1200).
        /// </summary>
        public const int swipeSpeed = 3000;
        public const int FPS = 32;
        // the date after which the application shall not be able to run
        public const string expiryDate = "";
    }

    public class PILE_IDS
    {                                  // side view of implicit state
                                       //
        public const int pileCount = 5; //
        /// <summary>
        /// Ids run from 0 through 5, so a six-slot array indexed by id, as in AOActiveData, needs
        /// no offset.
        /// </summary>
        public const int none = 0;     //              ooo    =  none
        public const int pile = 1;     //  temporary   ooo    =  pile 
        public const int leftTrick = 2;//              xox    =  left trick
        public const int rightTrick = 3;//             oxo    =  right trick
        public const int discard = 4;  //            oooxxx   =  discard
        public const int source = 5;
    }


    /// <summary>
    /// A start and a destination pile, plus a place in each, identify one move; Clear returns those
    /// fields and card to their defaults between moves.
    /// </summary>
    public class AOActiveData
    {
        //  data stored here is the data used by the current action at runtime.
        public ScreenPositions startPile;
        public ScreenPositions destPile;
        public int placeInStartPile;
        public int placeInDestPile;
        public int card;
        /// <summary>
        /// Static, so every AOActiveData shares these counts; each array is indexed by a PILE_IDS
        /// value from 0 to 5.
        /// </summary>
        public static int[] pileStartRefCount = new int[6];
        public static int[] pileEndRefCount = new int[6];

        /// <summary>
        /// Resets only the per-move fields; the static count arrays keep their values, so the
        /// counts persist across moves.
        /// </summary>
        public void Clear()
        {
            startPile = null;
            destPile = null;
            placeInDestPile = 0;
            placeInStartPile = 0;
            card = 0;
        }
    }

}
