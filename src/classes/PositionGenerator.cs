/*
 * Computes starting screen coordinates for a window from a numeric position mode, and steps an
 * existing point one pixel diagonally, all measured against the primary screen's working area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DralaRix.classes
{
    class PositionGenerator
    {
        public int intX;
        public int intY;
        public int intScreenHeight;
        public int intScreenWidth;

        /// <summary>
        /// Leaves all four fields at zero, since no screen size is read and no position is chosen.
        /// </summary>
        public PositionGenerator()
        {
        }

        public PositionGenerator(int intPosMode, Random rnd)
        {
            // Both sizes must be stored before SetPos runs, because every mode derives its
            // coordinates from them.
            intScreenHeight = Screen.PrimaryScreen.WorkingArea.Height; // get the desktop window props
            intScreenWidth = Screen.PrimaryScreen.WorkingArea.Width; // get the desktop window props                                      
            SetPos(intPosMode, rnd);
        }

        private void SetPos(int intPosMode, Random rnd)
        {
            switch (intPosMode) // set random window position depending on the desired position mode
            {
                case 1:// random
                    // Next(n) returns 0 to n-1, so the random point lies inside the working area.
                    intX = rnd.Next(intScreenWidth);
                    intY = rnd.Next(intScreenHeight);
                    break;
                case 2: // center
                    intX = intScreenWidth / 2;
                    intY = intScreenHeight / 2;
                    break;
                case 3: // right bottom
                    // The full width and height put the point exactly on the bottom-right edge.
                    intX = intScreenWidth;
                    intY = intScreenHeight;
                    break;
                // Any mode other than 1 to 3, such as 0 or a negative value, falls back to the
                // centre.
                default:
                    intX = intScreenWidth / 2;
                    intY = intScreenHeight / 2;
                    break;
            }
        }

        /// <summary>
        /// Moves one pixel along each axis per call; for example (10, 20) with blnGoingDown false
        /// and blnGoingRight true becomes (11, 19).
        /// </summary>
        public static Point GetNewSsPos(Point currPoint, bool blnGoingDown, bool blnGoingRight)
        {
            Point newPoint = new Point();
            int intXOffset = 1;
            int intYOffset = 1;

            int intScreenHeight = Screen.PrimaryScreen.WorkingArea.Height; // get the desktop window props
            int intScreenWidth = Screen.PrimaryScreen.WorkingArea.Width; // get the desktop window props

            if (blnGoingDown)
                newPoint.Y = currPoint.Y + intYOffset; // increment y
            else
                newPoint.Y = currPoint.Y - intYOffset; // decrement y


            if (blnGoingRight)
                newPoint.X = currPoint.X + intXOffset; // increment x
            else
                newPoint.X = currPoint.X - intXOffset; // decrement x
          
            return newPoint;
        }
    }
}
