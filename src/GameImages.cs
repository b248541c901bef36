/*
 * Groups the game's bitmaps as public fields on one object, so drawing code can share a single
 * holder for every image. Nothing here loads, assigns or disposes them, and each field stays null
 * until code outside the class sets it.
 */
using System.Drawing;

namespace _52Pickup
{
    public class GameImages
    {
        /// <summary>
        /// Unlike most fields here, highScoreBackground and trickScoreDigits have no GameSetup
        /// constant of the same name; the digits most nearly match scoreDigitsBMP.
        /// </summary>
        public Bitmap highScoreBackground;
        public Bitmap trickScoreDigits;
        /// <summary>
        /// An array rather than one bitmap; its length is fixed wherever it is created, not here.
        /// </summary>
        public Bitmap[] cardImages;
        public Bitmap bottomHillBMP;
        public Bitmap bottomHillOverlapBMP;
        public Bitmap topPanelBMP;
        public Bitmap darkSkyBMP;
        public Bitmap mousePointerBMP;
        public Bitmap tutorialBackgroundBMP;
        public Bitmap moreEnjoyableBMP;
        public Bitmap pickupTitleBMP;
        public Bitmap rainbowBMP;
        /// <summary>
        /// layoutBMP and drbtnLayoutBMP are separate fields, though the GameSetup constants with
        /// those names both hold btn-layout.png.
        /// </summary>
        public Bitmap layoutBMP;
        public Bitmap tutorialBMP;
        public Bitmap drbtnPlayBMP;
        public Bitmap playInternetBMP;
        public Bitmap noXBMP;
        public Bitmap yesCheckBMP;
        public Bitmap drbtnPlayDrawerBMP;
        public Bitmap drbtnHighsDrawerBMP;
        public Bitmap drbtnInternetDrawerBMP;
        public Bitmap drbtnHelpDrawerBMP;
        public Bitmap drbtnRedealBMP;
        public Bitmap drbtnNewDealBMP;
        public Bitmap drbtnLayoutBMP;
        public Bitmap drbtnQuitGameBMP;
        public Bitmap drbtnLocalHighsBMP;
        public Bitmap drbtnInternetHighsBMP;
        public Bitmap drbtnHelpTutorialBMP;
        public Bitmap drbtnHelpAboutBMP;
        public Bitmap drbtnHelpGamePlayBMP;
        public Bitmap drbtnHelpInternetBMP;
        public Bitmap drbtnHelpPlayPhraseBMP;
        public Bitmap drbtnFPFeedbackBMP;
        public Bitmap drbtnCreatePlayerBMP;
        public Bitmap drbtnChangePlayerBMP;
        public Bitmap drbtnLogInBMP;
        public Bitmap drbtnLogOutBMP;
        public Bitmap drbtnInternetStatusBMP;
        public Bitmap drbtnFPPlayPhraseBMP;
        public Bitmap drbtnFPLayoutFrameBMP;
        public Bitmap drbtnFPLayoutOverlapBMP;
        public Bitmap drbtnFPLayoutOriginalBMP;
        public Bitmap drbtnFPLayoutChessboardBMP;
        public Bitmap drbtnFPLayoutRandomBMP;
        public Bitmap drbtnFPLayoutTightBMP;
        public Bitmap drbtnFPLayoutCloversBMP;
        public Bitmap drbtnFPLayoutTracksBMP;
        public Bitmap msgboxbtnYesBMP;
        public Bitmap msgboxbtnNoBMP;
    }
}
