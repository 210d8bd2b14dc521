using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teldevex.Heureka.Mobile.BusinessLayer.HeuInventory.CustomControls
{
  /// <summary>
  /// A button drawn as a picture: the enabled image, the pressed image while the mouse button is
  /// held, and the disabled image when Enabled is false (the enabled image when it has none). A
  /// null image draws nothing. It takes no focus, so the form's KeyDown gets the arrow keys.
  /// </summary>
  public class PictureButton : UserControl
  {
    private Image _imageButtonEnabled;
    private Image _imageButtonDisabled;
    private Image _imageButtonPress;
    private bool _pressed;

    public PictureButton()
    {
      SetStyle(ControlStyles.Selectable, false);
      TabStop = false;
    }

    public Image ImageButtonEnabled
    {
      get { return _imageButtonEnabled; }
      set { _imageButtonEnabled = value; Invalidate(); }
    }

    public Image ImageButtonDisabled
    {
      get { return _imageButtonDisabled; }
      set { _imageButtonDisabled = value; Invalidate(); }
    }

    public Image ImageButtonPress
    {
      get { return _imageButtonPress; }
      set { _imageButtonPress = value; Invalidate(); }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      Image image = _imageButtonEnabled;
      if (!Enabled && _imageButtonDisabled != null)
        image = _imageButtonDisabled;
      else if (Enabled && _pressed && _imageButtonPress != null)
        image = _imageButtonPress;
      if (image != null)
        e.Graphics.DrawImage(image, ClientRectangle);
      base.OnPaint(e);
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      _pressed = true;
      Invalidate();
      base.OnMouseDown(e);
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      _pressed = false;
      Invalidate();
      base.OnMouseUp(e);
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      Invalidate();
      base.OnEnabledChanged(e);
    }
  }
}
