/*
 * Adds WinForms control helpers. One makes a control the sole docked child of a container, and one
 * checks design time. A 3D border setup keeps each control's style in a static map and paints it
 * from Paint, undoing both on Disposed. A popup helper toggles on each mouse down.
 */
using System.Windows.Forms;

namespace TalnoZa.Extensions
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using System.Collections.Generic;
  using TalnoZa.Shared.Popup;

  public static class ControlExtensions
  {
    /// <summary>
    /// Coloca o controle dentro do container, ocupando todo o seu espaço.
    /// </summary>
    /// <param name="control">O conteúdo que vai ser inserido</param>
    /// <param name="container">O elemento de destino para colocar o <paramref name="control"/> </param>
    public static void PutInto(this Control control, Control container)
    {
      try
      {
        container.SuspendLayout();
        var same = false;
        // If the control is already the only child, nothing is cleared or re-added. Otherwise the
        // container is emptied, and a null control leaves it empty.
        if (container.Controls.Count == 1)
        {
          same = container.Controls.Cast<Control>().SingleOrDefault() == control;
        }

        if (same == false)
        {
          container.Controls.Clear();
          if (control != null)
          {
            container.Controls.Add(control);
            control.Dock = DockStyle.Fill;
          }
        }
      }
      finally
      {
        // Resumes layout in finally so that an exception cannot leave the container suspended.
        container.ResumeLayout();
      }
    }

    public static bool IsDesignMode(this Control control)
    {
      // Reads the global LicenseManager usage mode and ignores the control passed in.
      return LicenseManager.UsageMode == LicenseUsageMode.Designtime;
    }


    public static void ControlBorderEx(this Control control, Border3DSide border3DSides = Border3DSide.All,
    Border3DStyle border3DStyle = Border3DStyle.Etched)
    {
      InitializeBorderSetup(control, border3DSides, border3DStyle);

      // On Disposed the map entry and Paint handler are removed, so the static map stops holding
      // the control.
      control.Disposed += new EventHandler((sender, args) => { FinishBorderSetup((Control)sender); });
    }


    /// <summary>
    /// Static and unlocked, shared by every control that has a border. A repeat call for the same
    /// control replaces its style.
    /// </summary>
    static readonly Dictionary<Control, BorderConfig> _borderConfigMap = new Dictionary<Control, BorderConfig>();
    internal class BorderConfig
    {
      public Border3DStyle Style { get; set; }
      public Border3DSide Sides { get; set; }
    }

    private static void InitializeBorderSetup(Control control, Border3DSide sides, Border3DStyle style)
    {
      _borderConfigMap[control] = new BorderConfig() { Sides = sides, Style = style };
      control.Paint += ControlBorderEx_OnPaint;
    }

    private static void FinishBorderSetup(Control control)
    {
      _borderConfigMap.Remove(control);
      control.Paint -= ControlBorderEx_OnPaint;
    }

    private static void ControlBorderEx_OnPaint(object sender, PaintEventArgs e)
    {
      var control = (Control)sender;
      var borderConfig = _borderConfigMap[control];
      // Draws over the rectangle from (0,0) to the control's Size with the stored style and sides.
      ControlPaint.DrawBorder3D(e.Graphics, new Rectangle(System.Drawing.Point.Empty, control.Size),
        borderConfig.Style, borderConfig.Sides);
    }

    public static void SetPopupOnMouseDown(this Control control, Control popupControl)
    {
      // One popup is created for each call and captured by the handler. Every mouse button toggles
      // its visibility.
      var popup = new PopupContainer(control);
      popup.Content(popupControl);
      control.MouseDown += (sender, args) =>
      {
        if (popup.Visible)
        {
          popup.Hide();
        }
        else
        {
          popup.Show();
        }
      };
    }
  }
}
