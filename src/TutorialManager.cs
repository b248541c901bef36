/*
 * Runs a scripted pointer demonstration as a state machine that a caller polls through Run, moving
 * the pointer along a fixed list of 67 layout points one hop at a time. For each hop, Run first
 * returns MOVE_POINTER with start and destination positions, then idles until PointerArrivedEvent
 * reports that the animation has finished. The next Run then returns POINTER_ARRIVAL and starts a
 * one-second wait, after which it returns SELECTION and queues the following hop. Points are
 * stored in an 800x600 layout space and are mapped to the current GameStatus.surfaceSize each time
 * a hop is set up. Stop and Reset let outside code end the run or send it back to the start.
 */
namespace _52Pickup
{
    using System;
    using System.Drawing;

    internal class TutorialManager
    {
        /// <summary>
        /// These values serve both as the internal state and as the signal Run returns to its
        /// caller; as an internal state, DO_NOTHING means idling until an outside call changes the
        /// state.
        /// </summary>
        public enum TutorialState
        {
            PRESTART,
            MOVE_POINTER,
            POINTER_ARRIVAL,
            WAIT,
            SELECTION,
            DO_NOTHING,
            DONE,
        }

        /// <summary>
        /// The current internal state, changed by Run, PointerArrivedEvent, Stop and Reset.
        /// </summary>
        private TutorialState m_state;
        /// <summary>
        /// The length of the pause and the time it started, used by the WAIT state and set again on
        /// each arrival.
        /// </summary>
        private int waitTimeMS;
        private DateTime startWaitTime;

        private Point m_pointerPosition;
        private Point m_startPosition;
        private Point m_destPosition;
        /// <summary>
        /// Targets in layout space; only the first numPoints entries are filled, and the rest keep
        /// the default (0,0).
        /// </summary>
        private Point[] pointList;
        /// <summary>
        /// Index of the current hop's start point; the destination is always the entry after it.
        /// </summary>
        private int curPoint;
        private int numPoints;

        public TutorialManager()
        {
            this.m_state = TutorialState.PRESTART;
            this.waitTimeMS = 0;
            this.startWaitTime = DateTime.Now;
            this.curPoint = 0;
            this.pointList = this.SetPoints();
            // pointerPosition holds (-1,-1) whenever no arrival point is current.
            this.m_pointerPosition = new Point(-1, -1);
        }

        private Point[] SetPoints()
        {
            Point[] newPointList = new Point[104];

            newPointList[0] = new Point(300, 150);
            newPointList[1] = new Point(338, 327);
            newPointList[2] = new Point(644, 341);
            newPointList[3] = new Point(226, 298);
            newPointList[4] = new Point(336, 158);
            newPointList[5] = new Point(537, 373);
            newPointList[6] = new Point(464, 349);
            newPointList[7] = new Point(344, 124);
            newPointList[8] = new Point(471, 149);
            newPointList[9] = new Point(501, 112);
            newPointList[10] = new Point(247, 224);
            newPointList[11] = new Point(314, 316);
            newPointList[12] = new Point(29, 270);
            newPointList[13] = new Point(576, 388);
            newPointList[14] = new Point(532, 158);
            newPointList[15] = new Point(165, 299);
            newPointList[16] = new Point(612, 164);
            newPointList[17] = new Point(304, 371);
            newPointList[18] = new Point(88, 229);
            newPointList[19] = new Point(482, 212);
            newPointList[20] = new Point(614, 125);
            newPointList[21] = new Point(689, 123);
            newPointList[22] = new Point(482, 124);
            newPointList[23] = new Point(65, 196);
            newPointList[24] = new Point(683, 202);
            newPointList[25] = new Point(211, 124);
            newPointList[26] = new Point(682, 259);
            newPointList[27] = new Point(310, 234);
            newPointList[28] = new Point(413, 127);
            newPointList[29] = new Point(611, 186);
            newPointList[30] = new Point(276, 393);
            newPointList[31] = new Point(636, 324);
            newPointList[32] = new Point(35, 264);
            newPointList[33] = new Point(408, 349);
            newPointList[34] = new Point(161, 381);
            newPointList[35] = new Point(197, 170);
            newPointList[36] = new Point(0 , 224);
            newPointList[37] = new Point(439, 304);
            newPointList[38] = new Point(170, 209);
            newPointList[39] = new Point(516, 262);
            newPointList[40] = new Point(401, 391);
            newPointList[41] = new Point(536, 309);
            newPointList[42] = new Point(382, 254);
            newPointList[43] = new Point(604, 278);
            newPointList[44] = new Point(337, 306);
            newPointList[45] = new Point(73, 315);
            newPointList[46] = new Point(334, 316);
            newPointList[47] = new Point(270, 121);
            newPointList[48] = new Point(578, 333);
            newPointList[49] = new Point(419, 199);
            newPointList[50] = new Point(573, 263);
            newPointList[51] = new Point(63, 270);
            newPointList[52] = new Point(509, 320);
            newPointList[53] = new Point(660, 251);
            newPointList[54] = new Point(76, 270);
            newPointList[55] = new Point(447, 267);
            newPointList[56] = new Point(447, 166);
            newPointList[57] = new Point(17, 205);
            newPointList[58] = new Point(247, 221);
            newPointList[59] = new Point(372, 263);
            newPointList[60] = new Point(98, 255);
            newPointList[61] = new Point(352, 214);
            newPointList[62] = new Point(335, 213);
            newPointList[63] = new Point(540, 211);
            newPointList[64] = new Point(277, 176);
            newPointList[65] = new Point(74, 193);
            newPointList[66] = new Point(15, 195);

            this.numPoints = 67;

            // Shifts every filled point by (33,5) in layout space before use, so entry 0 becomes
            // (333,155).
            for (int x = 0; x < this.numPoints; x++)
            {
                newPointList[x].X += 33;
                newPointList[x].Y += 5;
            }

            return newPointList;
        }

        /// <summary>
        /// Called repeatedly, it makes at most one transition per call. It returns the state just
        /// entered or reported, or DO_NOTHING when nothing changed, so MOVE_POINTER,
        /// POINTER_ARRIVAL and SELECTION are each returned once per hop.
        /// </summary>
        public TutorialState Run()
        {
            TutorialState retval = TutorialState.DO_NOTHING;
            switch (this.m_state)
            {
                case TutorialState.PRESTART:
                    // Idles until PointerArrivedEvent; the first hop runs from point 0 to point 1.
                    this.m_state = TutorialState.DO_NOTHING;
                    retval = TutorialState.MOVE_POINTER;
                    this.m_startPosition = this.TranslateAdjustedPositionToScreenPoint(this.pointList[0]);
                    this.m_destPosition = this.TranslateAdjustedPositionToScreenPoint(this.pointList[1]);
                    this.m_pointerPosition = new Point(-1, -1);
                    this.curPoint = 0;
                    break;
                case TutorialState.MOVE_POINTER:
                    // Advances one hop, so the previous destination becomes the new start.
                    ++this.curPoint;
                    this.m_startPosition = this.TranslateAdjustedPositionToScreenPoint(this.pointList[this.curPoint]);
                    this.m_destPosition = this.TranslateAdjustedPositionToScreenPoint(this.pointList[this.curPoint + 1]);
                    this.m_pointerPosition = new Point(-1, -1);
                    this.m_state = TutorialState.DO_NOTHING;
                    retval = TutorialState.MOVE_POINTER;
                    break;
                case TutorialState.POINTER_ARRIVAL:
                    this.m_state = TutorialState.WAIT;
                    retval = TutorialState.POINTER_ARRIVAL;
                    
                    // The pointer is reported at the hop's destination only after arrival.
                    this.m_pointerPosition = this.TranslateAdjustedPositionToScreenPoint(this.pointList[this.curPoint + 1]);
                    this.waitTimeMS = 1000;
                    this.startWaitTime = DateTime.Now;
                    break;
                case TutorialState.WAIT:
                    // More than waitTimeMS must pass; until then the state stays WAIT and
                    // DO_NOTHING is returned.
                    if (DateTime.Now.Subtract(startWaitTime).TotalMilliseconds > waitTimeMS)
                    {
                        retval = TutorialState.SELECTION;
                        // With 67 points, the last hop starts at index 65 and ends at 66. After
                        // its selection the manager idles and builds no further hop, so curPoint +
                        // 1 never passes the filled entries.
                        if (this.curPoint >= (this.numPoints - 2))
                        {
                            this.m_state = TutorialState.DO_NOTHING;
                        }
                        else
                        {
                            this.m_state = TutorialState.MOVE_POINTER;
                        }
                    }
                    break;
                // DONE stays in place: every call clears the pointer and returns DONE until Reset
                // or PointerArrivedEvent changes the state.
                case TutorialState.DONE:
                    this.m_pointerPosition = new Point(-1, -1);
                    retval = this.m_state;
                    break;
                default: break;
            }

            return retval;
        }

        /// <summary>
        /// Sets POINTER_ARRIVAL whatever the current state is, including DONE, and ignores sender
        /// and arguments; the next Run acts on it.
        /// </summary>
        public void PointerArrivedEvent(object sender, AnimationFinishedEventArgs e)
        {
            this.m_state = TutorialState.POINTER_ARRIVAL;
        }

        public void Stop()
        {
            this.m_state = TutorialState.DONE;
        }

        /// <summary>
        /// Only the state is reset; the PRESTART branch of Run rebuilds the positions and curPoint.
        /// </summary>
        public void Reset()
        {
            this.m_state = TutorialState.PRESTART;
        }

        /// <summary>
        /// Inverse of TranslateAdjustedPositionToScreenPoint; it subtracts the same centring
        /// offset.
        /// </summary>
        private Point TranslateScreenPointToAdjustedPosition(Point p_point)
        {
            int widthDiff = GameStatus.surfaceSize.Width - 800;
            int heightDiff = GameStatus.surfaceSize.Height - 600;

            if (widthDiff < 0)
            {
                widthDiff = 0;
            }

            if (heightDiff < 0)
            {
                heightDiff = 0;
            }

            widthDiff /= 2;
            heightDiff /= 2;

            return new Point(p_point.X - widthDiff, p_point.Y - heightDiff);
        }

        /// <summary>
        /// Centres the 800x600 layout on a larger surface by adding half the extra width and
        /// height. On 1024x768, for example, the offset is (112,84), so (333,155) maps to
        /// (445,239). A dimension at or below 800 or 600 gets no offset, and integer division drops
        /// an odd leftover pixel.
        /// </summary>
        private Point TranslateAdjustedPositionToScreenPoint(Point p_point)
        {
            int widthDiff = GameStatus.surfaceSize.Width - 800;
            int heightDiff = GameStatus.surfaceSize.Height - 600;

            if (widthDiff < 0)
            {
                widthDiff = 0;
            }

            if (heightDiff < 0)
            {
                heightDiff = 0;
            }

            widthDiff /= 2;
            heightDiff /= 2;

            return new Point(p_point.X + widthDiff, p_point.Y + heightDiff);
        }

        public Point pointerPosition
        {
            get
            {
                return this.m_pointerPosition;
            }
        }

        public Point startPosition
        {
            get
            {
                return this.m_startPosition;
            }
        }

        public Point destPosition
        {
            get
            {
                return this.m_destPosition;
            }
        }
    }
}
