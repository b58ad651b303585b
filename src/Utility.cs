/*
 * Builds GDI+ fonts and text bitmaps, and offers small helpers for a rich text box, image file
 * paths and image opacity. GenerateFont picks a base style from the family name and the styles the
 * family supports, then adds each requested style the family allows. The first Rasterize overload
 * falls back to GenerateFont when it gets no font. Both Rasterize overloads measure the text on
 * the given control, draw it in a named color on a black 24-bit bitmap of that size, and make the
 * top-left pixel's color transparent. The only state kept between calls is the Random that
 * GetRandomDeacCode draws from.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace DralaRix
{
    /// <summary>
    /// The static members need no instance, but GetScreensaverBackgrounds, VerifyInstallation,
    /// RemoveTrailLines, GetRandomDeacCode and IsTrialVersion are instance methods, so callers must
    /// create a Utility to use them.
    /// </summary>
    class Utility
    {
        /// <summary>
        /// The base style comes from the name: "Monotype Corsiva" starts italic, "Berlin Sans FB
        /// Demi" starts bold, and any other family starts regular, or italic when it has no regular
        /// face. Each requested flag is then added only if the family reports that style, and each
        /// step builds a new Font from the previous one's family, size and style. For example,
        /// Arial with isBold and isUnderline goes from Regular to Bold and then to Bold|Underline.
        /// A family name that is not installed makes the FontFamily constructor throw.
        /// </summary>
        public static Font GenerateFont(string strFontName, float fltFontSize, string strColor, bool isBold, bool isItalic, bool isUnderline, bool isStrikeout)
        {
            FontFamily fam = new FontFamily(strFontName);
            Font fnt;
            if (strFontName == "Monotype Corsiva")
            {
                fnt = new Font(strFontName, fltFontSize, FontStyle.Italic);
            }
            else
            {
                if (strFontName == "Berlin Sans FB Demi")
                {
                    fnt = new Font(strFontName, fltFontSize, FontStyle.Bold);
                }
                else
                {
                    if (fam.IsStyleAvailable(FontStyle.Regular))
                        fnt = new Font(strFontName, fltFontSize);
                    else
                        fnt = new Font(strFontName, fltFontSize, FontStyle.Italic);
                }
            }

            if (isBold)
            {
                if (fam.IsStyleAvailable(FontStyle.Bold))
                    fnt = new Font(fnt, fnt.Style | FontStyle.Bold);
            }
            if (isItalic)
            {
                if (fam.IsStyleAvailable(FontStyle.Italic))
                    fnt = new Font(fnt, fnt.Style | FontStyle.Italic);
            }
            if (isUnderline)
            {
                if (fam.IsStyleAvailable(FontStyle.Underline))
                    fnt = new Font(fnt, fnt.Style | FontStyle.Underline);
            }
            if (isStrikeout)
            {
                if (fam.IsStyleAvailable(FontStyle.Strikeout))
                    fnt = new Font(fnt, fnt.Style | FontStyle.Strikeout);
            }

            // With no flags set, a family with a regular face keeps its current style. Otherwise
            // Bold is added, or Italic if Bold is not available, so the returned font uses a face
            // the family actually has.
            if ((!isBold) && (!isUnderline) && (!isItalic) && (!isStrikeout))
            {
                if (fam.IsStyleAvailable(FontStyle.Regular))
                    fnt = new Font(fnt, fnt.Style);
                else if (fam.IsStyleAvailable(FontStyle.Bold))
                    fnt = new Font(fnt, fnt.Style | FontStyle.Bold);
                else if (fam.IsStyleAvailable(FontStyle.Italic))
                    fnt = new Font(fnt, fnt.Style | FontStyle.Italic);
            }
            return fnt;
        }

        /// <summary>
        /// Each call returns a new table mapping ten image file names to display titles. Hashtable
        /// does not keep insertion order, so callers that list the titles get them in no fixed
        /// order. Add throws on a duplicate key, so any new entry needs a unique file name.
        /// </summary>
        public System.Collections.Hashtable GetScreensaverBackgrounds()
        {
            System.Collections.Hashtable TempHashtable = new System.Collections.Hashtable();
            TempHashtable.Add("1.jpg", "Fall Forest");
            TempHashtable.Add("2.jpg", "Lake Sunset");
            TempHashtable.Add("3.jpg", "Wild Flower");
            TempHashtable.Add("4.jpg", "Under Water");
            TempHashtable.Add("5.jpg", "Beach Scene");
            TempHashtable.Add("6.jpg", "Snow Mountains");
            TempHashtable.Add("7.jpg", "Desert Sands");
            TempHashtable.Add("8.jpg", "Ocean Aquarium");
            TempHashtable.Add("9.jpg", "Boat in the Mist");
            TempHashtable.Add("10.jpg", "Red Desert Rocks");
            return TempHashtable;
        }
        /// <summary>
        /// No check is made; the result is the constant true.
        /// </summary>
        public bool VerifyInstallation()
        {
            return true;
        }

        /// <summary>
        /// Scans the lines from the top, and at the first line whose one-character selection
        /// reports Empty, removes the line breaks at the end of the text. If no line reports Empty,
        /// the text is left unchanged. The line count is read once before any edit.
        /// </summary>
        public void RemoveTrailLines(RichTextBox rtbProgramText)
        {
            int iLen = rtbProgramText.Lines.Length;
            for (int i = 0; i < iLen; i++)
            {
                rtbProgramText.Focus();
                // The selection is placed on the first character of line i, so SelectionType
                // describes what begins that line.
                rtbProgramText.SelectionStart = rtbProgramText.GetFirstCharIndexFromLine(i);
                rtbProgramText.SelectionLength = 1;
                if (rtbProgramText.SelectionType == RichTextBoxSelectionTypes.Empty)
                {
                    // The line breaks that end the text are cut in the box itself, so that pictures
                    // stay; the lines after them are gone, so the loop ends.
                    string strText = rtbProgramText.Text;
                    int intEnd = strText.Length;
                    // Only '\n' is counted, because RichTextBox.Text separates lines with '\n'.
                    // For example, with "ab\n\n" intEnd goes from 4 to 2, and Select(2, 2) then
                    // removes both breaks, leaving "ab". A space or other character before a break
                    // stops the count.
                    while (intEnd > 0 && strText[intEnd - 1] == '\n')
                        intEnd--;
                    rtbProgramText.Select(intEnd, strText.Length - intEnd);
                    rtbProgramText.SelectedText = "";
                    break;
                }
            }

        }
        /// <summary>
        /// One generator per Utility instance, so repeated calls draw from a single sequence
        /// instead of reseeding on every call.
        /// </summary>
        private Random rndClass = new Random();
        public string GetRandomDeacCode()
        {
            string[] strDeacCodes = { "MD8798D6G", "DU8RB6GTB", "L19HTRD5JY", "RN6G9JHGF", "DX9LS8VRL" };
            // The upper bound of Next is exclusive, so the index runs from 0 to 4 and each of the
            // five codes can be picked.
            int iIndex = rndClass.Next(0, strDeacCodes.Length);
            return strDeacCodes[iIndex].ToString();
        }
        /// <summary>
        /// The result is the constant false.
        /// </summary>
        public bool IsTrialVersion()
        {
            return false;
        }

        /// <summary>
        /// Returns a new bitmap that the caller owns and must dispose. When no font is given, Arial
        /// 16 is generated whether or not the control is named SplasherWindow. Text that is empty
        /// or all whitespace is drawn as a single space.
        /// </summary>
        public static System.Drawing.Bitmap Rasterize(string strTextToRasterize, Font fntFont, string strFGColor, string strBGColor, string strLoc, Control ctrl)
        {
            string strText = strTextToRasterize;
            if (fntFont == null)
            {
                string ctrlName = ctrl.Name;
                if (ctrlName == "SplasherWindow")
                    fntFont = GenerateFont("Arial", 16f, "navy", false, false, false, false);
                else
                    fntFont = GenerateFont("Arial", 16f, "navy", false, false, false, false);
            }
            if (strText.Trim() == "")
                strText = " ";
            int TextLen = strText.Length;
            int intFontHeight = 12;

            try
            {
                // Convert.ToInt32 rounds the float size to the nearest even integer on a tie, so
                // 12.5 becomes 12. If the conversion throws, the height stays at 12.
                intFontHeight = Convert.ToInt32(fntFont.Size);
            }
            catch (Exception ex)
            {
                intFontHeight = 12;
            }
            int intVMirror = 1;
            int byAntiAlias = 1;

            int intRasterImgWidth;
            int intRasterImgHeight;
            if (intVMirror == 1)
            {
                intRasterImgWidth = (intFontHeight * TextLen) - ((TextLen * intFontHeight) / 3);
                if (intFontHeight > 28)
                    intRasterImgHeight = intFontHeight + 25;
                else
                    intRasterImgHeight = intFontHeight + 10;
            }
            else
            {
                intRasterImgWidth = intFontHeight + 20;
                intRasterImgHeight = (int)(intFontHeight * TextLen * 1.5);
            }
            // CreateGraphics needs the control's window handle and must run on its UI thread. The
            // measurement therefore uses that control's display settings.
            System.Drawing.Graphics genericGraphics = ctrl.CreateGraphics();
            SizeF strMeasure = genericGraphics.MeasureString(strTextToRasterize, fntFont);
            // The final size comes from measuring the caller's original text: the width plus 10
            // pixels, and the rounded height. Sizes at or below zero are raised to 1 so that the
            // Bitmap constructor gets valid dimensions.
            intRasterImgWidth = System.Convert.ToInt32(strMeasure.Width) + 10;
            intRasterImgHeight = System.Convert.ToInt32(strMeasure.Height);
            genericGraphics.Dispose();
            if (intRasterImgWidth <= 0)
                intRasterImgWidth = 1;
            if (intRasterImgHeight <= 0)
                intRasterImgHeight = 1;
            RectangleF rectfDrawImgArea = new RectangleF(0, 0, intRasterImgWidth, intRasterImgHeight);
            System.Drawing.Bitmap bmpTempImage = new System.Drawing.Bitmap(intRasterImgWidth, intRasterImgHeight, PixelFormat.Format24bppRgb);

            System.Drawing.Graphics gfxRasterBuffer = System.Drawing.Graphics.FromImage(bmpTempImage);
            gfxRasterBuffer.SmoothingMode = SmoothingMode.AntiAlias;
            if (byAntiAlias == 1)
                gfxRasterBuffer.TextRenderingHint = TextRenderingHint.AntiAlias;
            // A name that is not a known color gives a color whose ARGB components are all zero.
            Color ctlFGCol = System.Drawing.Color.FromName(strFGColor);
            SolidBrush sldBrshFGCol = new SolidBrush(ctlFGCol);

            SolidBrush sldBrshBGCol = new SolidBrush(Color.Black);

            int intFontStyle = 0;
            if (intFontStyle == 1)
            {
                gfxRasterBuffer.FillRectangle(sldBrshBGCol, rectfDrawImgArea);
            }
            else
            {
                //Screen background
                gfxRasterBuffer.FillRectangle(sldBrshBGCol, rectfDrawImgArea);
            }
            StringFormat stringFormat = new StringFormat();
            int byProgDirection = 2;
            if (byProgDirection == 1 && intVMirror == 1)/* Vertical Mirroring */
            {
                stringFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }
            else if (byProgDirection == 1 && intVMirror > 1)/* Vertical Horizontal*/
            {
                System.Text.StringBuilder newStrTextToRasterize = new System.Text.StringBuilder();
                for (int intCounter = TextLen - 1; intCounter >= 0; intCounter--)
                {
                    newStrTextToRasterize.Insert((TextLen - 1) - intCounter, strText[intCounter]);
                }
                strText = newStrTextToRasterize.ToString();
            }
            if (intVMirror > 1)
            {
                rectfDrawImgArea.X = intRasterImgWidth / 4;
                rectfDrawImgArea.Width = intFontHeight - (intFontHeight / 4);
            }
            int byAlign = 1;
            switch (strLoc)
            {
                case "Random":
                    byAlign = 2;
                    break;
                case "LowerLeft":
                    byAlign = 3;
                    break;
                case "Center":
                    byAlign = 2;
                    break;
                default:
                    byAlign = 2;
                    break;
            }
            byAlign = 1;

            // byAlign is 1 at this point whatever strLoc held, so the text is drawn with Near
            // alignment from the top-left of the rectangle.
            if (byAlign == 1)
                stringFormat.Alignment = StringAlignment.Near;
            else if (byAlign == 2)//Center Align
                stringFormat.Alignment = StringAlignment.Center;
            else
                stringFormat.Alignment = StringAlignment.Far;

            gfxRasterBuffer.DrawString(strText, fntFont, sldBrshFGCol, rectfDrawImgArea, stringFormat);
            gfxRasterBuffer.Dispose();
            sldBrshFGCol.Dispose();
            sldBrshBGCol.Dispose();
            stringFormat.Dispose();

            // With Near alignment the top-left pixel is normally the black fill, so every pixel of
            // that exact color becomes transparent. Text drawn in black would vanish as well.
            // Anti-aliased edge pixels blended toward black are not an exact match and stay
            // opaque.
            bmpTempImage.MakeTransparent(bmpTempImage.GetPixel(0, 0));

            return bmpTempImage;
        }
        /// <summary>
        /// Works like the first overload, except that the text brush gets an alpha value from
        /// dblOpacity. There is no fallback for a null font: fntFont.Size is read directly, and its
        /// conversion is not wrapped in a try.
        /// </summary>
        public static System.Drawing.Bitmap Rasterize(string strTextToRasterize, Font fntFont, string strFGColor, string strBGColor, string strLoc, Control ctrl, double dblOpacity)
        {
            string strText = strTextToRasterize;
            if (strText.Trim() == "")
                strText = " ";
            int TextLen = strText.Length;
            int intFontHeight = Convert.ToInt32(fntFont.Size);
            int intVMirror = 1;
            int byAntiAlias = 1;

            int intRasterImgWidth;
            int intRasterImgHeight;
            if (intVMirror == 1)
            {
                intRasterImgWidth = (intFontHeight * TextLen) - ((TextLen * intFontHeight) / 3);
                if (intFontHeight > 28)
                    intRasterImgHeight = intFontHeight + 25;
                else
                    intRasterImgHeight = intFontHeight + 10;
            }
            else
            {
                intRasterImgWidth = intFontHeight + 20;
                intRasterImgHeight = (int)(intFontHeight * TextLen * 1.5);
            }
            System.Drawing.Graphics genericGraphics = ctrl.CreateGraphics();
            SizeF strMeasure = genericGraphics.MeasureString(strTextToRasterize, fntFont);
            intRasterImgWidth = System.Convert.ToInt32(strMeasure.Width) + 10;
            intRasterImgHeight = System.Convert.ToInt32(strMeasure.Height);
            genericGraphics.Dispose();
            if (intRasterImgWidth <= 0)
                intRasterImgWidth = 1;
            if (intRasterImgHeight <= 0)
                intRasterImgHeight = 1;
            RectangleF rectfDrawImgArea = new RectangleF(0, 0, intRasterImgWidth, intRasterImgHeight);
            System.Drawing.Bitmap bmpTempImage = new System.Drawing.Bitmap(intRasterImgWidth, intRasterImgHeight, PixelFormat.Format24bppRgb);

            System.Drawing.Graphics gfxRasterBuffer = System.Drawing.Graphics.FromImage(bmpTempImage);
            gfxRasterBuffer.SmoothingMode = SmoothingMode.AntiAlias;
            if (byAntiAlias == 1)
                gfxRasterBuffer.TextRenderingHint = TextRenderingHint.AntiAlias;
            Color ctlFGCol = System.Drawing.Color.FromName(strFGColor);
            // dblOpacity must lie in the range 0 to about 1.0019. A result outside 0 to 255 makes
            // Color.FromArgb throw. For example, 0.5 gives 127.5, which rounds to 128.
            int intToAlphaVal = Convert.ToInt32(255 * dblOpacity);
            Color ctlFGColWithOpacity = Color.FromArgb(intToAlphaVal, ctlFGCol.R, ctlFGCol.G, ctlFGCol.B);
            // The 24-bit bitmap stores no alpha channel. A partly transparent brush is therefore
            // blended into the black fill and stored as a darker opaque color. For example, navy
            // (0,0,128) at 0.5 opacity becomes about (0,0,64), so opacity dims the text rather
            // than making it see-through.
            SolidBrush sldBrshFGCol = new SolidBrush(ctlFGColWithOpacity);

            SolidBrush sldBrshBGCol = new SolidBrush(Color.Black);

            int intFontStyle = 0;
            if (intFontStyle == 1)
            {
                gfxRasterBuffer.FillRectangle(sldBrshBGCol, rectfDrawImgArea);
            }
            else
            {
                //Screen background
                gfxRasterBuffer.FillRectangle(sldBrshBGCol, rectfDrawImgArea);
            }
            StringFormat stringFormat = new StringFormat();
            int byProgDirection = 2;
            if (byProgDirection == 1 && intVMirror == 1)/* Vertical Mirroring */
            {
                stringFormat.FormatFlags = StringFormatFlags.DirectionRightToLeft;
            }
            else if (byProgDirection == 1 && intVMirror > 1)/* Vertical Horizontal*/
            {

                System.Text.StringBuilder newStrTextToRasterize = new System.Text.StringBuilder();
                for (int intCounter = TextLen - 1; intCounter >= 0; intCounter--)
                {
                    newStrTextToRasterize.Insert((TextLen - 1) - intCounter, strText[intCounter]);
                }
                strText = newStrTextToRasterize.ToString();
            }
            if (intVMirror > 1)
            {
                rectfDrawImgArea.X = intRasterImgWidth / 4;
                rectfDrawImgArea.Width = intFontHeight - (intFontHeight / 4);
            }
            int byAlign = 1;
            switch (strLoc)
            {
                case "Random":
                    byAlign = 2;
                    break;
                case "LowerLeft":
                    byAlign = 3;
                    break;
                case "Center":
                    byAlign = 2;
                    break;
                default:
                    byAlign = 2;
                    break;
            }
            byAlign = 1;

            if (byAlign == 1)
                stringFormat.Alignment = StringAlignment.Near;
            else if (byAlign == 2)//Center Align
                stringFormat.Alignment = StringAlignment.Center;
            else
                stringFormat.Alignment = StringAlignment.Far;

            gfxRasterBuffer.DrawString(strText, fntFont, sldBrshFGCol, rectfDrawImgArea, stringFormat);
            gfxRasterBuffer.Dispose();
            sldBrshFGCol.Dispose();
            sldBrshBGCol.Dispose();
            stringFormat.Dispose();

            // As in the first overload, this clears the black background. Dimmed text pixels are
            // not exact black, so they stay visible.
            bmpTempImage.MakeTransparent(bmpTempImage.GetPixel(0, 0));

            return bmpTempImage;
        }
        public static string GenerateImageFilePath(int intProgramId, int intLineNum, bool isMainProgram)
        {
            string filePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\DorlaVio\\data";
            if (isMainProgram)
            {
                filePath += "\\programs";
            }
            else
            {
                filePath += "\\screensaver\\programs";
            }

            filePath += "\\" + intProgramId.ToString() + "\\" + intProgramId.ToString() + "_" + intLineNum.ToString() + ".jpg";
            return filePath;
        }
        public static System.Drawing.Image SetImgOpacity(System.Drawing.Image imgPic, float imgOpac)
        {
            // The new Bitmap uses the default 32-bit ARGB format, so the reduced alpha survives in
            // the result.
            Bitmap bmpPic = new Bitmap(imgPic.Width, imgPic.Height);
            Graphics gfxPic = Graphics.FromImage(bmpPic);
            ImageAttributes imgAttributes = new ImageAttributes();
            ColorMatrix mtxColorMatrix = new ColorMatrix();
            // A new ColorMatrix starts as the identity. Matrix33 scales each pixel's alpha by
            // imgOpac, so 0.5 turns an opaque pixel to about half alpha while the RGB values stay
            // the same.
            mtxColorMatrix.Matrix33 = imgOpac;
            imgAttributes.SetColorMatrix(mtxColorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            // The source image is redrawn at its own size into the new bitmap. The caller keeps
            // ownership of imgPic and also owns the returned image.
            gfxPic.DrawImage(imgPic, new Rectangle(0, 0, bmpPic.Width, bmpPic.Height), 0, 0, imgPic.Width, imgPic.Height, GraphicsUnit.Pixel, imgAttributes);
            gfxPic.Dispose();
            imgAttributes.Dispose();
            return bmpPic;
        }
    }
}
