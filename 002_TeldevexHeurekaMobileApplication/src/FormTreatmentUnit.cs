/*
 * Shows and edits one treatment unit's column values on a small screen, listing only the columns
 * that the project's descriptions mark as visible. The constructor builds _validPos, the list of
 * visible column indexes. Load then builds seven label rows, copies sampling parameters to the
 * project and shows position 0. Row 3 is always the current column: Enter opens a numeric or
 * left/right input panel for it, and the panels' events write straight into the unit. Right runs a
 * check and opens the plot list; Left or Close runs a check before closing, and the Closing event
 * saves the unit and copies area and radii to the project.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls;
using Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.Tables;
using Teldevex.Heureka.Mobile.DataBaseLayer.HeuInventory;

namespace Teldevex.Heureka.Mobile.ApplicationLayer.HeuInventory
{
	/// <summary>
	/// Beskrivning för detaljform. Lista uppgifter för beståndsenhet
	/// </summary>
	public class FormTreatmentUnit : System.Windows.Forms.Form
	{
		TreatmentUnit		_tu;
		Project				_project;
		/// <summary>
		/// Position within _validPos, not within the unit's column list; the column shown in the
		/// centre row is _validPos[_currentPos].
		/// </summary>
		int					_currentPos;
        FormReferenceUnitList _formRu;
        /// <summary>
        /// Seven value labels, with row 3 the current row and three rows on each side. showPos sets
        /// each label's Position to the unit column index it shows.
        /// </summary>
        ClickableLabel[]		_arrayValues;
        ClickableLabel[]		_arrayDesc;
		InputPanelNumeric			_InputPanelNumeric;
		InputpanelLeftRight		_InputPanelLeftRight;
		/// <summary>
		/// Unit column indexes of the visible columns, in the unit's own column order.
		/// </summary>
		List<int>				_validPos;
		private System.Windows.Forms.PictureBox pictureBox1;
		private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnOk;
		private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnDown;
		private Microsoft.WindowsCE.Forms.HardwareButton hwb1;
		private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnUp;
		private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnClose;
		private System.Windows.Forms.Label labelInfo;
		private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnRight;
		private Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton btnControl;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Konsruktor
		/// </summary>
		public FormTreatmentUnit(Project project, TreatmentUnit tu)
		{
			InitializeComponent();
			_project = project;
			_tu = tu;
			// A SplitId of zero gives "TU: " plus the description alone; otherwise the split
			// number is appended, e.g. description A and split 2 give "TU: A - 2".
			if (Convert.ToInt32(_tu.SplitId).Equals(0))
			{
				labelInfo.Text = "TU: " + _tu.Description;
			}
			else
			{
				labelInfo.Text = "TU: " + _tu.Description + " - " + _tu.SplitId.ToString();
			}

			// The panels are created here, but their events are subscribed only in initControls
			// when the form loads.
			_InputPanelNumeric			= new InputPanelNumeric(_project, this);
			_InputPanelLeftRight		= new InputpanelLeftRight(_project, this);
			// Must run before Load, because showPos, movePos and showPanel all index through
			// _validPos.
			validPos();
		}
		/// <summary>
		/// Hitta endast synliga parametrar. Skapa lista med tillåtna index i: _validPos
		/// </summary>
		private void validPos()
		{
			//Hämta synlighet från _project.TreatmentUnitDesc
			List<ColumnValue>	lstVal	= _tu.GetTreatmentUnit;
			Dictionary<string, ColumnDesc> dictDesc	= _project.TreatmentUnitDesc;

			int index = 0;
			_validPos = new List<int>();
			foreach (ColumnValue cv in lstVal)
			{
				// The dictionary indexer throws KeyNotFoundException if a column name has no
				// description.
				if (dictDesc[cv.Name].Visible)
				{
					// index counts every column, hidden ones too, so stored values are positions
					// in the full list: visibility true, false, true gives [0, 2].
					_validPos.Add(index);
				}
				index++;
			}
		}
		/// <summary>
		/// hämta korrekt index från sorterad lista med endast tillåtna kolumner
		/// </summary>
		/// <param name="pos">Inkommande position</param>
		/// <returns>Korrekt position</returns>
		private int getPos(int pos)
		{
			// Reverse lookup from a unit column index to its position in _validPos. With [0, 2],
			// getPos(2) returns 1; an index that is not found falls back to 0, the first visible
			// column.
			for (int i = 0; i < _validPos.Count; i++)
			{
				if (pos == _validPos[i])
				{
					return i;
				}
			}
			return 0;
		}
		/// <summary>
		/// Initiera kontroller
		/// </summary>
		private void initControls()
		{
			_InputPanelNumeric.ClickedNumericEvent	+= new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
			_InputPanelNumeric.ClickedBackEvent		+= new InputPanelNumeric.ClickedBack(ClickedBack_Event);
			_InputPanelNumeric.ClickedDotEvent		+= new InputPanelNumeric.ClickedDot(ClickedDot_Event);

            _InputPanelLeftRight.ClickedLeftEvent   += new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
            _InputPanelLeftRight.ClickedRightEvent  += new InputpanelLeftRight.ClickedRight(ClickedRight_Event);

			// Integer scale from the display width relative to 240 pixels: 480 gives 2, while 320
			// gives 1 because the remainder is dropped.
			int mult					= _project.DisplayWidth / 240;

			_arrayDesc	= new ClickableLabel[7];
			_arrayValues	= new ClickableLabel[7];
			for (int i = 0; i < 7; i++)
			{
				_arrayDesc[i]	= new ClickableLabel();
				_arrayDesc[i].Parent = this;
				_arrayDesc[i].BorderStyle = BorderStyle.FixedSingle;
				_arrayDesc[i].Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
				_arrayDesc[i].Left = 0;
				// Rows are 36*mult tall but only 35*mult apart, so borders overlap. At mult 1 row
				// i starts at 34 + 35i, putting row 6 at 244.
				_arrayDesc[i].Top = 35 * i * mult + 34 * mult;
				_arrayDesc[i].Height = 36 * mult;
				_arrayDesc[i].Width = 70 * mult;
				_arrayDesc[i].Visible = true;
				_arrayDesc[i].Click += new System.EventHandler(ClickLableDesc_Click);
			}
			for (int i = 0; i < 7; i++)
			{
				_arrayValues[i] = new ClickableLabel();
				_arrayValues[i].Parent = this;
				_arrayValues[i].BorderStyle = BorderStyle.FixedSingle;
				_arrayValues[i].Font = new System.Drawing.Font("Tahoma", 12F, System.Drawing.FontStyle.Regular);
				// Starts one pixel per mult inside the 70-wide description column, so the two
				// borders overlap.
				_arrayValues[i].Left = 69 * mult;
				_arrayValues[i].Top = 35 * i * mult + 34 * mult;
				_arrayValues[i].Height = 36 * mult;
				_arrayValues[i].Width = 131 * mult;
				_arrayValues[i].Visible = true;
				_arrayValues[i].Click += new System.EventHandler(ClickLableValue_Click);
			}

			//Ta fram vilken bestånsenhet som visas
			Dictionary<string, ColumnDesc>	dictDesc	= _project.TreatmentUnitDesc;
			// ColumnOrder is 1-based, hence the minus one. The GUID is stored on the project
			// before the existence query below uses it.
			_project.TreamentUnitGuid					= new Guid(_tu.GetValue(dictDesc["TreatmentUnitGUID"].ColumnOrder - 1));
			DBSqlCeRead x								= new DBSqlCeRead(_project);

			// Tells the project whether trees or plants already exist for this unit.
			_project.UpdateTreeOrPlantExist(x.TreeOrPlantExistInTreatmentUnit(_project.TreamentUnitGuid));
			dictDesc	= _project.TreatmentUnitDesc;
		}
        private void ClickLableDesc_Click(object sender, EventArgs e) { }
		private void ClickLableValue_Click(object sender, EventArgs e)
		{
			// While the numeric panel holds an invalid value, clicks are ignored so the user
			// cannot leave the row.
			if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
				return;
			// Moves the current row to the clicked label; showPanel(false) then hides any open
			// panel rather than opening one.
			ColumnDesc		cd	= UserClickLabel(sender, e);
			showPanel(false);
		}
		/// <summary>
		/// Visa antigen talpanel eller panel för vänster höger val
		/// </summary>
		/// <param name="keyEnter"></param>
		private void showPanel(bool keyEnter)
		{
			Dictionary<string, ColumnDesc>	dictDesc	= _project.TreatmentUnitDesc;
			// Maps the current position to the unit column, then its name to the column
			// description.
			ColumnDesc		cd							= dictDesc[_tu.GetName(this._validPos[_currentPos])];
			if (cd.Visible)
			{
				if (cd.ValidValues != null)
				{
					// ValidValues is a pipe-separated list. With more than one entry, e.g.
					// "1|2|3", the left/right panel is used; a single entry or a null list falls
					// to the numeric panel.
					string[] s		= cd.ValidValues.Split('|');
					if (s.Length > 1)
					{
						_InputPanelNumeric.Hide();

						// A panel is only brought up when it is hidden and Enter was pressed.
						// Every other call keeps the matching panel hidden, so moving rows or
						// pressing OK again closes any open panel.
						if (!_InputPanelLeftRight.Visible & keyEnter)
							_InputPanelLeftRight.BringPanelToFront(this, cd, _arrayValues[3], _tu.GetValue(this._validPos[_currentPos]));
						else
							_InputPanelLeftRight.Visible = false;
					}
					else
					{
						_InputPanelLeftRight.Hide();

						if (!_InputPanelNumeric.Visible & keyEnter)
							_InputPanelNumeric.BringPanelToFront(this, cd, _arrayValues[3]);
						else
							_InputPanelNumeric.Visible = false;
					}
				}
				else
				{
					_InputPanelLeftRight.Hide();

					if (!_InputPanelNumeric.Visible & keyEnter)
						_InputPanelNumeric.BringPanelToFront(this, cd, _arrayValues[3]);
					else
						_InputPanelNumeric.Visible = false;
				}
				
			}
			else
			{
				// A column that is not visible gets neither panel.
				_InputPanelLeftRight.Hide();
				 _InputPanelNumeric.Hide();
			}
		}
        private ColumnDesc UserClickLabel(object sender, EventArgs e)
		{
            ClickableLabel			lb		= (ClickableLabel)sender;
			Dictionary<string, ColumnDesc>	dictDesc	= _project.TreatmentUnitDesc;
			// lb.Position is the unit column index that showPos gave this label.
			ColumnDesc				cD		= dictDesc[_tu.GetName(lb.Position)];
			// Redraws only when the click lands on a different row than the current one.
			if (_currentPos != getPos(lb.Position))
			{
				_currentPos = getPos(lb.Position);
				showPos(_currentPos);
			}
			return cD;
		}
		private void movePos(int posToMove)
		{
			// A positive argument moves down one row and anything else moves up one; at either end
			// nothing changes and nothing is redrawn.
			if (posToMove > 0)
			{
				//Flytta nedåt 1
				if (_currentPos < _validPos.Count - 1)
				{
					_currentPos++;
					showPos(_currentPos);
				}
			}
			else
			{
				//Flytta uppåt 1
				if (_currentPos > 0)
				{
					_currentPos--;
					showPos(_currentPos);
				}
			}
		}
		/// <summary>
		/// Visa i _arrayDesc och _arrayValues olika värden beroende på vilken position som är current
		/// </summary>
		/// <param name="currentPos"></param>
		private void showPos(int currentPos)
		{
			for (int i = 0; i < 7; i++)
			{
				// Row i shows visible position currentPos - (3 - i) and is hidden when that falls
				// outside _validPos. With currentPos 1 and five visible columns, rows 0 and 1 are
				// hidden and rows 2 to 6 show positions 0 to 4.
				if (((currentPos - (3 - i)) >= 0) & ((currentPos - (3 - i)) < _validPos.Count))
				{
					_arrayValues[i].Position = _validPos[currentPos - (3 - i)];
					_arrayValues[i].Visible = true;
					_arrayValues[i].Text = this._tu.GetValueDesc(this._validPos[currentPos - (3 - i)]);
				}
				else
				{
					_arrayValues[i].Visible = false;
				}

				// Only the centre row is coloured here; no other row's colours are set.
				if (i == 3)
				{
					_arrayValues[i].BackColor = Color.CornflowerBlue;
					_arrayValues[i].ForeColor = Color.Wheat;
				}
			}

			for (int i = 0; i < 7; i++)
			{
				if (((currentPos - (3 - i)) >= 0) & ((currentPos - (3 - i)) < _validPos.Count))
				{
					_arrayDesc[i].Position = _validPos[currentPos - (3 - i)];
					_arrayDesc[i].Visible = true;
					_arrayDesc[i].Text = this._tu.GetShortName(this._validPos[currentPos - (3 - i)]);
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
			// Down is disabled on the last visible column and Up on the first; Invalidate repaints
			// the picture button in its new state.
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

			// Moving rows while a panel is open closes it, because showPanel(false) only hides.
			if (_InputPanelNumeric.Visible | _InputPanelLeftRight.Visible)
			{
				showPanel(false);
			}
		}
		/// <summary>
		/// Form laddas .Net / PPC 2002
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FormTreatmentUnit_Load(object sender, EventArgs e)
		{
			//Initera kontroller. Form laddas .Net eller PPC
			initControls();
			//Sätter parametrar med nuvarande värden
			setSampleParams();

			// initControls must run before showPos, since it creates the label arrays that showPos
			// fills.
			_currentPos = 0;
			_InputPanelNumeric.Visible = false;
			_InputPanelLeftRight.Visible = false;
			showPos(_currentPos);
		}
		private void setSampleParams()
		{
			Dictionary<string, ColumnDesc>	dictDesc	= _project.TreatmentUnitDesc;

			int posP1		= dictDesc["P1"].ColumnOrder - 1;
			int posP2		= dictDesc["P2"].ColumnOrder - 1;
			int posP3		= dictDesc["P3"].ColumnOrder - 1;
			// P1 and P3 are read as doubles and P2 as an int, by column position, and a new
			// RandomParam replaces the project's one.
			double p1		= Convert.ToDouble(_tu.GetValue(posP1));
			int p2			= Convert.ToInt32(_tu.GetValue(posP2));
			double p3		= Convert.ToDouble(_tu.GetValue(posP3));
			RandomParam rp	= new RandomParam();
			rp.P1 = p1;
			rp.P2 = p2;
			rp.P3 = p3;
			_project.RndParams = rp;
		}
		/// <summary>
		/// Stänga detaljform
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClose_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			closeForm();
		}
		/// <summary>
		/// Flytta upåt en rad
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnUp_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Same guard as the other moves: no row change while the numeric entry is invalid.
			if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
			movePos(-1);
		}
		/// <summary>
		/// Flytta nedåt en rad
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnDown_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue) return;
			movePos(1);
		}
		/// <summary>
		/// KeyPreview is set, so the form sees keys before its controls. The checks are separate
		/// ifs, so one key can reach several blocks: a Left press also reaches the left/right panel
		/// block below.
		/// </summary>
		private void FormTreatmentUnit_KeyDown(object sender, KeyEventArgs e)
		{
			//Flyta radvis upåt
			if (e.KeyCode == Keys.Up)
			{
				//Ingen flytt vid dålig inmatning
				if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
					return;
				movePos(-1);
			}
			//Flyta radvis nedåt
			if (e.KeyCode == Keys.Down)
			{
				//Ingen flytt vid dålig inmatning
				if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
					return;
				movePos(1);
			}
			//Om input inte visas stäng form vid vänsterpil
			if (e.KeyCode == Keys.Left)
			{
				//Ingen flytt vid dålig inmatning
				if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
					return;

				// Left closes the form only when no panel is open; with the left/right panel open,
				// the same key changes its choice below.
				if (!_InputPanelNumeric.Visible & !_InputPanelLeftRight.Visible)
					closeForm();
			}
			//Om input inte visas stäng öpppna referensytelista vid högerpil
			if (e.KeyCode == Keys.Right)
			{
				//Ingen flytt vid dålig inmatning
				if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
					return;

				if (!_InputPanelNumeric.Visible & !_InputPanelLeftRight.Visible)
					OpenReferenceUnitList();
			}
			// Returning here stops an invalid numeric entry from reaching showPanel(true), so the
			// panel stays open.
			if (e.KeyCode == Keys.Enter)
			{
				if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
					return;
			}
			// KeyValue 13 is Enter; showPanel(true) toggles the matching panel for the current
			// row.
			if (e.KeyValue == 13)
			{
				showPanel(true);
			}
			if (_InputPanelNumeric.Visible)
			{
				if (e.Modifiers == Keys.None)
				{
					// 48 to 57 are the top-row digits, 190 the period key and 8 Backspace; keys
					// with modifiers are ignored.
					if ((e.KeyValue >= 48 & e.KeyValue <= 57) || (e.KeyValue == 190) || (e.KeyValue == 8))
					{
						_InputPanelNumeric.KeyboardValue(e.KeyValue);
					}
				}
			}
			if (_InputPanelLeftRight.Visible)
			{
				// 37 and 39 are the Left and Right arrow key values.
				if (e.KeyValue == 37)
					_InputPanelLeftRight.LeftKey();
				else if (e.KeyValue == 39)
					_InputPanelLeftRight.RightKey();
			}
		}
		
		/// <summary>
		/// Stäng detaljform. Normal tillbakanavigera.
		/// </summary>
		private void closeForm()
		{
            // Runs the leaving check. With no errors the form closes at once; otherwise the dialog
            // is shown and the form closes only when ContainsErrors then reports false. Close
            // raises Closing, which saves the unit.
            FormControl formControl = new FormControl(_project);
			Cursor.Current = Cursors.Default;
			formControl.CheckTreamentUnitLeft(_tu);
			if (formControl.NumberOferrors > 0)
			{
				formControl.ShowDialog();
				formControl.Dispose();
				if (!formControl.ContainsErrors())
					Close();
			}
			else 
             {
				formControl.Dispose();
				Close();
			}
		}
		private void OpenReferenceUnitList()
		{
			// Values are saved to the database before the check runs; the project's area, radii and
			// sampling parameters are refreshed once the check passes, so the plot list works from
			// the values just edited and an empty value is reported, not converted.
			UpdateDatabase();
            FormControl formControl = new FormControl(_project);
			Cursor.Current = Cursors.Default;
			// A false result means the check found problems: the dialog is shown and the plot list
			// is not opened.
			if (!formControl.CheckTreamentUnitRight(_tu))
			{
				formControl.ShowDialog();
				formControl.Dispose();
			}
			else
			{
				formControl.Dispose();
				SaveAreaToProject();
				setSampleParams();
				Cursor.Current = Cursors.WaitCursor;
				Dictionary<string, ColumnDesc>	dictDesc	= _project.TreatmentUnitDesc;
				Guid tuGuid									= new Guid(_tu.GetValue(dictDesc["TreatmentUnitGUID"].ColumnOrder - 1));
				string tuName								= _tu.GetValue(dictDesc["Description"].ColumnOrder - 1);
				// The tree plot radius is taken from the unit as an int before the plot list
				// opens.
				_project.PlotRadiusTree						= Convert.ToInt32(_tu.GetValue(dictDesc["PlotRadiusTree"].ColumnOrder - 1));
				_formRu = new FormReferenceUnitList(_project, tuGuid, tuName, _tu);
				Cursor.Current = Cursors.Default;
				// Shown modally; the form's own code waits here until the plot list is closed.
				_formRu.ShowDialog();
				_formRu.Dispose();
				
				dictDesc									= _project.TreatmentUnitDesc;
			}
		}
		/// <summary>
		/// Both choices show the value's description and store the raw value in the unit.
		/// </summary>
		private void ClickedLeft_Event(string numericValue, string valueDescription)
		{
			// Both choices show the value's description and store the raw value in the unit.
			_arrayValues[3].Text = valueDescription;
			_tu.SetValue(_validPos[_currentPos], numericValue);
		}
		private void ClickedRight_Event(string numericValue, string valueDescription)
		{
			_arrayValues[3].Text = valueDescription;
			_tu.SetValue(_validPos[_currentPos], numericValue);
		}
		private void ClickedNumericValue_Event(string numericValue)
		{
			// The numeric panel passes its whole current text, so the unit is updated after every
			// key, not only on OK.
			_arrayValues[3].Text = numericValue;
			_tu.SetValue(_validPos[_currentPos], numericValue);
		}
		private void ClickedBack_Event(string numericValue)
		{
			_arrayValues[3].Text = numericValue;
			_tu.SetValue(_validPos[_currentPos], numericValue);
		}
		private void ClickedDot_Event(string numericValue)
		{
			_arrayValues[3].Text = numericValue;
			_tu.SetValue(_validPos[_currentPos], numericValue);
		}

		private void btnOk_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// showPanel(false) hides any open panel, so OK acts as a close for panel entry.
			showPanel(false);
		}
		private void FormTreatmentUnit_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Runs on every close path, so edits reach the database even if only the window is
			// closed.
			UpdateDatabase();
			SaveAreaToProject();
		}
		private void SaveAreaToProject()
		{
			Dictionary<string, ColumnDesc>	dictDesc	= _project.TreatmentUnitDesc;
			List<ColumnValue>	lstVal	= _tu.GetTreatmentUnit;

			// Values are looked up by ColumnOrder - 1, with Area as a double and both radii as
			// ints.
			_project.Area					= Convert.ToDouble(lstVal[dictDesc["Area"].ColumnOrder - 1].Value);
			_project.PlotRadiusPlant		= Convert.ToInt32(lstVal[dictDesc["PlotRadiusPlant"].ColumnOrder - 1].Value);
			_project.PlotRadiusTree			= Convert.ToInt32(lstVal[dictDesc["PlotRadiusTree"].ColumnOrder - 1].Value);
		}
		private void UpdateDatabase()
		{
			DBSqlCeTreatmentUnit dbSqlCeTreatmentUnit	= new DBSqlCeTreatmentUnit(_project);
			dbSqlCeTreatmentUnit.UpdateDatabase(_tu);
		}
		private void btnRight_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Opens the plot list only when no panel is open and the numeric entry is not invalid.
			if (_InputPanelNumeric.Visible & !_InputPanelNumeric.ValidValue)
				return;

			if (!_InputPanelNumeric.Visible & !_InputPanelLeftRight.Visible)
				OpenReferenceUnitList();	
		}
		private void btnControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			// Runs the completeness check and always shows its dialog, whatever the result.
			FormControl formControl = new FormControl(_project);
			Cursor.Current = Cursors.Default;
			formControl.CheckTreamentUnitComplete(_tu);
			formControl.ShowDialog();
			formControl.Dispose();
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

			if (disposing & _InputPanelNumeric != null)
			{
				// Handlers are removed before the panels are disposed. If Load never ran they were
				// never added, and removing them then has no effect.
				_InputPanelNumeric.ClickedNumericEvent	-= new InputPanelNumeric.ClickedNumeric(ClickedNumericValue_Event);
				_InputPanelNumeric.ClickedBackEvent		-= new InputPanelNumeric.ClickedBack(ClickedBack_Event);
				_InputPanelNumeric.ClickedDotEvent		-= new InputPanelNumeric.ClickedDot(ClickedDot_Event);
				_InputPanelNumeric.Dispose();
				_InputPanelNumeric							= null;

				_InputPanelLeftRight.ClickedLeftEvent    -= new InputpanelLeftRight.ClickedLeft(ClickedLeft_Event);
				_InputPanelLeftRight.ClickedRightEvent   -= new InputpanelLeftRight.ClickedRight(ClickedRight_Event);
				_InputPanelLeftRight.Dispose();
				_InputPanelLeftRight						= null;
			}

			// The label arrays are null if Load never ran, so this check skips them.
			if (disposing & _arrayDesc != null)
			{
				foreach (ClickableLabel cl in _arrayDesc)
				{
					cl.Click -= new System.EventHandler(ClickLableDesc_Click);
					cl.Dispose();
				}
				_arrayDesc = null;
			}
			if (disposing & _arrayValues != null)
			{
				foreach (ClickableLabel cl in _arrayValues)
				{
					cl.Click -= new System.EventHandler(ClickLableValue_Click);
					cl.Dispose();
				}
                _arrayValues = null;
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormTreatmentUnit));
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.hwb1 = new Microsoft.WindowsCE.Forms.HardwareButton();
			this.labelInfo = new System.Windows.Forms.Label();
			this.btnControl = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnRight = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnOk = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnDown = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnUp = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.btnClose = new Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls.PictureButton();
			this.SuspendLayout();
			// 
			// pictureBox1
			// 
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(41, 279);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(199, 41);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			// 
			// hwb1
			// 
			this.hwb1.AssociatedControl = this;
			// 
			// labelInfo
			// 
			this.labelInfo.Font = new System.Drawing.Font("Tahoma", 14F, System.Drawing.FontStyle.Regular);
			this.labelInfo.Location = new System.Drawing.Point(1, 4);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(238, 25);
			// 
			// btnControl
			// 
			this.btnControl.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnControl.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnControl.ImageButtonDisabled")));
			this.btnControl.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnControl.ImageButtonEnabled")));
			this.btnControl.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnControl.ImageButtonPress")));
			this.btnControl.Location = new System.Drawing.Point(40, 279);
			this.btnControl.Name = "btnControl";
			this.btnControl.Size = new System.Drawing.Size(41, 41);
			this.btnControl.TabIndex = 68;
			this.btnControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnControl_MouseUp);
			// 
			// btnRight
			// 
			this.btnRight.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnRight.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonDisabled")));
			this.btnRight.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonEnabled")));
			this.btnRight.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnRight.ImageButtonPress")));
			this.btnRight.Location = new System.Drawing.Point(199, 279);
			this.btnRight.Name = "btnRight";
			this.btnRight.Size = new System.Drawing.Size(41, 41);
			this.btnRight.TabIndex = 47;
			this.btnRight.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnRight_MouseUp);
			// 
			// btnOk
			// 
			this.btnOk.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonDisabled")));
			this.btnOk.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonEnabled")));
			this.btnOk.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnOk.ImageButtonPress")));
			this.btnOk.Location = new System.Drawing.Point(199, 139);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(41, 36);
			this.btnOk.TabIndex = 23;
			this.btnOk.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnOk_MouseUp);
			// 
			// btnDown
			// 
			this.btnDown.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonDisabled")));
			this.btnDown.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonEnabled")));
			this.btnDown.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnDown.ImageButtonPress")));
			this.btnDown.Location = new System.Drawing.Point(199, 174);
			this.btnDown.Name = "btnDown";
			this.btnDown.Size = new System.Drawing.Size(41, 106);
			this.btnDown.TabIndex = 22;
			this.btnDown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnDown_MouseUp);
			// 
			// btnUp
			// 
			this.btnUp.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonDisabled")));
			this.btnUp.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonEnabled")));
			this.btnUp.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnUp.ImageButtonPress")));
			this.btnUp.Location = new System.Drawing.Point(199, 34);
			this.btnUp.Name = "btnUp";
			this.btnUp.Size = new System.Drawing.Size(41, 106);
			this.btnUp.TabIndex = 21;
			this.btnUp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnUp_MouseUp);
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
			this.btnClose.ImageButtonDisabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonDisabled")));
			this.btnClose.ImageButtonEnabled = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonEnabled")));
			this.btnClose.ImageButtonPress = ((System.Drawing.Image)(resources.GetObject("btnClose.ImageButtonPress")));
			this.btnClose.Location = new System.Drawing.Point(0, 279);
			this.btnClose.Name = "btnClose";
			this.btnClose.Size = new System.Drawing.Size(41, 41);
			this.btnClose.TabIndex = 20;
			this.btnClose.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnClose_MouseUp);
			// 
			// FormTreatmentUnit
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(240, 320);
			this.Controls.Add(this.btnControl);
			this.Controls.Add(this.btnRight);
			this.Controls.Add(this.labelInfo);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnOk);
			this.Controls.Add(this.btnDown);
			this.Controls.Add(this.btnUp);
			this.Controls.Add(this.btnClose);
			this.KeyPreview = true;
			this.Location = new System.Drawing.Point(0, 0);
			this.MinimizeBox = false;
			this.Name = "FormTreatmentUnit";
			this.Text = "FormTreatmentUnit";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.FormTreatmentUnit_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormTreatmentUnit_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FormTreatmentUnit_KeyDown);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
