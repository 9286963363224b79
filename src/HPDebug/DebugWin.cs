/*
 * Shows debug text in a resizable window. Callers append text through the write methods, which add
 * it to a read-only rich text box and repaint the form at once. The user can empty the box with
 * Clear or save it as RTF or plain text with Save. After CleanUp, the text box is released and set
 * to null, so the write and clear methods then do nothing.
 */
using System.Windows.Forms;

namespace Com.HP.App.HPTools.HPDebug
{
	/// <summary>
	/// Output surface that debug code writes to; DebugWin below implements every member.
	/// </summary>
	internal interface IDebug
	{
		void WriteLine();
		void WriteLine(string msg);
		void WriteLine(string msg, params object[] formatParams);
		void Write (string msg);
		void Write (string msg, params object[] formatParams);

		void SetTitle(string title);

		void SetRect(int x, int y, int width, int height);
		void ShowDisplay();
		void Clear();
		string GetText();

		void CleanUp();
	}

	public class DebugWin	:System.Windows.Forms.Form, IDebug
	{
		private System.Windows.Forms.RichTextBox	_debugEditControl;
		private System.Windows.Forms.Button			_saveButton;
		private System.Windows.Forms.Button			_clearButton;
		private System.Windows.Forms.Panel			_lowerPanel;
		private System.Windows.Forms.Panel			_mainPanel;
		private System.Windows.Forms.Panel			_savePanel;
		private System.Windows.Forms.Panel			_clearPanel;

		//Required designer variable.
		private System.ComponentModel.Container		_debugWindowComponents = null;
		
		public DebugWin()
		{
			InitializeComponent();

			CheckForIllegalCrossThreadCalls = false;
		}

		public void WriteLine()
		{
			if(_debugEditControl!=null)
			{
				_debugEditControl.AppendText("\n");
				// Refresh repaints the form before the method returns, so each appended piece of
				// text is visible straight away.
				Refresh();
			}
		}
		public void WriteLine(string msg)
		{
			if(_debugEditControl!=null)
			{
				_debugEditControl.AppendText(msg +"\n");
				Refresh();
			}
		}
		public void WriteLine(string msg, params object[] formatParams)
		{
			if(_debugEditControl!=null)
			{
				// The newline is joined to msg before formatting, so braces in msg act as
				// placeholders: "x={0}" with 5 appends "x=5\n".
				_debugEditControl.AppendText(string.Format(msg +"\n",formatParams));
				Refresh();
			}
		}
		public void Write(string msg)
		{
			if(_debugEditControl!=null)
			{
				_debugEditControl.AppendText(msg);
				Refresh();
			}
		}

		public void Write(string msg, params object[] formatParams)
		{
			if(_debugEditControl!=null)
			{
				_debugEditControl.AppendText(string.Format(msg,formatParams));
				Refresh();
			}
		}

		public void SetTitle(string title)
		{
			Text = title;
		}
		
		public void SetRect(int x, int y, int width, int height)
		{
			SetBounds(x, y, width, height);
		}
		
		public void ShowDisplay()
		{
			this.Show();	
		}
		
		public void Clear()
		{
			if(_debugEditControl != null)
			{
				_debugEditControl.Clear();
			}
		}
		
		public string GetText()
		{
			return _debugEditControl.Text;
		}

		public void CleanUp()
		{
			// Component.Dispose calls the Dispose(bool) override below with true, so the text box
			// is disposed and set to null.
			base.Dispose();	
		}
		

#region Windows Form Designer Generated Code
		
		protected override void Dispose( bool disposing )
		{
			if(disposing)
			{
				if(_debugEditControl!=null)
				{
					_debugEditControl.Dispose();
					// The null checks in the write and clear methods test this field, which turns
					// later calls into no-ops.
					_debugEditControl = null;	
				}
				if(_debugWindowComponents != null)
				{
					_debugWindowComponents.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The text box fills a main panel, and a 40-pixel panel docked at the bottom holds Save on
		/// the left and Clear on the right, all inside 10 pixels of form padding.
		/// </summary>
		private void InitializeComponent()
		{
			this._debugEditControl = new System.Windows.Forms.RichTextBox();
			this._saveButton = new System.Windows.Forms.Button();
			this._clearButton = new System.Windows.Forms.Button();
			this._lowerPanel = new System.Windows.Forms.Panel();
			this._mainPanel = new System.Windows.Forms.Panel();
			this._savePanel = new System.Windows.Forms.Panel();
			this._clearPanel = new System.Windows.Forms.Panel();
			this._lowerPanel.SuspendLayout();
			this._mainPanel.SuspendLayout();
			this._savePanel.SuspendLayout();
			this._clearPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _debugEditControl
			// 
			this._debugEditControl.Dock = System.Windows.Forms.DockStyle.Fill;
			this._debugEditControl.Location = new System.Drawing.Point(0, 0);
			this._debugEditControl.Name = "_debugEditControl";
			this._debugEditControl.ReadOnly = true;
			this._debugEditControl.Size = new System.Drawing.Size(516, 370);
			this._debugEditControl.TabIndex = 1;
			this._debugEditControl.Text = "";
			this._debugEditControl.WordWrap = false;
			// 
			// _saveButton
			// 
			this._saveButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._saveButton.Location = new System.Drawing.Point(80, 8);
			this._saveButton.Name = "_saveButton";
			this._saveButton.Size = new System.Drawing.Size(115, 23);
			this._saveButton.TabIndex = 3;
			this._saveButton.Text = "Save...";
			this._saveButton.MouseDown += new System.Windows.Forms.MouseEventHandler(_saveButton_MouseDown);
			// 
			// _clearButton
			// 
			this._clearButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._clearButton.Location = new System.Drawing.Point(0, 8);
			this._clearButton.Name = "_clearButton";
			this._clearButton.Size = new System.Drawing.Size(115, 23);
			this._clearButton.TabIndex = 4;
			this._clearButton.Text = "Clear";
			this._clearButton.MouseDown += new System.Windows.Forms.MouseEventHandler(_clearButton_MouseDown);
			// 
			// _lowerPanel
			// 
			this._lowerPanel.Controls.Add(this._savePanel);
			this._lowerPanel.Controls.Add(this._clearPanel);
			this._lowerPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this._lowerPanel.Location = new System.Drawing.Point(10, 380);
			this._lowerPanel.Name = "_lowerPanel";
			this._lowerPanel.Size = new System.Drawing.Size(516, 40);
			this._lowerPanel.TabIndex = 5;
			// 
			// _mainPanel
			// 
			this._mainPanel.Controls.Add(this._debugEditControl);
			this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainPanel.Location = new System.Drawing.Point(10, 10);
			this._mainPanel.Name = "_mainPanel";
			this._mainPanel.Size = new System.Drawing.Size(516, 370);
			this._mainPanel.TabIndex = 6;
			// 
			// _savePanel
			// 
			this._savePanel.Controls.Add(this._saveButton);
			this._savePanel.Dock = System.Windows.Forms.DockStyle.Left;
			this._savePanel.Location = new System.Drawing.Point(0, 0);
			this._savePanel.Name = "_savePanel";
			this._savePanel.Size = new System.Drawing.Size(200, 40);
			this._savePanel.TabIndex = 5;
			// 
			// _clearPanel
			// 
			this._clearPanel.Controls.Add(this._clearButton);
			this._clearPanel.Dock = System.Windows.Forms.DockStyle.Right;
			this._clearPanel.Location = new System.Drawing.Point(316, 0);
			this._clearPanel.Name = "_clearPanel";
			this._clearPanel.Size = new System.Drawing.Size(200, 40);
			this._clearPanel.TabIndex = 6;
			// 
			// DebugWin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(536, 430);
			this.Controls.Add(this._mainPanel);
			this.Controls.Add(this._lowerPanel);
			this.DockPadding.All = 10;
			this.Name = "DebugWin";
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Text = "Debug Window";
			this._lowerPanel.ResumeLayout(false);
			this._mainPanel.ResumeLayout(false);
			this._savePanel.ResumeLayout(false);
			this._clearPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
#endregion
		
		/// <summary>
		/// Runs on mouse down rather than click.
		/// </summary>
		private void _saveButton_MouseDown(object sender, MouseEventArgs e)
		{
			SaveFileDialog		saveDlg			= new SaveFileDialog();
			saveDlg.Filter									= "RTF Files|*.rtf|txt files (*.txt)|*.txt|All files (*.*)|*.*";
			saveDlg.FilterIndex								= 1 ;
			saveDlg.RestoreDirectory						= true ;
			DialogResult		result			= saveDlg.ShowDialog();
			// Nothing is written if the dialog is cancelled or returns an empty name.
			if( result == DialogResult.OK && saveDlg.FileName.Length > 0 )
			{
				if(_debugEditControl != null)
				{
					// FilterIndex 1 writes RTF through the default SaveFile; indexes 2 and 3 (txt
					// and all files) both write plain text.
					if(saveDlg.FilterIndex == 1)
						_debugEditControl.SaveFile(saveDlg.FileName);
					else if(saveDlg.FilterIndex == 2)
						_debugEditControl.SaveFile(saveDlg.FileName ,RichTextBoxStreamType.PlainText);
					else
						_debugEditControl.SaveFile(saveDlg.FileName ,RichTextBoxStreamType.PlainText);
				}
			}	
		}

		private void _clearButton_MouseDown(object sender, MouseEventArgs e)
		{
			Clear();		
		}
	}
}
