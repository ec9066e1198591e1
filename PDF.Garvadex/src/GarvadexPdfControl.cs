/*
 * Wraps an HWPostil ActiveX viewer in a WinForms user control that implements IPdf, so callers can
 * open, page through, seal, save and close PDF documents through one interface. The viewer is
 * created only in InitializePdfComponent, which must run before any member that touches it.
 * currFileName tracks the open document: LoadFile sets it, CloseDoc clears it, and IsOpening reads
 * it. Viewer action notifications reach OnAddSignature and OnDelSignature through two one-shot
 * timers, which delay each event by 500 ms.
 */
using System;
using System.Windows.Forms;
using AxHWPOSTILLib;
using PDF.Interface;

namespace PDF.Garvadex
{
	public partial class GarvadexPdfControl : UserControl, IPdf
	{
		/// <summary>
		/// Null or empty means no document is open. It is set only after a successful LoadFile.
		/// </summary>
		private string currFileName;
		private bool _isInitSuccess = false;
		/// <summary>
		/// Holds the message of the last caught exception, which GetLastErrorMsg returns.
		/// </summary>
		private string _lastErrorMsg = "";

		/// <summary>
		/// Each timer works as a one-shot delay: NotifyAfterAction starts it, and its Tick handler
		/// stops it before raising the event. Starting a WinForms timer that is already running
		/// does not restart it, so actions that arrive within the 500 ms window produce one event.
		/// </summary>
		private Timer _timerForFireAddSign;
		private Timer _timerForFireDelSign;

		public GarvadexPdfControl()
		{
			InitializeComponent();

			_timerForFireAddSign = new Timer();
			_timerForFireAddSign.Interval = 500;
			_timerForFireAddSign.Tick += _timerForAddSign_Tick;

			_timerForFireDelSign = new Timer();
			_timerForFireDelSign.Interval = 500;
			_timerForFireDelSign.Tick += _timerForFireDelSign_Tick;
		}

		void _timerForFireDelSign_Tick(object sender, EventArgs e)
		{
			// Stopping first keeps the timer from ticking again every 500 ms.
			_timerForFireDelSign.Stop();
			if (OnDelSignature != null)
			{
				// The sender here is the timer, not this control; the control itself travels in
				// the ControlEventArgs.
				OnDelSignature(sender, new ControlEventArgs(this));
			}
		}

		void _timerForAddSign_Tick(object sender, EventArgs e)
		{
			_timerForFireAddSign.Stop();
			// Unlike the delete event, this event passes null arguments.
			if (OnAddSignature != null) OnAddSignature(sender, null);
		}


		#region 组件设计器生成的代码

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
                components.Dispose();
			}
			// The timers are created in the constructor and are not added to components, so they
			// are disposed separately.
			if (disposing)
			{
				_timerForFireAddSign.Dispose();
				_timerForFireDelSign.Dispose();
			}
			base.Dispose(disposing);
		}

        private System.ComponentModel.ComponentResourceManager resources;
		private System.ComponentModel.IContainer components = null;
		private AxHWPostil _axHWPostil;

		/// <summary> 
		/// 设计器支持所需的方法 - 不要
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// GarvadexPdfControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "GarvadexPdfControl";
			this.Size = new System.Drawing.Size(448, 287);
			this.SizeChanged += new System.EventHandler(this.GarvadexPdfControl_SizeChanged);
			this.ResumeLayout(false);

		}

		#endregion
		#region IPdf 成员


		public string PdfType()
		{
            return GetPdfType();
		}

        public static string GetPdfType()
        {
            return "PDF.Garvadex";
        }

		public void InitializePdfComponent()
		{
			try
			{
				// Because the viewer is created here and not in InitializeComponent, _axHWPostil
				// stays null until this runs. SizeChanged checks for null; the other members do
				// not.
				this._axHWPostil = new AxHWPOSTILLib.AxHWPostil();
				((System.ComponentModel.ISupportInitialize)(this._axHWPostil)).BeginInit();
				this.SuspendLayout();
				// 
				// axHWPostil
				// 
				this._axHWPostil.Enabled = true;
				this._axHWPostil.Location = new System.Drawing.Point(37, 36);
				this._axHWPostil.Name = "axHWPostil";
				this._axHWPostil.Size = new System.Drawing.Size(100, 50);
				this._axHWPostil.TabIndex = 0;

				this._axHWPostil.Dock = System.Windows.Forms.DockStyle.Fill;
				this.Controls.Add(this._axHWPostil);

				this._axHWPostil.Location = new System.Drawing.Point(0, 0);
				// Sizes the viewer to the control as well as docking it, and SizeChanged keeps the
				// size in step afterwards.
				this._axHWPostil.Size = this.Size;


				((System.ComponentModel.ISupportInitialize)(this._axHWPostil)).EndInit();
				// The handler is attached after EndInit so that action notifications reach the
				// timers.
				this._axHWPostil.NotifyAfterAction += new AxHWPOSTILLib._DHWPostilEvents_NotifyAfterActionEventHandler(_axHWPostil_NotifyAfterAction);
				this._axHWPostil.HideBarItems(1, 0, 0, 1, 0, 0);
				this._axHWPostil.HideBarItems(4, 0, 0, 4, 0, 0);
				this._axHWPostil.HideMenuItem(1);
				this._axHWPostil.HideMenuItem(4);
				_isInitSuccess = true;
			}
			catch (Exception ex1)
			{
				// On any failure the error text is kept and IsInitSuccess reports false; the
				// exception is not rethrown.
				_isInitSuccess = false;
				_lastErrorMsg = ex1.Message;
			}
		}

		void _axHWPostil_NotifyAfterAction(object sender, _DHWPostilEvents_NotifyAfterActionEvent e)
		{
			// Action type 5 starts the add timer, and types 3 and 4 start the delete timer. A
			// timer is started only while a handler is attached.
			if (e.lActionType == 5 && OnAddSignature != null)
			{
				_timerForFireAddSign.Start();
			}
			if ((e.lActionType == 3 || e.lActionType == 4) && OnDelSignature != null)
			{
				_timerForFireDelSign.Start();
			}
		}

		public bool IsInitSuccess
		{
			get { return _isInitSuccess; }
		}

		/// <summary>
		/// Reads and writes the viewer's docking, not this control's. SetPreview reaches the
		/// control's own Dock through the Control property.
		/// </summary>
		public DockStyle Dock
		{
			get
			{
				return _axHWPostil.Dock;
			}
			set
			{
				_axHWPostil.Dock = value;
			}
		}

		public UserControl Control
		{
			get { return this; }
		}

		public int ShowView
		{
			get
			{
				return _axHWPostil.ShowView;
			}
			set
			{
				// A value of 1 is ignored and leaves the current view unchanged.
				if (value != 1) _axHWPostil.ShowView = value;
			}
		}

		public int ShowScrollBarButton
		{
			get
			{
				return _axHWPostil.ShowScrollBarButton;
			}
			set
			{
				_axHWPostil.ShowScrollBarButton = value;
			}
		}

		public bool ShowToolBar
		{
			get
			{
				return _axHWPostil.ShowToolBar != 0;
			}
			set
			{
				_axHWPostil.ShowToolBar = (value ? 1 : 0);
			}
		}

		public bool ShowDefMenu
		{
			get
			{
				return _axHWPostil.ShowDefMenu != 0;
			}
			set
			{
				_axHWPostil.ShowDefMenu = (value ? 1 : 0);
			}
		}


		public bool IsOpening
		{
			get { return !string.IsNullOrEmpty(currFileName); }
		}

		public int CurrPage
		{
			get
			{
				return _axHWPostil.CurrPage;
			}
			set
			{
				_axHWPostil.CurrPage = value;
			}
		}

		public int PageCount
		{
			get
			{
				return _axHWPostil.PageCount;
			}
		}

		public bool LoadFile(string filename)
		{
			try
			{
				if (!string.IsNullOrEmpty(currFileName))
				{
					// Any open document is closed with closeType 0 before loading. If that close
					// fails, loading still goes ahead.
					CloseDoc(0);
				}
				// A nonzero return from the viewer counts as failure. currFileName then stays as
				// CloseDoc left it, so IsOpening reports false.
				if (_axHWPostil.LoadFile(filename) != 0)
				{
					return false;
				}
				currFileName = filename;
				return true;
			}
			catch (Exception ex)
			{
				_lastErrorMsg = ex.Message;
				return false;
			}
		}

		public string PathName
		{
			get
			{
				return _axHWPostil.PathName;
			}
		}

		public bool AddQiFengSeal()
		{
			// IsOpened returns nonzero when a document is open, and Login returns 0 on success.
			int result = _axHWPostil.IsOpened();
			if (result != 0)
			{
				result = _axHWPostil.Login("HWSEALDEMO**", 4, 0xFFFF, "DEMO", "");
				if (result != 0) return false;

				int count = _axHWPostil.PageCount;

				string pages = "";
				// Builds a comma-terminated list from page 1 to count; for 4 pages this is
				// "1,2,3,4,".
				for (int i = 1; i <= count; i++)
				{
					pages += i + ",";
				}
				
				if (count > 1)
				{

					// This is integer division: for 3 pages h is 33, and the second argument
					// becomes "0,25000,1,3,33,1,2,3,". A one-page document returns false before
					// reaching this point.
					int h = 100 / count;
					result = _axHWPostil.AddQifengSeal(0, "0,25000,1,3," + h + "," + pages, "", "AUTO_ADD_SEAL_FROM_PATH");

					// Only a return of exactly 1 counts as success.
					if (result != 1)
					{
						return false;
					}
					else
					{
						return true;
					}
				}
				else
				{
					return false;
				}
			}
			else return false;
		}

		public bool AddSeal()
		{
			int result = _axHWPostil.IsOpened();
			if (result != 0)
			{
				result = _axHWPostil.Login("", 1, 0xFFFF, "", "");
				if (result != 0) return false;

				// Sets the viewer's current action after login. Later additions or deletions come
				// back through NotifyAfterAction.
				_axHWPostil.CurrAction = 2568;
				return true;
			}
			return false;
		}
		
		public bool AddSeal(string picFilePath, string pwd, string position)
		{
			throw new NotSupportedException();
		}

		public int AddSeal(int sealStartNo, string pwd, string pages, int mode, string pos, string area)
		{
			throw new NotSupportedException();
		}

		public int AddSeal(int startPageNo, int endPageNo, int index, string pwd, int mode, string pos, string area)
		{
			throw new NotSupportedException();
		}
		


		public bool SaveAs(string filename)
		{
			// A null or empty name saves over the file that is currently loaded.
			if (string.IsNullOrEmpty(filename)) filename = currFileName;
			if (_axHWPostil.SaveTo(filename, "pdf", 0) != 0) return false;
			// Success needs SaveTo to return 0 and IsSaved to return nonzero.
			return _axHWPostil.IsSaved() != 0;
		}

		
		public bool CloseDoc(int closeType)
		{
			// With no document open, the viewer is not called and the method returns true.
			if (!string.IsNullOrEmpty(currFileName))
			{
				if (_axHWPostil.CloseDoc(closeType) != 0)
				{
					// If the viewer refuses to close, currFileName is kept, so the document still
					// counts as open.
					return false;
				}
			}
			currFileName = "";
			return true;
		}

		public bool IsHaveSigned
		{
			get
			{
				// Counts notes of kind 251, the same count SignatureCount returns. Any nonzero
				// count counts as signed.
				return _axHWPostil.GetNoteNum(251) != 0;
			}
		}

		public int SignatureCount()
		{
			return _axHWPostil.GetNoteNum(251);
		}

		public string SignatureItem(int index)
		{
            return "";
		}

		public string SignatureItemSubject(int index)
		{
            return "";
		}

        public bool HasValidKey()
        {
            try { return true; }
            catch (Exception ex) { _lastErrorMsg = ex.Message; }
            return false;
        }

		public string GetLastErrorMsg()
		{
			return _lastErrorMsg;
		}

		public bool AddWaterMark(string text, int nstrok, int fontSize, int rotate, bool back, int x, int y)
		{
			return true;
		}

		public string GetLastSignatureCoordinate()
		{
			throw new NotSupportedException();
		}

		public void SetSignatureWithTimeVisible(bool visible)
		{
			throw new NotSupportedException();
		}

		public event ControlEventHandler OnAddSignature;

		public event ControlEventHandler OnDelSignature;
		#endregion
		#region IDisposable 成员

		/// <summary>
		/// Hides Control.Dispose: releases the viewer, then runs the base Dispose.
		/// </summary>
		public new void Dispose()
		{
			// Releases the viewer and nulls the field so SizeChanged stops touching it. It then
			// runs the base disposal, which reaches Dispose(bool) and the timers.
			if (this._axHWPostil != null)
			{
				_axHWPostil.Dispose();
				_axHWPostil = null;
			}
			base.Dispose();
		}

		#endregion

		private void GarvadexPdfControl_SizeChanged(object sender, EventArgs e)
		{
			if (_axHWPostil != null) _axHWPostil.Size = this.Size;
		}
		#region IPdf 成员

		public void SetPreview()
		{
			// Docks the whole control to fill its parent and hides the toolbar and default menu.
			// ShowView 0 here differs from the 128 that SetSignView uses.
			ShowScrollBarButton = 1;
			ShowView = 0;
			ShowDefMenu = false;
			Control.Location = new System.Drawing.Point(0, 0);
			Control.Dock = System.Windows.Forms.DockStyle.Fill;
			ShowToolBar = false;
		}

		public void SetSignView()
		{
			ShowDefMenu = false;
			ShowScrollBarButton = 1;
			ShowView = 128;
			ShowToolBar = true;
		}

		#endregion
	}
}
