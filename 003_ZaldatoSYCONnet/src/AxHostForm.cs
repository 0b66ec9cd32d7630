/*
 * Hosts an ActiveX control, identified by a class id string, inside a WinForms user control.
 * CreateFromClassId builds the host once, docked to fill, between BeginInit/EndInit and suspended
 * layout. Dispose releases it.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldato.SYCONnet
{
  public class AxControl : UserControl
  {
    private bool disposed;
    private IContainer components;
    private AxHostControl hostControl;

    public AxControl()
    {
      this.InitializeComponent();
    }

    public void CreateFromClassId(string classId, bool enabled)
    {
      // Only the first call with a non-null id creates a host. Later calls do nothing, so the
      // hosted control is never replaced.
      if (this.hostControl == null && classId != null)
      {
        this.hostControl = new AxHostControl(classId);
        this.hostControl.BeginInit();
        this.SuspendLayout();

        // 
        // hostControl
        // 
        this.hostControl.Dock = DockStyle.Fill;
        this.hostControl.Enabled = true;
        this.hostControl.Location = new Point(0, 0);
        this.hostControl.Name = "hostControl";
        this.hostControl.Size = new Size(400, 300);
        this.hostControl.TabIndex = 0;
        this.Controls.Add(this.hostControl);

        this.hostControl.EndInit();
        this.ResumeLayout(false);

        // The flag applies to this control as a whole, while the host itself stays enabled.
        this.Enabled = enabled;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (!this.disposed)
      {
        if (disposing)
        {
          if (this.components != null)
          {
            this.components.Dispose();
          }

          if (this.hostControl != null)
          {
            this.hostControl.Dispose();
            this.hostControl = null;
          }
        }
        base.Dispose(disposing);
        // Setting this flag makes repeated Dispose calls do nothing.
        this.disposed = true;
      }
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();

      this.AutoScaleDimensions = new SizeF(6f, 13f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.Name = "AxControl";
      this.Size = new Size(400, 300);

      this.ResumeLayout(false);
    }
  }


  public class AxHostControl : AxHost
  {
    /// <summary>
    /// AxHost uses this id to choose which ActiveX class to create.
    /// </summary>
    public AxHostControl(string classId)
      : base(classId)
    {
    }
  }
}
