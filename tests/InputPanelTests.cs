/*
 * Tests the numeric and the left/right input panels on a bare 240 by 320 form, with no FormBase
 * around them. Each test builds a ColumnDesc for an integer field whose valid values give a range
 * or a set of choices. It then shows the panel for a ClickableLabel with BringPanelToFront, feeds
 * it key codes or steps, and records what the panel hands back through its events.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Xunit;

namespace Teldevex.Heureka.Mobile.Tests
{
    /// <summary>
    /// The input panels as the forms drive them: keys forwarded from KeyDown, events that write
    /// the handed text into the field's label, ValidValue checked before leaving a field.
    /// </summary>
    public class InputPanelTests
    {
        private static Form NewForm()
        {
            Form form = new Form();
            form.ClientSize = new Size(240, 320);
            return form;
        }

        /// <summary>
        /// ValidValues holds either a range such as 100-10000 or values split by '|', and
        /// ValidValuesDesc gives a description for each of those values in the same order.
        /// </summary>
        private static ColumnDesc Column(string validValues, string validValuesDesc)
        {
            ColumnDesc colDesc = new ColumnDesc();
            colDesc.Description = "Field";
            colDesc.DataType = SqlCeDataType.intCE;
            colDesc.ValidValues = validValues;
            colDesc.ValidValuesDesc = validValuesDesc;
            return colDesc;
        }

        [Fact]
        public void Numeric_keys_hand_the_whole_text_to_the_form()
        {
            using (Form form = NewForm())
            {
                InputPanelNumeric panel = new InputPanelNumeric(null, form);
                ColumnDesc colDesc = Column("100-10000", null);
                ClickableLabel label = new ClickableLabel();
                label.Text = "1";
                List<string> handed = new List<string>();
                // Like the forms' handlers: the label shows what the panel hands on.
                panel.ClickedNumericEvent += delegate(string text) { handed.Add("digit " + text); label.Text = text; };
                panel.ClickedDotEvent += delegate(string text) { handed.Add("dot " + text); label.Text = text; };
                panel.ClickedBackEvent += delegate(string text) { handed.Add("back " + text); label.Text = text; };
                // Showing the panel for the label takes the label's text, 1, as the starting text.
                panel.BringPanelToFront(form, colDesc, label);

                // Traced: '5' appends to 1, giving 15; 190 (Keys.OemPeriod) adds the dot; '0'
                // gives 15.0; and 65 (Keys.A) hands nothing on. Backspace, key code 8, removes one
                // character each time: 15., 15, 1, then empty. The fifth Backspace, on empty text,
                // raises no event.
                panel.KeyboardValue('5');
                panel.KeyboardValue(190);
                // FormBase shows the panel again after every key; the text goes on from the label.
                panel.BringPanelToFront(form, colDesc, label);
                panel.KeyboardValue('0');
                panel.KeyboardValue(65);
                for (int i = 0; i < 5; i++)
                    panel.KeyboardValue(8);

                Assert.Equal(new string[] { "digit 15", "dot 15.", "digit 15.0", "back 15.", "back 15", "back 1", "back " }, handed);
                Assert.Equal("", label.Text);
            }
        }

        [Fact]
        public void Numeric_valid_value_follows_the_column_range()
        {
            using (Form form = NewForm())
            {
                InputPanelNumeric panel = new InputPanelNumeric(null, form);
                // With no column shown yet, the panel reports a valid value.
                Assert.True(panel.ValidValue);

                panel.BringPanelToFront(form, Column("100-10000", null), new ClickableLabel());
                // Against the range 100-10000, empty text and 15 are invalid, while 150 and 150.5
                // are valid; a second dot makes it invalid again.
                Assert.False(panel.ValidValue);
                panel.KeyboardValue('1');
                panel.KeyboardValue('5');
                Assert.False(panel.ValidValue);
                panel.KeyboardValue('0');
                Assert.True(panel.ValidValue);
                panel.KeyboardValue(190);
                panel.KeyboardValue('5');
                Assert.True(panel.ValidValue);
                panel.KeyboardValue(190);
                Assert.False(panel.ValidValue);
            }
        }

        [Fact]
        public void Left_right_steps_hand_value_and_description_to_the_form()
        {
            using (Form form = NewForm())
            {
                InputpanelLeftRight panel = new InputpanelLeftRight(null, form);
                List<string> handed = new List<string>();
                panel.ClickedLeftEvent += delegate(string value, string valueDesc) { handed.Add("left " + value + " " + valueDesc); };
                panel.ClickedRightEvent += delegate(string value, string valueDesc) { handed.Add("right " + value + " " + valueDesc); };

                // No SelectionChangedEvent listener, as in the forms.
                panel.BringPanelToFront(form, Column("0|1|2", "Random|Systematic|Other"), new ClickableLabel(), "0");
                // Starting at value 0, Right moves to 1, Left returns to 0, and a further Left
                // wraps round to the last value, 2. Each step hands on the value with its
                // description.
                panel.RightKey();
                panel.LeftKey();
                panel.LeftKey();

                Assert.Equal(new string[] { "right 1 Systematic", "left 0 Random", "left 2 Other" }, handed);
            }
        }
    }
}
