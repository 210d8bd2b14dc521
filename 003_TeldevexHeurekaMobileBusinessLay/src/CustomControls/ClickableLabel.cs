using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls
{
  public class ClickableLabel : System.Windows.Forms.Control
  {
    public enum HAlign
    {
      Left = 0,
      Middle = 1,
      Right = 2
    }

    public enum VAlign
    {
      Top = 0,
      Middle = 1,
      Bottom = 2
    }

    private System.ComponentModel.IContainer components;
    private ClickableLabel.HAlign hrzAlign;
    /// <summary>
    /// Vertical alignment defaults to Middle; horizontal defaults to Left, the zero value.
    /// </summary>
    private ClickableLabel.VAlign vrtAlign = ClickableLabel.VAlign.Middle;
    private BorderStyle bdrStyle = BorderStyle.None;

    private bool _AllowDecimal;
    private bool _AllowBlank;
    private bool _AllowZero;
    private int _MaxLength = 100;
    private int _NumberOfDecimal;
    private double _MaxValue = 100000;
    private double _MinValue;
    private int _Position;

    /// <summary>
    /// Den högsta numeriska värde som accepteras
    /// </summary>
    public double MaxValue
    {
      get { return _MaxValue; }
      set { _MaxValue = value; }
    }

    /// <summary>
    /// Den lägsta numeriska värde some accepteras
    /// </summary>
    public double MinValue
    {
      get { return _MinValue; }
      set { _MinValue = value; }
    }

    /// <summary>
    /// Antal decimaler
    /// </summary>
    public int NumberOfDecimal
    {
      get { return _NumberOfDecimal; }
      set { _NumberOfDecimal = value; }
    }

    /// <summary>
    /// Längden på inmatad text
    /// </summary>
    public int MaxLength
    {
      get { return _MaxLength; }
      set { _MaxLength = value; }
    }

    public bool AllowDecimal
    {
      get { return _AllowDecimal; }
      set 
      { 
        _AllowDecimal = value; 
      }
    }
    public bool AllowBlank
    {
      get { return _AllowBlank; }
      set 
      { 
        _AllowBlank = value; 
      }
    }

    public bool AllowZero
    {
      get { return _AllowZero; }
      set 
      { 
        _AllowZero = value; 
      }
    }

    public int Position
    {
      get { return _Position; }
      set { _Position = value; }
    }

    public ClickableLabel() : base()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();
      // Not selectable, so the form's KeyDown gets the arrow keys (Mono uses them to move focus).
      SetStyle(ControlStyles.Selectable, false); TabStop = false;
    }

    /// <summary>
    /// Adding to the container makes the label get disposed along with it.
    /// </summary>
    public ClickableLabel(IContainer container) : base()
    {

      ///
      /// Required for Windows.Forms Class Composition Designer support
      ///
      container.Add(this);

      InitializeComponent();
      SetStyle(ControlStyles.Selectable, false); TabStop = false;
    }

    /// <summary>
    /// Dispose(bool disposing) executes in two distinct scenarios.
    /// If disposing equals true, the method has been called directly
    /// or indirectly by a user's code. Managed and unmanaged resources
    /// can be disposed.
    /// If disposing equals false, the method has been called by the 
    /// runtime from inside the finalizer and you should not reference 
    /// other objects. Only unmanaged resources can be disposed.
    /// </summary>
    /// 
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
		
      // Call base class implementation.
      base.Dispose( disposing );
    }
		
    /// <summary>
    /// This method is required for Windows.Forms Designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
    }


    public BorderStyle BorderStyle
    {
      get
      {
        return bdrStyle; 
      }
      set
      {
        bdrStyle=value;
        // The border is drawn only in OnPaint, so a change must trigger a repaint.
        Invalidate();
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      // Refresh repaints at once so the font fitting below reruns for the new text.
      Refresh();
    }

    /// <summary>
    /// Shrinks a Tahoma font to fit the width, then places and draws the text. Each paint starts
    /// again from 12pt, so the result depends only on the text and the control size.
    /// </summary>
    protected override void OnPaint(System.Windows.Forms.PaintEventArgs pe)
    {
      int border = 0;
      Graphics g = pe.Graphics;
      
      using (Pen blackPen = new Pen(Color.Black))
      {
        switch(this.BorderStyle)
        {
          case BorderStyle.FixedSingle :
            g.DrawRectangle (blackPen, 0, 0, this.Width - 1, this.Height - 1);
            // Only FixedSingle adds the 2-pixel inset used by the position math below.
            border = 2;
            break;
          case BorderStyle.Fixed3D :
            g.DrawRectangle (blackPen, 0, 0, this.Width - 1, this.Height - 1);
            break;
          default :
            border = 0;
            break;
        }

        float xPos = 0;
        float yPos = 0;

        Font newFont = (Font) this.Font.Clone();
        // Measures with 12pt Tahoma, not the current Font, because Font is overwritten with the
        // fitted font on every paint.
        SizeF textSize = g.MeasureString(this.Text, new Font("Tahoma", (float)12, FontStyle.Regular));
        float fontSize = 12;

        if (textSize.Width > this.Width)
        {
          while (textSize.Width > this.Width)
          { //resize text
            // When a single line takes less than a quarter of the height, the text keeps its
            // current size and wraps instead of shrinking.
            if (textSize.Height * 4 < this.Height)
            {
              newFont = new Font("Tahoma", (float)fontSize, FontStyle.Regular);
              break;
            }

            fontSize--;

            // The font never goes below 6pt. From 12 it steps 11, 10 and so on down to 6, and
            // reaching 5 stops the loop with the 6pt font still set.
            if (fontSize == 5)
              break;

            newFont = new Font("Tahoma", (float)fontSize, FontStyle.Regular);
            textSize = g.MeasureString(this.Text, newFont);
          } // while
        } // if
        else
          newFont = new Font("Tahoma", (float)fontSize, FontStyle.Regular);


        // DrawString below uses Font, so any Font set by callers is replaced on the next paint.
        // Only a different font is set: on Mono every Font set repaints, which would never end.
        if (!this.Font.Equals(newFont))
          this.Font = (Font) newFont.Clone();


        switch(hrzAlign)
        {
          case ClickableLabel.HAlign.Left:
            xPos = border + 2;
            break;
          case ClickableLabel.HAlign.Middle:
            // For example, width 100 and text width 60 give x = (100 - 60) / 2 + 2 = 22.
            xPos = (this.Width - textSize.Width)/2 + 2;
            break;
          case ClickableLabel.HAlign.Right:
            xPos = this.Width - textSize.Width - border + 2;
            break;
        }

        switch(vrtAlign)
        {
          case ClickableLabel.VAlign.Top:
            yPos = border;
            break;
          case ClickableLabel.VAlign.Middle:
            // Text with a space that is too wide should wrap into two lines, so two line heights
            // are centred. For example, height 40 and line height 14 give y = 6 instead of 13.
            if (textSize.Width > this.Width - 3 * border)
            { //allow two rows text
                    
              if (this.Text.Split(' ').Length > 1)
              {
                yPos = (this.Height - textSize.Height*2)/2;
              }
              else
              { //single text

                yPos = (this.Height - textSize.Height)/2;
              }

            } //if (textSize.Width > this.Width - 3 * border)
            else
            { //single text
                    
              yPos = (this.Height - textSize.Height)/2;
            }
            break;
          case ClickableLabel.VAlign.Bottom:
            yPos = this.Height - textSize.Height - border;
            break;
        }


        SolidBrush b = new SolidBrush(this.ForeColor);		

        // The rectangle is inset by border + 2 on the right and bottom, and DrawString wraps long
        // text inside it.
        g.DrawString(this.Text,this.Font, b,new RectangleF(xPos,yPos,this.Width - (border + 2),this.Height - (border + 2)));

      }
      
      base.OnPaint (pe);
    }
  }

}
