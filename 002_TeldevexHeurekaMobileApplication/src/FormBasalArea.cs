/*
 * Shows the basal area rows loaded for one reference unit as a scrolling list of seven rows, each
 * pairing a species code with its value, with the middle row highlighted as the current entry. The
 * constructor must load the rows, build the labels and fill the position list before drawing
 * position 0, because showPos reads all three. The up and down buttons and arrow keys go through
 * movePos, which moves the current position one step and redraws. The Left key or the close button
 * closes the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Map;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Microsoft.WindowsCE.Forms;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
	public partial class FormBasalArea : Form
	{
		private Project _project;
		private ReferenceUnit _ru;
		/// <summary>
		/// Index into _validPos for the highlighted middle row; movePos keeps it between 0 and
		/// Count - 1.
		/// </summary>
		private int _currentPos = 0;
		private List<TreePos> _listOfTrees;
		/// <summary>
		/// Maps display positions to indexes in _listOfTrees; validPos fills it with 0..n-1, so
		/// every loaded row is listed.
		/// </summary>
		private List<int> _validPos;


		private ClickableLabel[] _arrayValues;
		private ClickableLabel[] _arrayDesc;

		private System.Windows.Forms.Label labelInfo;
		private PictureBox pictureBox1;
		private HardwareButton hwb1;
		private PictureButton btnOk;
		private PictureButton btnDown;
		private PictureButton btnUp;
		private PictureButton btnClose;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="project"></param>
		public FormBasalArea(Project project, ReferenceUnit ru)
		{
			InitializeComponent();
			_project = project;
			_ru = ru;

			labelInfo.Text = "Basalarea";

			initValues();
			initControls();
			validPos();
			showPos(_currentPos);
		}

		private void initValues()
		{
			Dictionary<string, ColumnDesc> dRU = _project.ReferenceUnitDesc;
			// ColumnOrder is offset by one to get the index passed to GetValue.
			Guid ruGuid = new Guid(_ru.GetValue(dRU["ReferenceUnitGUID"].ColumnOrder - 1));


			DBSqlCeRead dbSel = new DBSqlCeRead(_project);
			_listOfTrees = dbSel.GetBasalArea(ruGuid);
		}

		private void validPos()
		{
			int index = 0;
			_validPos = new List<int>();

			foreach (TreePos pos in _listOfTrees)
			{
				_validPos.Add(index);
				index++;
			}
		}

		private void initControls()
		{
			// Integer division, so a 480-pixel display gives scale 2 and a 240-pixel display gives
			// scale 1.
			int scale = _project.DisplayWidth / 240;

			_arrayDesc = new ClickableLabel[7];
			_arrayValues = new ClickableLabel[7];
			for (int i = 0; i < 7; i++)
			{

				_arrayDesc[i] = new ClickableLabel();
				_arrayDesc[i].Parent = this;
				_arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
				_arrayDesc[i].Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
				_arrayDesc[i].Left = 0;
				// Rows step by 35 * scale but are 36 * scale tall, so adjacent borders overlap; at
				// scale 1 row 3 starts at 34 + 105 = 139.
				_arrayDesc[i].Top = 35 * i * scale + 34 * scale;
				_arrayDesc[i].Height = 36 * scale;
				_arrayDesc[i].Width = 70 * scale;
				_arrayDesc[i].Visible = true;
			}

			for (int i = 0; i < 7; i++)
			{

				_arrayValues[i] = new ClickableLabel();
				_arrayValues[i].Parent = this;
				_arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
				_arrayValues[i].Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
				// Starts one pixel inside the 70-wide description column so the two borders share
				// a line.
				_arrayValues[i].Left = scale * 69;
				_arrayValues[i].Top = 34 * scale + 35 * i * scale;
				_arrayValues[i].Height = 36 * scale;
				_arrayValues[i].Width = 131 * scale;
				_arrayValues[i].Visible = true;
			}
		}

		private void showPos(int currentPos)
		{
			// Row i shows entry currentPos - 3 + i, so row 3 is always the current entry. With
			// currentPos 0, rows 0 to 2 are hidden and rows 3 to 6 show entries 0 to 3 if they
			// exist.
			for (int i = 0; i < 7; i++)
			{
				// show values

				if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
				{
					_arrayValues[i].Position = _validPos[currentPos - (3 - i)];
					_arrayValues[i].Visible = true;
					// Rounded to one decimal place before the unit is appended.
					_arrayValues[i].Text = Convert.ToString(Math.Round(_listOfTrees[_validPos[currentPos - (3 - i)]].BasalArea, 1)) + " m2/ha";
				}
				else
				{
					_arrayValues[i].Visible = false;
				}

				// Only row 3 ever gets these colours, so no reset is needed when the list scrolls.
				if (i == 3)
				{
					_arrayValues[i].BackColor = Color.CornflowerBlue;
					_arrayValues[i].ForeColor = Color.Wheat;
				}
			}

			for (int i = 0; i < 7; i++)
			{
				// show species
				if (currentPos - (3 - i) >= 0 && currentPos - (3 - i) < _validPos.Count)
				{
					_arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
					_arrayDesc[i].Visible = true;
					_arrayDesc[i].Text = _listOfTrees[_validPos[currentPos - (3 - i)]].SpeciesCode.ToString();
				}
				else
				{
					_arrayDesc[i].Visible = false;
				}

				if (i == 3)
				{
					_arrayDesc[i].BackColor = Color.CornflowerBlue;
					_arrayDesc[i].ForeColor = Color.Wheat;
				}
			}


			// With an empty list every row is hidden and Count - 1 is -1, so Down stays enabled,
			// but movePos then does nothing.
			if (currentPos == (_validPos.Count - 1))
			{
				btnDown.Enabled = false;
				btnDown.Invalidate();
			}
			else
			{
				btnDown.Enabled = true;
				btnDown.Invalidate();
			}

			if (currentPos == 0)
			{
				btnUp.Enabled = false;
				btnUp.Invalidate();
			}
			else
			{
				btnUp.Enabled = true;
				btnUp.Invalidate();
			}
		}

		private void btnClose_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			this.Close();
		}

		private void movePos(int posToMove)
		{
			// A positive step moves down one entry and anything else moves up; at either end the
			// position and the display stay unchanged.
			if (posToMove > 0)
			{
				if (_currentPos < _validPos.Count - 1)
				{
					_currentPos++;
					showPos(_currentPos);
				}
			}
			else
			{
				if (_currentPos > 0)
				{
					_currentPos--;
					showPos(_currentPos);
				}
			}
		}

		/// <summary>
		/// The form has KeyPreview set, so it sees these keys before any child control does.
		/// </summary>
		private void FormBasalArea_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Up)
			{
				movePos(-1);
			}

			if (e.KeyCode == Keys.Down)
			{
				movePos(1);
			}

			if (e.KeyCode == Keys.Left)
			{
				this.Close();
			}
		}

		private void btnUp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			movePos(-1);
		}

		private void btnDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			movePos(1);
		}
	}
}
