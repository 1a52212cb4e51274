/*
 * A COM-visible WinForms user control that hosts a report viewer docked to fill its whole area.
 * Its COM registration hooks add CLSID subkeys when the assembly is registered and delete the
 * whole CLSID key when it is unregistered. InitializeComponent builds the viewer and wires the
 * KeyPress handler. Key presses with character code 255 load the configured report file, and code
 * 256 refreshes the viewer.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Autodesk.AdvanceSteel.ReportControls;

namespace ReportViewerAccessor
{
	/// <summary>
	/// Summary description for ReportViewerAccessorControl.
	/// </summary>
	[System.Runtime.InteropServices.Guid("3E0DB6A9-6988-4234-BA04-1A3F6C004756")]
	[System.Runtime.InteropServices.ComVisible(true)]
	public class ReportViewerAccessorControl : System.Windows.Forms.UserControl
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        public Autodesk.AdvanceSteel.ReportControls.Viewer reportViewer;
    
		[System.Runtime.InteropServices.ComRegisterFunction]
		private static void ComRegister(Type t)
		{
			// Build the key name from the class's GUID
			string keyname = @"CLSID\" + t.GUID.ToString("B");

			// The CLSID key is opened for writing rather than created, so it must already exist
			// when this hook runs.
			using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyname, true))
			{
				key.CreateSubKey("Control").Close();
                using (Microsoft.Win32.RegistryKey micstat = key.CreateSubKey("MiscStatus"))
                {
                    micstat.SetValue("", "131457");
                }
                using (Microsoft.Win32.RegistryKey Typelib = key.CreateSubKey("TypeLib"))
                {
                }
				using (Microsoft.Win32.RegistryKey ver = key.CreateSubKey("Version"))
				{
					Version version = t.Assembly.GetName().Version;
					string v = string.Format("{0}.{1}", version.Major, version.Minor);
					if (v == "0.0")
					{
						v = "1.0";
					}

					ver.SetValue("", v);
				}
			}
		}

		[System.Runtime.InteropServices.ComUnregisterFunction]
		private static void ComUnregister(Type t)
		{
			// Just delete our entire GUID key.
			string keyname = @"CLSID\" + t.GUID.ToString("B");
			// Removes the CLSID key with every subkey below it, including Control, MiscStatus,
			// TypeLib and Version added above.
			Microsoft.Win32.Registry.ClassesRoot.DeleteSubKeyTree(keyname);
		}

		public ReportViewerAccessorControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
        private void ReportViewerAccessorControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            string fileName = Autodesk.AdvanceSteel.ASSettings.ASSettingsUtils.BOM_RdfViewerFileName;
            // Only codes 255 and 256 do anything; all other characters are ignored.
            if ((int)e.KeyChar == 255)
            {
                // A relative or missing path leaves the current document unchanged instead of
                // attempting a load.
                if (System.IO.Path.IsPathRooted(fileName) && System.IO.File.Exists(fileName))
                {
                    this.reportViewer.Document.Load(fileName);
                }
            }
            else if ((int)e.KeyChar == 256)
            {
                this.reportViewer.Refresh();
            }
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.reportViewer = new Autodesk.AdvanceSteel.ReportControls.Viewer();
            this.SuspendLayout();
            // 
            // reportViewer
            // 
            this.reportViewer.BackColor = System.Drawing.SystemColors.Control;
            this.reportViewer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer.Document = new Autodesk.AdvanceSteel.ReportControls.SectionDocument("ARNet Document");
            this.reportViewer.Location = new System.Drawing.Point(0, 0);
            this.reportViewer.Name = "reportViewer";
            this.reportViewer.ReportViewer.BackColor = System.Drawing.SystemColors.Control;
            this.reportViewer.ReportViewer.CurrentPage = 0;
            this.reportViewer.ReportViewer.MultiplePageCols = 3;
            this.reportViewer.ReportViewer.MultiplePageRows = 2;
            this.reportViewer.ReportViewer.ViewType = Autodesk.AdvanceSteel.ReportControls.ViewType.Single;
            this.reportViewer.Size = new System.Drawing.Size(686, 674);
            this.reportViewer.TabIndex = 2;
            this.reportViewer.TableOfContents.Text = "Table Of Contents";
            this.reportViewer.TableOfContents.Width = 200;
            this.reportViewer.ToolbarFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            // 
            // ReportViewerAccessorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.reportViewer);
            this.Name = "ReportViewerAccessorControl";
            this.Size = new System.Drawing.Size(686, 674);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.ReportViewerAccessorControl_KeyPress);
            this.ResumeLayout(false);
        }
		#endregion
	}
}
