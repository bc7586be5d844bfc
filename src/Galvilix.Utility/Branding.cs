using System.Configuration;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;

namespace Galvilix.Utility
{
    /// <summary>
    /// The brand's name, colours, font, icon and images, from the settings. A setting that is left
    /// out or empty keeps the designer's look. Colours are HTML colours (#RRGGBB or a name), the
    /// font is "Name, Size", and files are paths in or under the program's folder.
    /// </summary>
    public class Branding
    {
        public enum NameType { PRODUCT_NAME }
        public enum ColorType { MAIN }
        public enum ImageType { BACKGROUND_LAUNCHER_TOP, POWERED_BY_GARTELIX }

        public static readonly Branding Instance = new Branding();

        private static string Setting(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            return string.IsNullOrEmpty(value) ? null : value;
        }

        private static Color ColorSetting(string key)
        {
            string value = Setting(key);
            return value == null ? Color.Empty : ColorTranslator.FromHtml(value);
        }

        private static Image ImageSetting(string key)
        {
            string value = Setting(key);
            return value == null ? null : Image.FromFile(ConfigManager.Instance.PathToConfig(value));
        }

        public string GetName(NameType type)
        {
            return ConfigurationManager.AppSettings["ProductName"];
        }

        /// <summary>Returns Color.Empty where the brand sets no colour.</summary>
        public Color GetColor(ColorType type)
        {
            return ColorSetting("MainColor");
        }

        public void SetFont(Control control)
        {
            string font = Setting("Font");
            if (font != null)
                control.Font = (Font)new FontConverter().ConvertFromInvariantString(font);
        }

        public void SetWindowName(Form form, NameType type)
        {
            string name = GetName(type);
            if (name != null)
                form.Text = name;
        }

        public void SetWindowIcon(Form form)
        {
            string icon = Setting("IconFile");
            if (icon != null)
                form.Icon = new Icon(ConfigManager.Instance.PathToConfig(icon));
        }

        /// <summary>Returns true when the brand changed the background colour.</summary>
        public bool SetWindowBackground(Form form)
        {
            Color color = ColorSetting("BackgroundColor");
            if (color == Color.Empty)
                return false;
            form.BackColor = color;
            return true;
        }

        public void SetRegularTextColor(Control control)
        {
            Color color = ColorSetting("TextColor");
            if (color != Color.Empty)
                control.ForeColor = color;
        }

        /// <summary>A picture box shows the image; any other control has it as its background.</summary>
        public void SetImage(Control control, ImageType type)
        {
            Image image = ImageSetting(type == ImageType.BACKGROUND_LAUNCHER_TOP ? "LauncherTopImage" : "PoweredByImage");
            if (image == null)
                return;
            if (control is PictureBox)
                ((PictureBox)control).Image = image;
            else
                control.BackgroundImage = image;
        }

        public void SetAppLogo(PictureBox logo)
        {
            Image image = ImageSetting("LogoImage");
            if (image != null)
                logo.Image = image;
        }

        public void SetPanelImage(PanelEx panel)
        {
            Image image = ImageSetting("PanelImage");
            if (image != null)
                panel.Style.BackgroundImage = image;
        }

        public void SetButton(Button button)
        {
            Color color = ColorSetting("ButtonColor");
            if (color != Color.Empty)
                button.BackColor = color;
        }
    }
}
