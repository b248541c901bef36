/*
 * Draws every visual of the 52 Pickup game into an inherited off-screen buffer. This covers a
 * cached scenery background, the info console with layout name, player, top score and score, the
 * trick scores, pile highlights and hover shading, and overlays such as the tutorial pages, help
 * panels, about box and first-time screen. Most drawing uses a fixed 800 by 600 layout;
 * CenterScene shifts and clips the buffer's Graphics so that layout sits centred on larger
 * surfaces, while DrawBackground lifts the clip to paint the whole surface. Score figures are
 * rendered once into bitmaps by the Make methods and then copied by the Draw methods, so a score
 * change shows only after its bitmap is remade. Shared state is read from the static GameStatus,
 * coors and colors values.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace _52Pickup
{
    /// <summary>
    /// Everything here draws through bufferG.Graphics, so calls only affect what is on screen once
    /// the buffer itself is presented. The base class receives the card images by reference.
    /// </summary>
    public class Draw52Pickup : DrawCardGame
    {
        /// <summary>
        /// Sizes are in pixels, so text keeps the same size in the layout whatever the display DPI.
        /// coors is read in field initializers, so it must be a static member or type.
        /// </summary>
        Font labelFont = new Font("Comic Sans MS", coors.fontSize, FontStyle.Bold, GraphicsUnit.Pixel);
        Font dataFont = new Font("Comic Sans MS", coors.dataFontSize, FontStyle.Bold, GraphicsUnit.Pixel);
        /// <summary>
        /// Starts at the same size as dataFont; AdjustNameFontSize later replaces it with smaller
        /// sizes so the nickname fits its box.
        /// </summary>
        Font nameFont = new Font("Comic Sans MS", coors.dataFontSize, FontStyle.Bold, GraphicsUnit.Pixel);
        Color activeColor;
        Color inactiveColor;
        Form form;
        /// <summary>
        /// The score bitmaps stay null until a Make method or a lazy draw builds them. A null trick
        /// bitmap makes its Draw method draw nothing.
        /// </summary>
        Bitmap trickScore1Bitmap;
        Bitmap trickScore2Bitmap;
        Bitmap playerScoreBitmap;
        Bitmap highScoreBitmap;
        /// <summary>
        /// Digit strip used for the player and high scores. The trick score bitmaps instead use
        /// whatever bitmap is passed to their Make methods.
        /// </summary>
        Bitmap scoreDigitsBitmap;
        GameImages gameImages;
        /// <summary>
        /// Full-surface composite of the base background, sky, rainbow and hill. It is rebuilt only
        /// when the surface size changes or a redraw is requested, and is simply copied on other
        /// frames.
        /// </summary>
        Bitmap stableBackground;
        /// <summary>
        /// Starts as Size.Empty (0 by 0), so the first DrawBackground call on any non-empty surface
        /// always triggers a rebuild.
        /// </summary>
        Size prevSurfaceSize;
        /// <summary>
        /// Keeps the whole GameImages set for the scenery, panel and tutorial bitmaps, plus a
        /// direct reference to its trick score digits.
        /// </summary>
        public Draw52Pickup(Form p_form, ref GameImages p_gameImages) : base(p_form, ref p_gameImages.cardImages)
        {
            form = p_form;
            activeColor = Color.Blue;
            inactiveColor = Color.White;
            scoreDigitsBitmap = p_gameImages.trickScoreDigits;
            gameImages = p_gameImages;
        }
        string prevUser = "fklsjfjl-none-fjdskfjlsj";
        /// <summary>
        /// Paints the cached background at p_offset, rebuilding the cache first if needed.
        /// </summary>
        public override void DrawBackground(Point p_offset)
        {
            // The clip is opened to infinite so the background covers the whole surface, including
            // the area outside the 800 by 600 clip that CenterScene sets. The saved region is
            // restored on both the normal path and the exception path.
            Region oldRegion = GetClippingRegion();
            Region clipper = new Region();
            clipper.MakeInfinite();
            SetClippingRegion(clipper);
            try {
                // Worked case: after a resize from 800x600 to 1024x768 the sizes differ, so the
                // cache is rebuilt once. Later frames at 1024x768 skip straight to the copy.
                if (prevSurfaceSize != GameStatus.surfaceSize || GameStatus.requestBackgroundRedraw) {
                    prevSurfaceSize = GameStatus.surfaceSize;
                    // Clearing the flag here means one request causes exactly one rebuild.
                    GameStatus.requestBackgroundRedraw = false;
                    // The old bitmap is released once the new one exists, so a failed rebuild
                    // still leaves one to draw.
                    Bitmap oldBackground = stableBackground;
                    stableBackground = new Bitmap(GameStatus.surfaceSize.Width, GameStatus.surfaceSize.Height);
                    if (oldBackground != null) oldBackground.Dispose();
                    Graphics g = Graphics.FromImage(stableBackground);
                    // The base class paints its own background layer first, at the bitmap's
                    // origin, and the scenery is layered on top.
                    base.DrawBackground(g, new Point(0, 0));
                    // Up to this width the sky and hill are drawn at their natural size from the
                    // top-left. Wider surfaces use the branch below, which stretches them across
                    // the full width.
                    if (GameStatus.surfaceSize.Width <= 1024) { // no clip needed
                        g.DrawImageUnscaled(gameImages.darkSkyBMP, 0, 0);
                        // Uses only the 512 by 508 block starting at x 512 of the rainbow image.
                        // Its top is set so the rainbow's bottom sits 60 pixels lower than the top
                        // edge of the hill, letting the hill overlap it.
                        g.DrawImage(gameImages.rainbowBMP, 0, GameStatus.surfaceSize.Height - gameImages.bottomHillBMP.Height - gameImages.rainbowBMP.Height + 60, new Rectangle(512, 0, 512, 508), GraphicsUnit.Pixel);
                        // Bottom-aligned: for a 600-pixel surface and a hill bitmap 150 tall, the
                        // hill starts at y 450.
                        g.DrawImageUnscaled(gameImages.bottomHillBMP, 0, GameStatus.surfaceSize.Height - gameImages.bottomHillBMP.Height);
                    }
                    else { // we need to clip, because we don't have a big enough bmp
                        // The sky is stretched horizontally to the surface width but keeps its own
                        // height.
                        g.DrawImage(gameImages.darkSkyBMP, new Rectangle(0, 0, GameStatus.surfaceSize.Width, gameImages.darkSkyBMP.Height));
                        // The rainbow is placed exactly as in the narrow branch, at x 0 and not
                        // stretched.
                        g.DrawImage(gameImages.rainbowBMP, 0, GameStatus.surfaceSize.Height - gameImages.bottomHillBMP.Height - gameImages.rainbowBMP.Height + 60, new Rectangle(512, 0, 512, 508), GraphicsUnit.Pixel);
                        // The hill is stretched to the surface width and kept bottom-aligned with
                        // its own height.
                        g.DrawImage(gameImages.bottomHillBMP, new Rectangle(0, GameStatus.surfaceSize.Height - gameImages.bottomHillBMP.Height, GameStatus.surfaceSize.Width, gameImages.bottomHillBMP.Height));
                    }
                    // The Graphics built over the cache bitmap is disposed once the composite is
                    // finished.
                    g.Dispose();
                    prevUser = "j4k3jlvow02l-fsflf";
                }
            }
            catch (ArgumentException) {
                SetClippingRegion(oldRegion);
                return;
            }
            // The clip is still infinite here, so the whole cached bitmap is copied, not just the
            // 800 by 600 layout area.
            bufferG.Graphics.DrawImageUnscaled(stableBackground, p_offset.X, p_offset.Y);
            SetClippingRegion(oldRegion);
        }
        /// <summary>
        /// Trick scores are drawn before the console panel. Anything overlapping is therefore
        /// covered by the panel.
        /// </summary>
        public void DrawTableTop()
        {
            DrawTrick1Score();
            DrawTrick2Score();
            DrawInfoConsole();
        }
        /// <summary>
        /// Always restarts from the configured data size, so a later, shorter nickname gets the
        /// full size again. It then shrinks one pixel at a time until the measured nickname fits
        /// coors.playerName. Example: if a name measures 130 pixels at 18 and the box is 120 wide,
        /// the loop tries 17, 16 and so on until the width is 120 or less.
        /// </summary>
        public void AdjustNameFontSize()
        {
            string fn = nameFont.Name;
            float sz = coors.dataFontSize;
            FontStyle fs = nameFont.Style;
            nameFont = new Font(fn, sz, fs, GraphicsUnit.Pixel);

            // Width is measured with TextRenderer. The name is later drawn with
            // Graphics.DrawString in DrawPlayerName.
            while (TextRenderer.MeasureText(GameStatus.internetNickname, nameFont).Width > coors.playerName.Width) {
                nameFont = new Font(fn, sz -=1, fs, GraphicsUnit.Pixel);
            }
            
        }
        /// <summary>
        /// The sign of p_status picks the arrow direction and its size, 1 to 3, picks where the
        /// arrow sits in a three-character prefix. Example: -1, -2, -3 give "&gt;  ", " &gt; ", "
        /// &gt;", moving the arrow rightwards; 1, 2, 3 give "  &lt;", " &lt; ", "&lt;  ", moving it
        /// leftwards. Any other value, such as 0, shows just "Internet".
        /// </summary>
        public void DrawInternetStatus(int p_status)
        {
            string str = "Internet";
            switch (p_status) {
                case -1:
                    str = ">  " + str; break;
                case -2:
                    str = " > " + str; break;
                case -3:
                    str = "  >" + str; break;
                case 1:
                    str = "  <" + str; break;
                case 2:
                    str = " < " + str; break;
                case 3:
                    str = "<  " + str; break;
            }
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Far;
            // A 9-pixel monospace font and right alignment in a 90 by 12 box at (700, 45) keep the
            // word in place while only the arrow moves.
            bufferG.Graphics.DrawString(str, new Font(FontFamily.GenericMonospace, 9, FontStyle.Regular, GraphicsUnit.Pixel), new SolidBrush(Color.Black), new Rectangle(700, 45, 90, 12), format);
            
        }
        /// <summary>
        /// When any of the help, play phrase help, internet help or first-time overlays is showing,
        /// both title images move 50 pixels up. This leaves room for the overlay panels that start
        /// at y 100.
        /// </summary>
        public void DrawTitles()
        {
            if (GameStatus.showingHelp || GameStatus.showingPlayPhraseHelp || GameStatus.showingInternetHelp || GameStatus.showingFirstTime) {
                bufferG.Graphics.DrawImageUnscaled(gameImages.moreEnjoyableBMP, 100, 0);
                bufferG.Graphics.DrawImageUnscaled(gameImages.pickupTitleBMP, 280, 30);
            }
            else {
                bufferG.Graphics.DrawImageUnscaled(gameImages.moreEnjoyableBMP, 100, 50);
                bufferG.Graphics.DrawImageUnscaled(gameImages.pickupTitleBMP, 280, 80);
            }
        }

        /// <summary>
        /// Must be called after GameStatus.player1Score changes. Otherwise DrawSinglePlayerScore
        /// keeps copying the old bitmap.
        /// </summary>
        public void MakePlayerScoreBitmap()
        {
            playerScoreBitmap = MakeScoreBitmap(GameStatus.player1Score, scoreDigitsBitmap);
        }
        /// <summary>
        /// Must be called after GameStatus.highScore changes, for the same reason as the player
        /// score.
        /// </summary>
        public void MakeHighScoreBitmap()
        {
            highScoreBitmap = MakeScoreBitmap(GameStatus.highScore, scoreDigitsBitmap);
        }
        /// <summary>
        /// Draws the "Score:" label and the player's score bitmap, building the bitmap on first
        /// use.
        /// </summary>
        void DrawSinglePlayerScore()
        {
            bufferG.Graphics.DrawString("Score:", labelFont, new SolidBrush(colors.activeScoreLabel), coors.scoreOnlyPlayerLabel);
            if (playerScoreBitmap == null) playerScoreBitmap = MakeScoreBitmap(GameStatus.player1Score, scoreDigitsBitmap);
            // If the bitmap is still null, DrawImageUnscaled throws ArgumentNullException. That is
            // written to the console and the rest of the frame carries on.
            try {
                bufferG.Graphics.DrawImageUnscaled(playerScoreBitmap, coors.scoreOnlyPlayer.X, coors.scoreOnlyPlayer.Y);
            }
            catch (ArgumentNullException e) {
                Console.WriteLine(e.Message + " in DrawSinglePlayerScore");
            }
        }
        /// <summary>
        /// Unlike the player and high scores, the trick score digits come from the caller's bitmap.
        /// </summary>
        public void MakeTrickScore1Bitmap(Bitmap p_bmp)
        {
            trickScore1Bitmap = MakeScoreBitmap(GameStatus.trick1Score, p_bmp);
        }
        public void DrawTrick1Score()
        {
            if (trickScore1Bitmap != null) {
                // Centres the bitmap in a 65-pixel-wide slot. Example: a 41-pixel bitmap gives (65
                // - 41) / 2 = 12. A bitmap wider than 65 gets a negative offset and extends to the
                // left of the box.
                int wd = (65 - trickScore1Bitmap.Width) / 2;
                bufferG.Graphics.DrawImageUnscaled(trickScore1Bitmap, coors.scoreTrickbox1.X + wd, coors.scoreTrickbox1.Y);
            }
        }
        public void MakeTrickScore2Bitmap(Bitmap p_bmp)
        {
            trickScore2Bitmap = MakeScoreBitmap(GameStatus.trick2Score, p_bmp);
        }
        /// <summary>
        /// Only the underlined blue text is drawn here, centred in coors.helpOnlineLink.
        /// </summary>
        public void DrawOnlineHelpLink()
        {
            Font fnt = new Font("arial", 12, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Pixel);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            bufferG.Graphics.DrawString("More help online...", fnt, Brushes.Blue, coors.helpOnlineLink, sf);
        }
        public void DrawTrick2Score()
        {
            // Same centring rule as DrawTrick1Score, using the second trick box.
            if (trickScore2Bitmap != null) {
                int wd = (65 - trickScore2Bitmap.Width) / 2;
                bufferG.Graphics.DrawImageUnscaled(trickScore2Bitmap, coors.scoreTrickbox2.X + wd, coors.scoreTrickbox2.Y);
            }
        }
        void DrawPlayerName()
        {
            // With no nickname, neither the label nor the name is drawn.
            if (GameStatus.internetNickname != null && GameStatus.internetNickname != "") {
                StringFormat format = new StringFormat();
                format.LineAlignment = StringAlignment.Center;
                format.Alignment = StringAlignment.Near;
                bufferG.Graphics.DrawString("Player:", labelFont, new SolidBrush(colors.activePlayerLabel), coors.playerNameLabel, format);
                // The same StringFormat is reused, with its vertical centring kept. The label is
                // left-aligned in its box and the name is centred in coors.playerName, sized by
                // AdjustNameFontSize.
                format.Alignment = StringAlignment.Center;
                bufferG.Graphics.DrawString(GameStatus.internetNickname, nameFont, new SolidBrush(colors.activePlayerName), coors.playerName, format);
            }
        }
        void DrawPileName()
        {
            bufferG.Graphics.DrawString("Layout:", labelFont, new SolidBrush(colors.pileLabel), coors.pileNameLabel);
            bufferG.Graphics.DrawString(GameStatus.pileName, dataFont, new SolidBrush(colors.pileName), coors.pileName);
        }
        void DrawTopScore()
        {
            // When playing online and the player's score is below the top score, the colon is
            // dropped because "on the net:" is drawn after it. This makes the label read as one
            // phrase.
            bufferG.Graphics.DrawString(((GameStatus.playNet && GameStatus.player1Score < GameStatus.highScore) ? "Top" : "Top:"), labelFont, new SolidBrush(colors.activePlayerLabel), coors.topScoreLabel);
            // Built lazily from the same digit image that scoreDigitsBitmap refers to.
            if (highScoreBitmap == null) highScoreBitmap = MakeScoreBitmap(GameStatus.highScore, gameImages.trickScoreDigits);
            if (highScoreBitmap != null) {
                // The full-size score is drawn when offline or when the player's score has reached
                // or passed the top score.
                if (GameStatus.playNet == false || (GameStatus.player1Score >= GameStatus.highScore)) {
                    bufferG.Graphics.DrawImageUnscaled(highScoreBitmap, coors.topScore.X - 52, coors.topScore.Y);
                }
                else { // shrink the score size 
                    // Otherwise the bitmap is stretched into the top-left half of coors.topScore
                    // in each direction. Example: a 100 by 40 area gives a 50 by 20 draw, whatever
                    // the bitmap's own proportions.
                    int width = (coors.topScore.Width / 2);
                    int height = (coors.topScore.Height / 2);
                    bufferG.Graphics.DrawImage(highScoreBitmap, new Rectangle(coors.topScore.X, coors.topScore.Y, width, height));
                    Font f = new Font(FontFamily.GenericSansSerif, 12, GraphicsUnit.Pixel);
                    StringFormat format = new StringFormat();
                    format.Alignment = StringAlignment.Center;
                    // No format is passed here, so this text is left-aligned at coors.onTheNet.
                    // The net player's name below it is centred.
                    bufferG.Graphics.DrawString("on the net:", f, Brushes.White, coors.onTheNet);
                    if (GameStatus.highScoreNetPlayer != null) {
                        bufferG.Graphics.DrawString(GameStatus.highScoreNetPlayer, f, Brushes.Yellow, coors.topScoreName, format);
                    }
                }
            }
        }
        /// <summary>
        /// The panel image goes down first at (6, 5) so the text and score drawn after it appear on
        /// top.
        /// </summary>
        public void DrawInfoConsole()
        {
            bufferG.Graphics.DrawImageUnscaled(gameImages.topPanelBMP, 6, 5);
            DrawPileName();
            DrawPlayerName();
            DrawTopScore();
            DrawSinglePlayerScore();
        }
        public void DrawPlayPhraseInPlay(string p_phrase) // this function centers the play phrase on any screen size (client size)
        {
            // x is computed in the 800-wide layout. Example: text measuring 300 pixels gives (800
            // - 300) / 2 = 250. y is 100 pixels above the client bottom. MainScreen converts the
            // point before drawing.
            string str = "Play phrase: " + p_phrase;
            int wd = (800 - (TextRenderer.MeasureText(str, dataFont).Width)) / 2;
            bufferG.Graphics.DrawString(str, dataFont, Brushes.White, MainScreen.TranslateAdjustedPositionToScreenPoint(new Point(wd, form.ClientSize.Height - 100)));
        }
        /// <summary>
        /// Cards are drawn in throw order. Top-card highlights are added only while the game state
        /// is PLAYING.
        /// </summary>
        public void DrawPile(ScreenPositions p_sp)
        {
            DrawPositions(p_sp, SearchOrder.ThrowOrder);
            if (GameStatus.state == GameStates.PLAYING) {
                DrawPileTopCardHighlights(p_sp);
            }
        }
        public void DrawPileTopCardHighlights(ScreenPositions p_sp)
        {
            // draw blue highlights around cards at the top of the pile, excluding cards on top of the tricks
            IEnumerator etr = p_sp.GetPileEnumerator();
            // One card-sized rectangle is reused, moving only its position for each highlighted
            // card.
            Rectangle rect = new Rectangle(0, 0, GameSetup.cardWidth, GameSetup.cardHeight);
            // The enumerator is rewound before walking every place in the pile.
            etr.Reset();
            while (etr.MoveNext()) {
                // Only places with a non-zero state that no other card overlaps get a highlight.
                if (((PlaceDesc)etr.Current).state != 0 && !p_sp.IsCardOverlapped(((PlaceDesc)etr.Current).index)) {
                    rect.X = ((PlaceDesc)etr.Current).xposit;
                    rect.Y = ((PlaceDesc)etr.Current).yposit;
                    // A 1-pixel opaque blue outline is drawn first. The 3-pixel half-transparent
                    // outline (alpha 127) over it, centred on the same edge, gives a soft glow.
                    bufferG.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(255, Color.Blue)), 1), rect);
                    bufferG.Graphics.DrawRectangle(new Pen(new SolidBrush(Color.FromArgb(127, Color.Blue)), 3), rect);

                }
            }
        }
        /// <summary>
        /// A LEFT hover shades the left 33 by 90 pixels of the hovered card and all of trick box 1.
        /// A RIGHT hover shades the 32 pixels from x + 33 and trick box 2. A negative whiPlace
        /// shades only the trick box, and any other side draws nothing.
        /// </summary>
        public void DrawHooverShading(ScreenPositions p_sp, HooverShaderData p_hsd)
        {
            if (p_hsd.whiSide == HooverShading.LEFT) {
                if (p_hsd.whiPlace >= 0) {
                    bufferG.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(94, Color.SkyBlue)), p_sp.GetPlace(p_hsd.whiPlace).xposit, p_sp.GetPlace(p_hsd.whiPlace).yposit, 33, 90);
                }
                bufferG.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(94, Color.AliceBlue)), coors.trickbox1);
            }
            else if (p_hsd.whiSide == HooverShading.RIGHT) {
                if (p_hsd.whiPlace >= 0) {
                    bufferG.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(94, Color.SkyBlue)), p_sp.GetPlace(p_hsd.whiPlace).xposit + 33, p_sp.GetPlace(p_hsd.whiPlace).yposit, 32, 90);
                }
                bufferG.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(94, Color.AliceBlue)), coors.trickbox2);
            }
        }
        public void CenterScene()
        {
            // Spare space beyond the 800 by 600 layout, floored at zero so smaller surfaces are
            // never shifted. Example: 1024 by 768 gives 224 and 168, so the scene is translated by
            // (112, 84).
            float w = GameStatus.surfaceSize.Width - 800;
            float h = GameStatus.surfaceSize.Height - 600;
            if (w < 0)
                w = 0;
            if (h < 0)
                h = 0;
            // Resetting first stops repeated calls from adding their offsets together.
            bufferG.Graphics.ResetTransform();
            bufferG.Graphics.TranslateTransform(w/2, h/2);
            // The clip is given in the same 0 to 800, 0 to 600 layout coordinates the drawing
            // methods use.
            SetClippingRegion(new Region(new RectangleF(0,0,800,600)));
        }
        /// <summary>
        /// Draws one tutorial page, chosen by GameStatus.tutorialPage, on a panel placed 10 pixels
        /// from the right edge of the 800-wide layout at y 100. Example: if the panel were 330
        /// pixels wide, x would be 800 - 340 = 460. A p_point.X of -1 means no mouse pointer image
        /// is drawn.
        /// </summary>
        public void DrawTutorial(Point p_point)
        {
            int x = 800 - (gameImages.tutorialBackgroundBMP.Width + 10);
            int y = 100;

            if (p_point.X != -1)
                bufferG.Graphics.DrawImageUnscaled(gameImages.mousePointerBMP, p_point.X, p_point.Y);
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x, y);

            SolidBrush brush = null;
            string str;

            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            bufferG.Graphics.PageUnit = GraphicsUnit.Pixel;
            // A tab stop at 30 pixels lines up the indented lines that follow each "\t" in the
            // page text.
            format.SetTabStops(0.0F, new float[] { 30.0F });

            bufferG.Graphics.DrawString("Tutorial", new Font("arial", 20, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(Color.Yellow), new Rectangle(x, y + 15, gameImages.tutorialBackgroundBMP.Width, 20), format);
            format.Alignment = StringAlignment.Near;
            // Pages 1 to 3 add their own text and cards. Any other page value leaves only the
            // panel and the "Tutorial" heading.
            switch (GameStatus.tutorialPage) {
                case 1:
                    // Example cards are stacked 22 pixels apart in a column at x + 247, so each
                    // one partly covers the one before it.
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[15], x + 247, y + 40 + 117);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[27], x + 247, y + 40 + 117 + 22);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[0], x + 247, y + 40 + 117 + 44);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[38], x + 247, y + 40 + 117 + 66);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[50], x + 247, y + 40 + 117 + 88);

                    str = "Object:\n\tRemove cards from the pile to\n\tmake sets and straights to score\n\tthe most points.\n\n";
                    bufferG.Graphics.DrawString(str, new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(Color.White), new Rectangle(x + 15, y + 40, 297, gameImages.tutorialBackgroundBMP.Height - 40), format);
                    str = "Click on the left or right side of a card to place it into one of two \"trick\" piles.\n\nCards must be either the same value as the card above it, or one value lower.\n\nThe Ace fits below 2s and above Kings.";
                    // This text box is 232 wide so the text stops before the card column at x +
                    // 247.
                    bufferG.Graphics.DrawString(str, new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(Color.White), new Rectangle(x + 15, y + 40+112, 232, gameImages.tutorialBackgroundBMP.Height - 40), format);
                    brush = new SolidBrush(Color.FromArgb(255, 255, 255, 0));
                    bufferG.Graphics.DrawString("1/3", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), brush, new Rectangle(x + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);
                    // The footer rectangle is drawn twice: the page count left-aligned, then the
                    // prompt right-aligned after switching the alignment.
                    format.Alignment = StringAlignment.Far;
                    bufferG.Graphics.DrawString("Click for next page", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), brush, new Rectangle(x + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);
                    break;
                case 2:
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[23], x + 247, y + 40);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[9], x + 247, y + 40 + 22);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[8], x + 247, y + 40 + 44);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[7], x + 247, y + 40 + 66);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[6], x + 247, y + 40 + 88);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[5], x + 247, y + 40+110);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[31], x + 247, y + 40+132);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[44], x + 247, y + 40+154);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[17], x + 247, y + 40+176);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[42], x + 247, y + 40+198);
                    bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[41], x + 247, y + 40+220);

                    str = "You receive the most points by forming a straight flush in either trick. A straight flush is 2 or more cards of the same suit in descending order.\n\nYou can make your tricks as long as you like since you can run a set into a straight and vice versa.\n\nSwitch between tricks to uncover cards needed by the other trick. This is the winning strategy for the most points.";
                    bufferG.Graphics.DrawString(str, new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(Color.White), new Rectangle(x + 15, y + 40, 232, gameImages.tutorialBackgroundBMP.Height - 40), format);
                    brush = new SolidBrush(Color.FromArgb(255, 255, 255, 0));
                    bufferG.Graphics.DrawString("2/3", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), brush, new Rectangle(x + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);
                    format.Alignment = StringAlignment.Far;
                    bufferG.Graphics.DrawString("Click for next page", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), brush, new Rectangle(x + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);
                    break;
                case 3:
                    // Page 3 has no card column, so its text uses the full panel width minus the
                    // 15-pixel margins.
                    str = "You can keep 13 cards in each trick. When a trick is full, or you can no longer add to it, you can \"call\" the trick. This is done simply by clicking on it.\n\nWhen you call a trick, its cards are moved to a bottom discard pile and you can start adding again from the top.\n\nIf your trick was full when you called it, the bottom card is moved to the top of the empty trick so you can continue a run.";
                    bufferG.Graphics.DrawString(str, new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel), new SolidBrush(Color.White), new Rectangle(x + 15, y + 40, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 40), format);
                    brush = new SolidBrush(Color.FromArgb(255, 255, 255, 0));
                    bufferG.Graphics.DrawString("3/3", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), brush, new Rectangle(x + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);
                    format.Alignment = StringAlignment.Far;
                    bufferG.Graphics.DrawString("Click to end tutorial", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), brush, new Rectangle(x + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);
                    break;
                default:
                    str = "default";
                    break;
            }
        }
        /// <summary>
        /// Draws two panels side by side with a 20-pixel gap, centred in the 800-wide layout.
        /// Example: with 330-pixel panels, x = (800 - 680) / 2 = 60 and the second panel starts at
        /// 60 + 20 + 330 = 410.
        /// </summary>
        public void DrawHelp()
        {
            int x = (800 - ((gameImages.tutorialBackgroundBMP.Width*2) + 20))/2;
            int y = 100;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            bufferG.Graphics.PageUnit = GraphicsUnit.Pixel;
            format.SetTabStops(0.0F, new float[] { 25.0F });
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x, y);
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x +20 + gameImages.tutorialBackgroundBMP.Width, y);

            Font f = new Font("arial", 20, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush brush = new SolidBrush(Color.Yellow);
            bufferG.Graphics.DrawString("How to Play", f, brush, new Rectangle(x, y + 15, gameImages.tutorialBackgroundBMP.Width, 25), format);
            bufferG.Graphics.DrawString("Scoring", f, brush, new Rectangle(x + gameImages.tutorialBackgroundBMP.Width + 25, y + 15, gameImages.tutorialBackgroundBMP.Width, 25), format);

            Font htpf = new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush htp = new SolidBrush(Color.White);
            String str;

            // Tabs use the 25-pixel tab stop set above, indenting each step's text after its
            // number.
            str = "1.\tClick cards from the top of the\n\tpile. Click on the left or right side\n\tof the card to choose a trick pile.\n\n2.\tSelect cards to form straights or\n\tsets.\n\n3.\tIf no more cards can go to a trick\n\tpile, click the trick to empty it.\n\n4.\tIf a trick has 13 cards, you must\n\tempty it, but you can still play\n\tfrom the bottom card (which will\n\tmove to the top.)\n";
            format.Alignment = StringAlignment.Near;
            bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x+15, y+50, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height-45), format);
            format.Alignment = StringAlignment.Far;
            bufferG.Graphics.DrawString("Click to close", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), new 
                SolidBrush(Color.FromArgb(255, 255, 255, 0)), new Rectangle(x + 15, y+360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);

            format.Alignment = StringAlignment.Near;

            // From here x is the right panel's left edge plus a 15-pixel inset. It is used for the
            // example card column and the scoring lines beside it.
            x = x + 20 + 15 + gameImages.tutorialBackgroundBMP.Width;

            // Twelve cards stacked 22 pixels apart, matching the twelve scoring rows below.
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[31], x, y + 40);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[17], x, y + 40 + 22);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[3], x, y + 40 + 44);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[41], x, y + 40 + 66);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[15], x, y + 40 + 88);

            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[28], x, y + 40 + 110);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[2], x, y + 40 + 132);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[1], x, y + 40 + 154);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[0], x, y + 40 + 176);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[12], x, y + 40 + 198);

            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[11], x, y + 40 + 220);
            bufferG.Graphics.DrawImageUnscaled(gameImages.cardImages[10], x, y + 40 + 242);

            // The size is in points, not pixels like the other fonts here. It is monospace so the
            // padded columns of the scoring lines line up.
            Font f2 = new Font(FontFamily.GenericMonospace, 10, FontStyle.Bold);
            // Each line sits 15 pixels below the top of its card and 65 pixels to the right, so it
            // reads beside that card.
            bufferG.Graphics.DrawString("5 + 1 = 6  (Straight)", f2, htp, new Rectangle(x + 65, y + 40+15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("5 + 2 = 7  (Straight)", f2, htp, new Rectangle(x + 65, y + 40 + 22 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("5 + 3 = 8  (Straight)", f2, htp, new Rectangle(x + 65, y + 40 + 44 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("10+ 4 = 14 (Set)", f2, htp, new Rectangle(x + 65, y + 40 + 66 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("10+ 5 = 15 (Set)", f2, htp, new Rectangle(x + 65, y + 40 + 88 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("10+ 6 = 16 (Set)", f2, htp, new Rectangle(x + 65, y + 40 + 110 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("20+ 7 = 27 (Straight Flush)", f2, htp, new Rectangle(x + 65, y + 40 + 132 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("20+ 8 = 28 (Straight Flush)", f2, htp, new Rectangle(x + 65, y + 40 + 154 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("20+ 9 = 29 (Straight Flush)", f2, htp, new Rectangle(x + 65, y + 40 + 176 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("20+10 = 30 (Straight Flush)", f2, htp, new Rectangle(x + 65, y + 40 + 198 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            bufferG.Graphics.DrawString("20+11 = 31 (Straight Flush)", f2, htp, new Rectangle(x + 65, y + 40 + 220 + 15, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            
            // Anti-aliasing is switched on only for the rule and the previous mode is restored, so
            // later drawing is unaffected.
            SmoothingMode oldMode = bufferG.Graphics.SmoothingMode;
            bufferG.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            // A horizontal rule 20 pixels below the last scoring row, running from x + 70 to the
            // panel's right margin.
            bufferG.Graphics.DrawLine(new Pen(new SolidBrush(Color.White), 1), x + 65+5, y + 40+220+15+20, x + gameImages.tutorialBackgroundBMP.Width - 30, y + 40+220+15+20);
            bufferG.Graphics.SmoothingMode = oldMode;

            // The leading spaces right-align the labels in the monospace font.
            str = "         Straight = 5 pts\n             Set = 10 pts\n  Straight flush = 20 pts\n\n   +1 for each card added";
            bufferG.Graphics.DrawString(str, f2, htp, new Rectangle(x + 65, y + 40+220+15+20+5, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
        }
        /// <summary>
        /// Uses the same two-panel layout as DrawHelp. Each text block is wrapped by hand with line
        /// breaks, and "Click to close" appears only under the right panel.
        /// </summary>
        public void DrawPlayPhraseHelp()
        {
            int x = (800 - ((gameImages.tutorialBackgroundBMP.Width * 2) + 20)) / 2;
            int y = 100;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            bufferG.Graphics.PageUnit = GraphicsUnit.Pixel;
            format.SetTabStops(0.0F, new float[] { 25.0F });
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x, y);
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x + 20 + gameImages.tutorialBackgroundBMP.Width, y);

            Font f = new Font("arial", 20, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush brush = new SolidBrush(Color.Yellow);
            bufferG.Graphics.DrawString("Play Phrases", f, brush, new Rectangle(x, y + 15, gameImages.tutorialBackgroundBMP.Width, 25), format);
            bufferG.Graphics.DrawString("Details", f, brush, new Rectangle(x + gameImages.tutorialBackgroundBMP.Width + 25, y + 15, gameImages.tutorialBackgroundBMP.Width, 25), format);

            Font htpf = new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush htp = new SolidBrush(Color.White);
            String str;

            str = "A play phrase allows you to replay\nthe exact same game deal at a later\ntime. It also means you can play\nanother peron's exact deal to see\nif you can out-score them.\n\nThe game generates play phrases\nautomatically and you can also have\nit generate new ones by pressing the\n\"Play Phrase\" button.\n\nIf you want to replay a game later\nyou can simply select your previous\ngame from the high score list.\n";
            format.Alignment = StringAlignment.Near;
            bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 15, y + 50, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            
            str = "A play phrase can only be generated\nautomatically or pasted in from our\nwebsite. This restriction exists to\nensure all phrases on the Internet\nscore boards are family friendly.\n\nFrom our Internet high score list,\nselect and copy (ctrl-c) the play\nphrase shown then open or return to\nthe game's main screen and paste\n(ctrl-v) the phrase.\n\nYou can then try to make a new high\nscore using the exact deal used on\nthe high score board.\n";
            format.Alignment = StringAlignment.Near;
            bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 20 + gameImages.tutorialBackgroundBMP.Width + 15, y + 50, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            format.Alignment = StringAlignment.Far;
            bufferG.Graphics.DrawString("Click to close", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), new
                SolidBrush(Color.FromArgb(255, 255, 255, 0)), new Rectangle(x + 20 + gameImages.tutorialBackgroundBMP.Width + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);

        }
        /// <summary>
        /// Uses the same two-panel layout and close prompt as DrawPlayPhraseHelp, with internet
        /// text in place of the play phrase text.
        /// </summary>
        public void DrawInternetHelp()
        {
            int x = (800 - ((gameImages.tutorialBackgroundBMP.Width * 2) + 20)) / 2;
            int y = 100;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            bufferG.Graphics.PageUnit = GraphicsUnit.Pixel;
            format.SetTabStops(0.0F, new float[] { 25.0F });
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x, y);
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x + 20 + gameImages.tutorialBackgroundBMP.Width, y);

            Font f = new Font("arial", 20, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush brush = new SolidBrush(Color.Yellow);
            bufferG.Graphics.DrawString("Internet Setup", f, brush, new Rectangle(x, y + 15, gameImages.tutorialBackgroundBMP.Width, 25), format);
            bufferG.Graphics.DrawString("Internet Scoreboards", f, brush, new Rectangle(x + gameImages.tutorialBackgroundBMP.Width + 25, y + 15, gameImages.tutorialBackgroundBMP.Width, 25), format);

            Font htpf = new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush htp = new SolidBrush(Color.White);
            String str;

            str = "52-Pickup supports Internet score-\nboards so you can compete and try\nto out-score other players. You can\neven play their exact same cards by\nuse of their play phrases.\n\nInternet play is turned off by default.\nYou need to create a new user then\nyour scores can be sent to the\nInternet scoreboards.\n\nYou can also have multiple users\nsetup on the same computer and\nchoose between them for your\nscoring.\n";
            format.Alignment = StringAlignment.Near;
            bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 15, y + 50, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            str = "Your scores are sent to the Internet\nto be compared with the Internet\nscoreboards. If you make the top\n100 you will be receive a ranking.\n\nWhen you want to view the Internet\nscoreboards, your browser will open\nappropriately.\n\nUnless you check \"Access Internet\nautomatically\", you'll be prompted\neach time the games want to connect\nto the Internet. If you let the game\nautomatically connect to the Internet\nthen it will provide the Internet\nhighscore in the game.\n";
            format.Alignment = StringAlignment.Near;
            bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 20 + gameImages.tutorialBackgroundBMP.Width + 15, y + 50, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            format.Alignment = StringAlignment.Far;
            bufferG.Graphics.DrawString("Click to close", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), new
                SolidBrush(Color.FromArgb(255, 255, 255, 0)), new Rectangle(x + 20 + gameImages.tutorialBackgroundBMP.Width + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);

        }
        /// <summary>
        /// A single panel centred horizontally at y 100. It is filled white first so any
        /// transparent pixels of the panel image show white instead of the scene.
        /// </summary>
        public void DrawAbout(string p_company, string p_url)
        {
            int x = (800 - gameImages.tutorialBackgroundBMP.Width) / 2;
            int y = 100;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            bufferG.Graphics.PageUnit = GraphicsUnit.Pixel;
            format.SetTabStops(0.0F, new float[] { 25.0F });
            bufferG.Graphics.FillRectangle(Brushes.White, new Rectangle(x, y, gameImages.tutorialBackgroundBMP.Width, gameImages.tutorialBackgroundBMP.Height));
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x, y);

            Font f = new Font("arial", 20, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush brush = new SolidBrush(Color.Yellow);
            Font fntLinkFormat = new Font("arial", 12, FontStyle.Bold | FontStyle.Underline, GraphicsUnit.Pixel);
            bufferG.Graphics.DrawString(Application.ProductName, f, brush, new Rectangle(x, y + 15, gameImages.tutorialBackgroundBMP.Width, 25), format);

            Font htpf = new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush htp = new SolidBrush(Color.White);
            String str;

            str = "Copyright © 1992-2007, Sam Placeholder";
            format.Alignment = StringAlignment.Near;
            bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 15, y + 60, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            str = "http://cardgames.example/52Pickup/";
            // The link text is drawn into the fixed coors.aboutLinkMine rectangle rather than
            // relative to the panel.
            bufferG.Graphics.DrawString(str, fntLinkFormat, Brushes.Yellow, coors.aboutLinkMine, format);
            // The distributor block is drawn only when both the company and its URL are non-empty.
            if (p_company != "" && p_url != "") {
                str = "Your game is distributed by:\n";
                bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 15, y + 140, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
                // The company name is centred. The alignment goes back to Near afterwards for the
                // next lines.
                format.Alignment = StringAlignment.Center;
                bufferG.Graphics.DrawString(p_company, htpf, Brushes.Yellow, new Rectangle(x + 15, y + 140 + 25, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
                bufferG.Graphics.DrawString(p_url, fntLinkFormat, Brushes.Yellow, coors.aboutLinkSponsor, format);
                format.Alignment = StringAlignment.Near;
                str = "in exchange for free banner ads\non the internet score boards";
                bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 15, y + 140 + 50 + 25, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
                str = "http://cardgames.example/52Pickup/highs";
                bufferG.Graphics.DrawString(str, fntLinkFormat, Brushes.Yellow, coors.aboutLinkScores, format);
            }

            // The close prompt is right-aligned in the footer strip 360 pixels below the panel
            // top.
            format.Alignment = StringAlignment.Far;
            bufferG.Graphics.DrawString("Click to close", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), new
                SolidBrush(Color.FromArgb(255, 255, 255, 0)), new Rectangle(x + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);
        }
        /// <summary>
        /// A single centred panel like DrawAbout. Its two body texts use fixed y values of 225 and
        /// 304, which are 125 and 204 below the panel top at y 100.
        /// </summary>
        public void DrawFirstTimeScreen()
        {
            int x = (800 - gameImages.tutorialBackgroundBMP.Width) / 2;
            int y = 100;
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            bufferG.Graphics.PageUnit = GraphicsUnit.Pixel;
            format.SetTabStops(0.0F, new float[] { 25.0F });
            bufferG.Graphics.FillRectangle(Brushes.White, new Rectangle(x, y, gameImages.tutorialBackgroundBMP.Width, gameImages.tutorialBackgroundBMP.Height));
            bufferG.Graphics.DrawImageUnscaled(gameImages.tutorialBackgroundBMP, x, y);
            Font f = new Font("arial", 20, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush brush = new SolidBrush(Color.Yellow);
            bufferG.Graphics.DrawString("Getting Started...", f, brush, new Rectangle(x, y + 15, gameImages.tutorialBackgroundBMP.Width, 25), format);

            Font htpf = new Font("arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush htp = new SolidBrush(Color.White);
            String str;

            str = "Create an internet player...";
            format.Alignment = StringAlignment.Near;
            bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 15, 200+25, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            str = "* Be sure to read the help about\n  play phrases and internet play";
            bufferG.Graphics.DrawString(str, htpf, htp, new Rectangle(x + 15, 200 + 25+79, gameImages.tutorialBackgroundBMP.Width - 30, gameImages.tutorialBackgroundBMP.Height - 45), format);
            format.Alignment = StringAlignment.Far;
            bufferG.Graphics.DrawString("Click to close", new Font("arial", 12, FontStyle.Bold, GraphicsUnit.Pixel), new
                SolidBrush(Color.FromArgb(255, 255, 255, 0)), new Rectangle(x + 15, y + 360, gameImages.tutorialBackgroundBMP.Width - 30, 20), format);
        }
        /// <summary>
        /// A p_whiHighlight of 6 or 7 draws the yes or no image at half opacity as a hover effect.
        /// The colour matrix keeps RGB and scales alpha by 0.5. Values other than 0, 6 and 7 build
        /// the matrix but draw nothing from it.
        /// </summary>
        public void DrawMainMenu(int p_whiHighlight)
        {
            if (p_whiHighlight != 0) {
                float[][] ptsArray ={ 
                    new float[] {1, 0, 0, 0, 0},
                    new float[] {0, 1, 0, 0, 0},
                    new float[] {0, 0, 1, 0, 0},
                    new float[] {0, 0, 0, 0.5f, 0}, 
                    new float[] {0, 0, 0, 0, 1}
                    };
                ColorMatrix clrMatrix = new ColorMatrix(ptsArray);
                ImageAttributes imgAttributes = new ImageAttributes();
                imgAttributes.SetColorMatrix(clrMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
                if (p_whiHighlight == 6)
                    bufferG.Graphics.DrawImage(gameImages.yesCheckBMP, new Rectangle(467, 510, 99, 63), 0, 0, 99, 63, GraphicsUnit.Pixel, imgAttributes);
                if (p_whiHighlight == 7)
                    bufferG.Graphics.DrawImage(gameImages.noXBMP, new Rectangle(559, 510, 99, 63), 0, 0, 99, 63, GraphicsUnit.Pixel, imgAttributes);
            }
            // These are drawn after the hover image. If the hovered choice is the current setting,
            // its opaque image covers the faded one in the same place.
            bufferG.Graphics.DrawImageUnscaled(gameImages.playInternetBMP, 196, 525);
            if (GameStatus.playNet) {
                bufferG.Graphics.DrawImageUnscaled(gameImages.yesCheckBMP, 467, 510);
            }
            else {
                bufferG.Graphics.DrawImageUnscaled(gameImages.noXBMP, 559, 510);
            }
        }
        /// <summary>
        /// Walks every drawer in the manager. The match is by reference, so only the instance that
        /// is currently Opened draws.
        /// </summary>
        public void DrawButtonDrawer(ButtonDrawerManager p_bdm)
        {
            IEnumerator etr = p_bdm.GetEnumerator();
            while (etr.MoveNext()) {
                // Only the drawer that is currently Opened is drawn.
                if (etr.Current == p_bdm.Opened)
                    ((ButtonDrawer)etr.Current).Draw(bufferG.Graphics);
            }
        }
        /// <summary>
        /// Draws the given drawer unconditionally, without checking whether it is open.
        /// </summary>
        public void DrawButtonDrawer(ButtonDrawer p_bd)
        {
            p_bd.Draw(bufferG.Graphics);
        }
        public void DrawPlayPhrase(string p_str)
        {
            
            // The phrase is drawn as-is in white into the fixed coors.playPhrase rectangle.
            bufferG.Graphics.DrawString(p_str, labelFont, new SolidBrush(Color.White), coors.playPhrase);
        }
        public void DrawHillCardOverlap()
        {
            // Stretches the overlap image to the client width with its top 100 pixels above the
            // client bottom. It leaves out the source's bottom 20 rows. Anything drawn before this
            // call appears behind the hill.
            bufferG.Graphics.DrawImage(gameImages.bottomHillOverlapBMP, new Rectangle(0, form.ClientSize.Height - 100, form.ClientSize.Width, gameImages.bottomHillOverlapBMP.Height - 20), new Rectangle(0, 0, gameImages.bottomHillOverlapBMP.Width, gameImages.bottomHillOverlapBMP.Height - 20), GraphicsUnit.Pixel);
        }

        /// <summary>
        /// The message uses a 22-pixel bold font and is centred both ways in the form's whole
        /// client rectangle.
        /// </summary>
        public void DrawGameOverMessage()
        {
            Font font = new Font("Comic Sans MS", 22, FontStyle.Bold, GraphicsUnit.Pixel);
            SolidBrush brush = new SolidBrush(Color.White);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            format.LineAlignment = StringAlignment.Center;
            bufferG.Graphics.DrawString(GameStatus.gameOverMessage, font, brush, form.ClientRectangle, format);
        }
    }
}
