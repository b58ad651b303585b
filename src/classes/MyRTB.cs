/*
 * A rich text box that screens key presses before normal handling. Ctrl+V with a bitmap on the
 * clipboard is refused unless Registration reports activation, and returning true keeps the base
 * control from pasting. Alt+S shows a message, and every other key falls through to the
 * RichTextBox.
 */
using System.Windows.Forms;
using System.Drawing;

using System.Windows;



namespace DralaRix.classes
{
    class MyRTB:RichTextBox
    {
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool flag; int ret; IDataObject iData;
            flag = false;

            if (msg.Msg == 0x100 || msg.Msg == 0x0104) { //WM_KEYDOWN || WM_SYSKEYDOWN

                switch (keyData)
                {

                    case Keys.Alt | Keys.S:

                        MessageBox.Show("Alt+S");
                        break;
                    case Keys.Control | Keys.V:
                        // Runs on every Ctrl+V, even with no image on the clipboard, and each call
                        // builds a new Registration, which reads and may write the registry.
                        ret = getReg();

                        if (Clipboard.GetDataObject()!=null) {
                            iData=Clipboard.GetDataObject();
                            if(iData.GetDataPresent(DataFormats.Bitmap)){
                                if (ret!=1)
                                {

                                    MessageBox.Show("You are not allowed to add images if your software is not activated. \r\n Please visit www.product-site.example for details.");
                                    flag = true;
                                }
                                else
                                {

                                    flag = false;
                                }
                            }
                        }
                        break;
                }
            }
            // A refused paste ends here; any other key also goes to the context menu and the
            // form's shortcuts.
            return flag || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Maps isActivated to 1 or 0; only 1 lets an image paste through.
        /// </summary>
        protected int getReg()
        {

            Registration r = new Registration();
            if (r.isActivated())
            {
                return 1;
            }
            else
            {
                return 0;
            }
                  
        }
    }
}
