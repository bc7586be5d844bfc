// Stand-in for DevComponents.DotNetBar, a commercial control library that no registry serves:
// PanelEx and the style members and enums that the launcher's forms set, painted with GDI+.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
  public enum eBackgroundImagePosition { Left }
  public enum eColorSchemePart { None, PanelBorder, PanelText }
  public enum eCornerType { Square }

  /// <summary>
  /// A style colour: an explicit colour with its alpha, else the colour of a part of the scheme.
  /// </summary>
  public class StyleColor
  {
    public byte Alpha { get; set; } = 255;
    public Color Color { get; set; } = Color.Empty;
    public eColorSchemePart ColorSchemePart { get; set; }

    public Color GetColor()
    {
      if (Color != Color.Empty)
        return Color.FromArgb(Alpha, Color);
      if (ColorSchemePart == eColorSchemePart.PanelBorder)
        return SystemColors.ControlDark;
      return ColorSchemePart == eColorSchemePart.PanelText ? SystemColors.ControlText : Color.Empty;
    }
  }

  public class ItemStyle
  {
    public StringAlignment Alignment { get; set; }
    public StyleColor BackColor1 { get; } = new StyleColor();
    public StyleColor BackColor2 { get; } = new StyleColor();
    public StyleColor BorderColor { get; } = new StyleColor();
    public StyleColor ForeColor { get; } = new StyleColor();
    public Image BackgroundImage { get; set; }
    public eBackgroundImagePosition BackgroundImagePosition { get; set; }
    public eCornerType CornerType { get; set; }
    public int GradientAngle { get; set; }
  }

  /// <summary>
  /// A panel that paints its Style on CanvasColor: the back colours as a gradient at
  /// GradientAngle, the background image at the left, then the border.
  /// </summary>
  public class PanelEx : Panel
  {
    public Color CanvasColor { get; set; } = SystemColors.Control;
    public ItemStyle Style { get; } = new ItemStyle();

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      Rectangle r = ClientRectangle;
      e.Graphics.Clear(CanvasColor);
      Color c1 = Style.BackColor1.GetColor(), c2 = Style.BackColor2.GetColor();
      if (c1 != Color.Empty && r.Width > 0 && r.Height > 0)
        using (Brush b = new LinearGradientBrush(r, c1, c2 == Color.Empty ? c1 : c2, Style.GradientAngle))
          e.Graphics.FillRectangle(b, r);
      Image image = Style.BackgroundImage;
      if (image != null)
        e.Graphics.DrawImage(image, 0, (r.Height - image.Height) / 2, image.Width, image.Height);
      Color border = Style.BorderColor.GetColor();
      if (border != Color.Empty)
        using (Pen p = new Pen(border))
          e.Graphics.DrawRectangle(p, 0, 0, r.Width - 1, r.Height - 1);
    }
  }
}
