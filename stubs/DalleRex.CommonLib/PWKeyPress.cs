// Stand-in for DalleRex.CommonLib's PWKeyPress: key filters for text boxes. Each returns true for a
// key to reject (the callers assign it to KeyPressEventArgs.Handled).
using System;
using System.Globalization;
using System.Windows.Forms;

namespace DalleRex.CommonLib
{
    public class PWKeyPress
    {
        /// <summary>
        /// Number entry: digits and editing keys pass; one decimal point, and a minus sign only at the
        /// start, pass when the text (less its selection) has none yet.
        /// </summary>
        public static bool Validate(TextBox a_objTextBox, char a_chrKey)
        {
            if (char.IsControl(a_chrKey) || char.IsDigit(a_chrKey))
                return false;

            string strDecimal = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string strRest = a_objTextBox.Text.Remove(a_objTextBox.SelectionStart, a_objTextBox.SelectionLength);

            if (a_chrKey == '.' || a_chrKey.ToString() == strDecimal)
                return strRest.IndexOf('.') >= 0 || strRest.Contains(strDecimal);
            if (a_chrKey == '-')
                return a_objTextBox.SelectionStart != 0 || strRest.IndexOf('-') >= 0;
            return true;
        }

        /// <summary>Phone number entry: digits, editing keys, space and + ( ) - , * # pass.</summary>
        public static bool ValidatePhoneNumber(char a_chrKey)
        {
            if (char.IsControl(a_chrKey) || (a_chrKey >= '0' && a_chrKey <= '9'))
                return false;
            return " +()-,*#".IndexOf(a_chrKey) < 0;
        }

        /// <summary>
        /// Copy, cut and paste keys (Ctrl+C, Ctrl+X, Ctrl+V) on a text box: does
        /// the copy, cut or paste itself and returns true, so that the caller swallows the key press that
        /// follows (the pasted text does not pass the key filter). False for any other key.
        /// </summary>
        public static bool CopyPasteTextBox(object sender, KeyEventArgs e)
        {
            TextBox objTextBox = sender as TextBox;
            if (objTextBox == null)
                return false;

            if (!e.Control || e.Alt)
                return false;
            if (e.KeyCode == Keys.C)
                objTextBox.Copy();
            else if (e.KeyCode == Keys.X)
                objTextBox.Cut();
            else if (e.KeyCode == Keys.V)
                objTextBox.Paste();
            else
                return false;

            e.Handled = true;
            return true;
        }
    }
}
