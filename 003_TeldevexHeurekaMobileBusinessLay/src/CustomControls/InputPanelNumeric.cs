using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Utils;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls
{
    /// <summary>
    /// Number panel docked to the bottom of a form: the typed text, the field's description and
    /// buttons for the digits, the dot, back and close. Keys and buttons edit the text, and every
    /// edit hands the whole text to the form through one of the three events.
    /// </summary>
    public class InputPanelNumeric : UserControl
    {
        /// <summary>
        /// Called after a digit is added, with the whole text, e.g. "15" then "150".
        /// </summary>
        public delegate void ClickedNumeric(string numericValue);

        /// <summary>
        /// Called after the last character is removed, with the whole text left.
        /// </summary>
        public delegate void ClickedBack(string numericValue);

        /// <summary>
        /// Called after a dot is added, with the whole text, e.g. "15.".
        /// </summary>
        public delegate void ClickedDot(string numericValue);

        public event ClickedNumeric ClickedNumericEvent;
        public event ClickedBack ClickedBackEvent;
        public event ClickedDot ClickedDotEvent;

        // Key values as the forms forward them from KeyDown: '0'-'9' are 48-57.
        private const int KeyDot = 190;
        private const int KeyBack = 8;

        private Label labelValue;
        private Label labelInfo;

        private ColumnDesc _colDesc;
        private string _value = "";

        /// <summary>
        /// The project is not needed (FormBase passes null), nor the form: BringPanelToFront is
        /// given the form each time.
        /// </summary>
        public InputPanelNumeric(Project project, Form parentForm)
        {
            // Not selectable, so the form's KeyDown gets the arrow keys (Mono uses them to move focus).
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            Size = new Size(240, 144);

            labelValue = addLabel(0, 144, Color.Blue);
            labelValue.Font = new Font("Tahoma", 18F, FontStyle.Regular);
            labelInfo = addLabel(108, 192, Color.FromArgb(0, 192, 0));

            // Two rows of five digits under the value, which has the dot and back to its right.
            MouseEventHandler keyMouseUp = new MouseEventHandler(btnKey_MouseUp);
            for (int digit = 0; digit < 10; digit++)
                addButton("btn" + digit, 48 * (digit % 5), 36 + 36 * (digit / 5), 48 + digit, keyMouseUp);
            addButton("btnDot", 144, 0, KeyDot, keyMouseUp);
            addButton("btnBack", 192, 0, KeyBack, keyMouseUp);
            addButton("btnClose", 192, 108, 0, new MouseEventHandler(btnClose_MouseUp));
        }

        private Label addLabel(int top, int width, Color backColor)
        {
            Label label = new Label();
            label.BackColor = backColor;
            label.ForeColor = Color.White;
            label.Location = new Point(0, top);
            label.Size = new Size(width, 36);
            Controls.Add(label);
            return label;
        }

        /// <summary>
        /// A button without images (there is no art). The key buttons keep their key value in Tag.
        /// </summary>
        private void addButton(string name, int left, int top, int keyValue, MouseEventHandler mouseUp)
        {
            PictureButton button = new PictureButton();
            button.Name = name;
            button.Tag = keyValue;
            button.Location = new Point(left, top);
            button.Size = new Size(48, 36);
            button.MouseUp += mouseUp;
            Controls.Add(button);
        }

        /// <summary>
        /// A digit, dot or back button acts as its key would.
        /// </summary>
        private void btnKey_MouseUp(object sender, MouseEventArgs e)
        {
            KeyboardValue((int)((Control)sender).Tag);
        }

        private void btnClose_MouseUp(object sender, MouseEventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Shows the panel for a field, starting from the text the field's label shows. The forms
        /// call it again after moving or after each key, so it only takes over the current state.
        /// </summary>
        public void BringPanelToFront(Form parentForm, ColumnDesc colDesc, ClickableLabel cLabel)
        {
            _colDesc = colDesc;
            _value = cLabel.Text;
            labelValue.Text = _value;
            labelInfo.Text = colDesc.Description;

            // ClientSize, not Height: on Mono the form's Height includes its title bar.
            Left = 0;
            Top = parentForm.ClientSize.Height - Height;
            Parent = parentForm;
            this.Show();
            BringToFront();
        }

        /// <summary>
        /// True while the text lies within the field's ValidValues (Validation.IsInRange, as the
        /// lists colour their rows), e.g. "150" for "100-10000" but not "15". An empty text is
        /// invalid for numeric columns. True before any field is shown.
        /// </summary>
        public bool ValidValue
        {
            get
            {
                if (_colDesc == null)
                    return true;
                return Validation.IsInRange(_value, _colDesc.ValidValues, _colDesc.AllowNull, _colDesc.DataType);
            }
        }

        /// <summary>
        /// Edits the text with a key value forwarded from the form's KeyDown: a digit (48-57) is
        /// added, the period key (190) adds a dot, and Backspace (8) removes the last character
        /// (nothing happens when the text is empty). Other values are ignored.
        /// </summary>
        public void KeyboardValue(int keyValue)
        {
            if (keyValue >= 48 && keyValue <= 57)
            {
                showValue(_value + (char)keyValue);
                if (ClickedNumericEvent != null)
                    ClickedNumericEvent(_value);
            }
            else if (keyValue == KeyDot)
            {
                showValue(_value + ".");
                if (ClickedDotEvent != null)
                    ClickedDotEvent(_value);
            }
            else if (keyValue == KeyBack && _value.Length > 0)
            {
                showValue(_value.Substring(0, _value.Length - 1));
                if (ClickedBackEvent != null)
                    ClickedBackEvent(_value);
            }
        }

        private void showValue(string value)
        {
            _value = value;
            labelValue.Text = value;
        }
    }
}
