/*
 * Main window of a tabbed editor for CASL source, which can assemble and run that source. It
 * creates Edit_Tab pages, sends menu, toolbar and tab context-menu commands to the selected tab,
 * and assembles that tab's text with Assembler before opening executeForm to simulate the result.
 * The settings object conf is read from Configure.xml in initial(), changed by the display menu,
 * sent to every open tab through the confDelegate multicast, and written back in Editor_Closing.
 * The order matters: initial() must build the controls and conf before any tab is added;
 * Editor_Load sets the toolbar Tags that toolBar_ButtonClick relies on; miAssemble_Click must fill
 * asm before miExecute_Click reads it. A timer keeps the toolbar and the execute item in step with
 * the selected tab.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using EvraLix.ExecuteInterface;
using EvraLix.Assembler;
using System.Xml.Serialization;

namespace EvraLix.UserInterface
{
	/// <summary>
	/// Editor の概要の説明です。
	/// </summary>
	public class Editor : System.Windows.Forms.Form
	{
        /// <summary>
        /// Relative name, read by initial() and rewritten by Editor_Closing in the current working
        /// directory.
        /// </summary>
        private const string INI_FILE = "Configure.xml";

        /// <summary>
        /// Signature that each tab's ConfigChange matches, so one invocation of confDelegate
        /// reaches every subscribed tab.
        /// </summary>
        private delegate void ConfigureChange(Config config);

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuItem8;
        private System.Windows.Forms.MenuItem menuItem11;
        private System.Windows.Forms.MenuItem miFile;
		private System.Windows.Forms.MenuItem miEdit;
		private System.Windows.Forms.MenuItem miDisplay;
		private System.Windows.Forms.MenuItem miHelp;
		private System.Windows.Forms.MenuItem miNew;
		private System.Windows.Forms.MenuItem miOpen;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.MenuItem miSave;
		private System.Windows.Forms.MenuItem miEnd;
		private System.Windows.Forms.MenuItem miUndo;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem miCut;
		private System.Windows.Forms.MenuItem miCopy;
		private System.Windows.Forms.MenuItem miPaste;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem miFont;
		private System.Windows.Forms.MenuItem miInfo;
		private System.Windows.Forms.MenuItem miOverwrite;
		private System.Windows.Forms.OpenFileDialog dOpen;
		private System.Windows.Forms.TabControl tabParent;
		private System.Windows.Forms.FontDialog dFont;
		private System.Windows.Forms.SaveFileDialog dSave;
		private System.Windows.Forms.MenuItem miAssemble;
		private System.Windows.Forms.MenuItem miExecute;
		private System.Windows.Forms.ContextMenu cmTab;
		private System.Windows.Forms.MenuItem miAllSelect;
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolBar toolBar;
		private System.Windows.Forms.ToolBarButton tbbNew;
		private System.Windows.Forms.ToolBarButton tbbOpen;
		private System.Windows.Forms.ToolBarButton tbbSave;
		private System.Windows.Forms.ToolBarButton tbbCut;
		private System.Windows.Forms.ToolBarButton tbbCopy;
		private System.Windows.Forms.ToolBarButton tbbPaste;
		private System.Windows.Forms.ToolBarButton tbbUndo;
		private System.Windows.Forms.ToolBarButton tbbRedo;
		private System.Windows.Forms.MenuItem miRedo;
		private System.Windows.Forms.ToolBarButton tbbSeparator;
        private System.Windows.Forms.ToolBarButton tbbAssemble;
		private System.Windows.Forms.ToolBarButton tbbExecute;
		private System.Windows.Forms.Timer timer;
        private System.Windows.Forms.ToolBarButton toolBarButton1;
		private System.Windows.Forms.ToolBarButton toolBarButton2;
		private System.Windows.Forms.ToolBarButton toolBarButton3;
		private System.Windows.Forms.ToolBarButton toolBarButton4;
        private System.Windows.Forms.MenuItem miExe;
		private System.Windows.Forms.ToolBarButton tbbFont;
		private System.Windows.Forms.ToolBarButton toolBarButton5;
		/// <summary>
		/// Starts as an empty anonymous method, so invoking confDelegate with no tabs open does
		/// nothing instead of throwing on a null delegate.
		/// </summary>
		private Editor.ConfigureChange confDelegate = delegate {};
		private System.Windows.Forms.ImageList imgList;
        private System.Windows.Forms.MenuItem miBackColor;
        private System.Windows.Forms.MenuItem miForeColor;
        private System.Windows.Forms.ColorDialog dColor;
		private System.Windows.Forms.MenuItem cmNew;
		private System.Windows.Forms.MenuItem cmClose;
        private System.Windows.Forms.MenuItem miRestoreBasic;

        /// <summary>
        /// メイン処理を開始する部分です。
        /// </summary>
		[STAThread]
        public static void Main(string[] args)
		{		
            Editor ed = null;
            if (args.Length > 0)
            {
                // Only the first argument is used, and it opens a tab only if the file exists and
                // ends in .cas or .txt; otherwise the window starts with no tab.
                ed = new Editor(args[0]);
            }
            else
            {
                ed = new Editor();
            }
			Application.Run(ed);
		}
        /// <summary>
        /// Starting folder for the open dialog, and for the save dialog when the tab is untitled.
        /// </summary>
        private string filepath = "";
        /// <summary>
        /// Counter for untitled tab titles; starting at 1 makes the first new tab 新規1.
        /// </summary>
        private int index = 1;
        /// <summary>
        /// Assembler from the most recent miAssemble_Click; null until the first assembly.
        /// </summary>
        private EvraLix.Assembler.Assembler asm = null;
        /// <summary>
        /// Settings object shared by all tabs; initial() either replaces it with the deserialised
        /// file contents or fills it with defaults.
        /// </summary>
        private Config conf = new Config();
		/// <summary>
		/// Runs initial() before adding any tab, because common_Add_Tab passes conf to the new tab
		/// and needs tabParent to exist.
		/// </summary>
		public Editor(string name)
		{
			initial();
            if (System.IO.File.Exists(name))
            {
                if (System.IO.Path.GetExtension(name) == ".cas" || System.IO.Path.GetExtension(name) == ".txt")
                {
                    this.Add_Tab(name);                   
                }
            }
		}
		/// <summary>
		/// Starts with one untitled tab, 新規1 on a fresh start.
		/// </summary>
		public Editor()
		{
            initial();
            this.Add_Tab();
		}
        /// <summary>
        /// Builds every control first, then fills conf. Later steps rely on both being done, so
        /// this must run before any tab is created.
        /// </summary>
        public void initial()
        {
            InitializeComponent();
            // INI_FILE is a relative path, so the settings file is looked up in the current
            // working directory.
            if (System.IO.File.Exists(INI_FILE))
            {
                // Declared outside the try so the finally block can reach it.
                System.IO.Stream stream = null;
                XmlSerializer xs;
                try
                {
                    // XmlSerializer maps the public members of Config to and from XML elements.
                    xs = new XmlSerializer(typeof(Config));
                    using (stream = new System.IO.FileStream(INI_FILE, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                    {
                        // The whole conf object is replaced by the one read from the file.
                        this.conf = (Config)xs.Deserialize(stream);
                    }
                }
                catch (System.Exception e)
                {
                    // A settings file that cannot be read is deleted and the built-in defaults are
                    // used, so the next close writes a fresh file.
                    System.IO.File.Delete(INI_FILE);
                    this.conf.FontName = "Courier New";
                    this.conf.FontSize = 12;
                    this.conf.BackColor = new int[] { Color.White.R, Color.White.G, Color.White.B };
                    this.conf.ForeColor = new int[] { Color.Black.R, Color.Black.G, Color.Black.B };
                }
                finally
                {
                    if (stream != null)
                    {
                        stream.Close();
                    }
                }
            }
            else
            {
                // The same defaults as after a failed load and in miRestoreBasic_Click; the three
                // places must be kept alike.
                this.conf.FontName = "Courier New";
                this.conf.FontSize = 12;
                this.conf.BackColor = new int[] { Color.White.R, Color.White.G, Color.White.B };
                this.conf.ForeColor = new int[] { Color.Black.R, Color.Black.G, Color.Black.B };
            }
        }
		/// <summary>
		/// 使用されているリソースに後処理を実行します。
		/// </summary>
		protected override void Dispose( bool disposing )
		{

			// components holds imgList and timer, so disposing it also stops the polling timer.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
            
		}


        /// <summary>
        /// Builds the menus, dialogs, tab control and toolbar, and wires their events. The handlers
        /// it names are defined below; the toolbar Tags and the tab context menu are left for
        /// Editor_Load.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Editor));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.miFile = new System.Windows.Forms.MenuItem();
            this.miNew = new System.Windows.Forms.MenuItem();
            this.miOpen = new System.Windows.Forms.MenuItem();
            this.miClose = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.miOverwrite = new System.Windows.Forms.MenuItem();
            this.miSave = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.miEnd = new System.Windows.Forms.MenuItem();
            this.miEdit = new System.Windows.Forms.MenuItem();
            this.miUndo = new System.Windows.Forms.MenuItem();
            this.miRedo = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.miCut = new System.Windows.Forms.MenuItem();
            this.miCopy = new System.Windows.Forms.MenuItem();
            this.miPaste = new System.Windows.Forms.MenuItem();
            this.menuItem12 = new System.Windows.Forms.MenuItem();
            this.miAllSelect = new System.Windows.Forms.MenuItem();
            this.miDisplay = new System.Windows.Forms.MenuItem();
            this.miFont = new System.Windows.Forms.MenuItem();
            this.miBackColor = new System.Windows.Forms.MenuItem();
            this.miForeColor = new System.Windows.Forms.MenuItem();
            this.miRestoreBasic = new System.Windows.Forms.MenuItem();
            this.miExe = new System.Windows.Forms.MenuItem();
            this.miAssemble = new System.Windows.Forms.MenuItem();
            this.miExecute = new System.Windows.Forms.MenuItem();
            this.miHelp = new System.Windows.Forms.MenuItem();
            this.miInfo = new System.Windows.Forms.MenuItem();
            this.dOpen = new System.Windows.Forms.OpenFileDialog();
            this.tabParent = new System.Windows.Forms.TabControl();
            this.dFont = new System.Windows.Forms.FontDialog();
            this.dSave = new System.Windows.Forms.SaveFileDialog();
            this.cmTab = new System.Windows.Forms.ContextMenu();
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.toolBarButton1 = new System.Windows.Forms.ToolBarButton();
            this.tbbNew = new System.Windows.Forms.ToolBarButton();
            this.tbbOpen = new System.Windows.Forms.ToolBarButton();
            this.tbbSave = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton2 = new System.Windows.Forms.ToolBarButton();
            this.tbbCut = new System.Windows.Forms.ToolBarButton();
            this.tbbCopy = new System.Windows.Forms.ToolBarButton();
            this.tbbPaste = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton3 = new System.Windows.Forms.ToolBarButton();
            this.tbbUndo = new System.Windows.Forms.ToolBarButton();
            this.tbbRedo = new System.Windows.Forms.ToolBarButton();
            this.tbbSeparator = new System.Windows.Forms.ToolBarButton();
            this.tbbFont = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton5 = new System.Windows.Forms.ToolBarButton();
            this.tbbAssemble = new System.Windows.Forms.ToolBarButton();
            this.tbbExecute = new System.Windows.Forms.ToolBarButton();
            this.toolBarButton4 = new System.Windows.Forms.ToolBarButton();
            this.imgList = new System.Windows.Forms.ImageList(this.components);
            this.timer = new System.Windows.Forms.Timer(this.components);
            this.dColor = new System.Windows.Forms.ColorDialog();
            base.SuspendLayout();
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miFile,
            this.miEdit,
            this.miDisplay,
            this.miExe,
            this.miHelp});
            this.miFile.Index = 0;
            this.miFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miNew,
            this.miOpen,
            this.miClose,
            this.menuItem8,
            this.miOverwrite,
            this.miSave,
            this.menuItem11,
            this.miEnd});
            this.miFile.Text = "ファイル(&F)";
            this.miFile.Popup += new System.EventHandler(this.MenuFile_Popup);
            this.miNew.Index = 0;
            this.miNew.Text = "新規作成(&N)";
            this.miNew.Click += new System.EventHandler(this.miNew_Click);
            this.miOpen.Index = 1;
            this.miOpen.Text = "開く(&O)";
            this.miOpen.Click += new System.EventHandler(this.miOpen_Click);
            this.miClose.Enabled = false;
            this.miClose.Index = 2;
            this.miClose.Text = "閉じる(&C)";
            this.miClose.Click += new System.EventHandler(this.miClose_Click);
            this.menuItem8.Index = 3;
            this.menuItem8.Text = "-";
            this.miOverwrite.Enabled = false;
            this.miOverwrite.Index = 4;
            this.miOverwrite.Text = "上書き保存(&S)";
            this.miOverwrite.Click += new System.EventHandler(this.miOverwrite_Click);
            this.miSave.Enabled = false;
            this.miSave.Index = 5;
            this.miSave.Text = "名前を付けて保存(&A)";
            this.miSave.Click += new System.EventHandler(this.miSave_Click);
            this.menuItem11.Index = 6;
            this.menuItem11.Text = "-";
            this.miEnd.Index = 7;
            this.miEnd.Text = "終了(&E)";
            this.miEnd.Click += new System.EventHandler(this.miEnd_Click);
            this.miEdit.Index = 1;
            this.miEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miUndo,
            this.miRedo,
            this.menuItem6,
            this.miCut,
            this.miCopy,
            this.miPaste,
            this.menuItem12,
            this.miAllSelect});
            this.miEdit.Text = "編集(&E)";
            this.miEdit.Popup += new System.EventHandler(this.miEdit_Popup);
            this.miUndo.Index = 0;
            this.miUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
            this.miUndo.Text = "元に戻す";
            this.miUndo.Click += new System.EventHandler(this.miUndo_Click);
            this.miRedo.Index = 1;
            this.miRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
            this.miRedo.Text = "やり直す";
            this.miRedo.Click += new System.EventHandler(this.miRedo_Click);
            this.menuItem6.Index = 2;
            this.menuItem6.Text = "-";
            this.miCut.Index = 3;
            this.miCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.miCut.Text = "切り取り(&T)";
            this.miCut.Click += new System.EventHandler(this.miCut_Click);
            this.miCopy.Index = 4;
            this.miCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.miCopy.Text = "コピー(&C)";
            this.miCopy.Click += new System.EventHandler(this.miCopy_Click);
            this.miPaste.Index = 5;
            this.miPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.miPaste.Text = "貼り付け(&P)";
            this.miPaste.Click += new System.EventHandler(this.miPaste_Click);
            this.menuItem12.Index = 6;
            this.menuItem12.Text = "-";
            this.miAllSelect.Index = 7;
            this.miAllSelect.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.miAllSelect.Text = "全て選択(&A)";
            this.miAllSelect.Click += new System.EventHandler(this.miAllSelect_Click);
            this.miDisplay.Index = 2;
            this.miDisplay.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miFont,
            this.miBackColor,
            this.miForeColor,
            this.miRestoreBasic});
            this.miDisplay.Text = "表示(&V)";
            this.miFont.Index = 0;
            this.miFont.Text = "フォント(&F)";
            this.miFont.Click += new System.EventHandler(this.miFont_Click);
            this.miBackColor.Index = 1;
            this.miBackColor.Text = "背景色";
            this.miBackColor.Click += new System.EventHandler(this.miBackColor_Click);
            this.miForeColor.Index = 2;
            this.miForeColor.Text = "文字色";
            this.miForeColor.Click += new System.EventHandler(this.miForeColor_Click);
            this.miRestoreBasic.Index = 3;
            this.miRestoreBasic.Text = "標準に戻す";
            this.miRestoreBasic.Click += new System.EventHandler(this.miRestoreBasic_Click);
            this.miExe.Index = 3;
            this.miExe.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miAssemble,
            this.miExecute});
            this.miExe.Text = "実行(&E)";
            this.miExe.Popup += new System.EventHandler(this.miExe_Popup);
            this.miAssemble.Index = 0;
            this.miAssemble.Shortcut = System.Windows.Forms.Shortcut.F4;
            this.miAssemble.Text = "アセンブル";
            this.miAssemble.Click += new System.EventHandler(this.miAssemble_Click);
            this.miExecute.Index = 1;
            this.miExecute.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.miExecute.Text = "実行";
            this.miExecute.Click += new System.EventHandler(this.miExecute_Click);
            this.miHelp.Index = 4;
            this.miHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miInfo});
            this.miHelp.Text = "ヘルプ(&H)";
            this.miInfo.Index = 0;
            this.miInfo.Text = "情報";
            this.miInfo.Click += new System.EventHandler(this.miInfo_Click);
            this.dOpen.Filter = "CASLファイル(*.cas)|*.cas|TEXTファイル(*.txt)|*.txt|全てのファイル(*.*)|*.*";
            this.dOpen.Title = "ファイルを開く";
            this.tabParent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.tabParent.Location = new System.Drawing.Point(0, 33);
            this.tabParent.Name = "tabParent";
            this.tabParent.SelectedIndex = 0;
            this.tabParent.Size = new System.Drawing.Size(720, 481);
            this.tabParent.TabIndex = 0;
            this.dFont.AllowVerticalFonts = false;
            this.dFont.ShowColor = true;
            this.dFont.ShowEffects = false;
            this.dSave.Filter = "CASLファイル(*.cas)|*.cas|Textファイル(*.txt)|*.txt";
            this.toolBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.toolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.toolBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.toolBarButton1,
            this.tbbNew,
            this.tbbOpen,
            this.tbbSave,
            this.toolBarButton2,
            this.tbbCut,
            this.tbbCopy,
            this.tbbPaste,
            this.toolBarButton3,
            this.tbbUndo,
            this.tbbRedo,
            this.tbbSeparator,
            this.tbbFont,
            this.toolBarButton5,
            this.tbbAssemble,
            this.tbbExecute,
            this.toolBarButton4});
            this.toolBar.Dock = System.Windows.Forms.DockStyle.None;
            this.toolBar.DropDownArrows = true;
            this.toolBar.ImageList = this.imgList;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.ShowToolTips = true;
            this.toolBar.Size = new System.Drawing.Size(721, 29);
            this.toolBar.TabIndex = 1;
            this.toolBar.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            this.toolBar.Wrappable = false;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            this.toolBarButton1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbbNew.ImageIndex = 0;
            this.tbbNew.ToolTipText = "新規作成";
            this.tbbOpen.ImageIndex = 1;
            this.tbbOpen.ToolTipText = "ファイルを開く";
            this.tbbSave.ImageIndex = 2;
            this.tbbSave.ToolTipText = "保存";
            this.toolBarButton2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbbCut.ImageIndex = 3;
            this.tbbCut.ToolTipText = "切り取り";
            this.tbbCopy.ImageIndex = 4;
            this.tbbCopy.ToolTipText = "コピー";
            this.tbbPaste.ImageIndex = 5;
            this.tbbPaste.ToolTipText = "貼り付け";
            this.toolBarButton3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbbUndo.ImageIndex = 6;
            this.tbbUndo.ToolTipText = "元に戻す";
            this.tbbRedo.ImageIndex = 7;
            this.tbbRedo.ToolTipText = "やり直し";
            this.tbbSeparator.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbbFont.ImageIndex = 8;
            this.tbbFont.ToolTipText = "フォントの設定";
            this.toolBarButton5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.tbbAssemble.ImageIndex = 9;
            this.tbbAssemble.Text = "アセンブル";
            this.tbbAssemble.ToolTipText = "アセンブル";
            this.tbbExecute.ImageIndex = 10;
            this.tbbExecute.Text = "実行";
            this.tbbExecute.ToolTipText = "実行";
            this.toolBarButton4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.imgList.ImageSize = new System.Drawing.Size(16, 16);
            this.imgList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgList.ImageStream")));
            this.imgList.TransparentColor = System.Drawing.Color.Transparent;
            this.timer.Tick += new System.EventHandler(this.timer_Tick);
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            base.ClientSize = new System.Drawing.Size(720, 513);
            base.Controls.Add(this.toolBar);
            base.Controls.Add(this.tabParent);
            this.Font = new System.Drawing.Font("MS UI Gothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 128);
            base.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            base.Menu = this.mainMenu1;
            base.Name = "Editor";
            base.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EvraLix 2.1 Editor";
            base.Closing += new System.ComponentModel.CancelEventHandler(this.Editor_Closing);
            base.Load += new System.EventHandler(this.Editor_Load);
            base.ResumeLayout(false);
        }


        /// <summary>
        /// The full path becomes the tab's FileName. miOverwrite_Click writes to it, and
        /// miSave_Click takes its folder as the dialog's start.
        /// </summary>
        private Edit_Tab Add_Tab(string filename)
		{
			Edit_Tab tab = new Edit_Tab(filename,this);
			tab.FileName = filename;
            this.common_Add_Tab(tab);            
			return tab;
		}
		/// <summary>
		/// Untitled tab; its 新規 prefix is what miSave_Click and miOverwrite_Click test to tell it
		/// apart.
		/// </summary>
		private Edit_Tab Add_Tab()
		{
			Edit_Tab tab = new Edit_Tab(this);
			StringBuilder build = new StringBuilder();
			build.Append("新規");
			// index only grows, so titles stay unique for the session even after tabs are closed:
			// 新規1, 新規2, and so on.
			build.Append(this.index++);
			tab.FileName = build.ToString();
			this.common_Add_Tab(tab);
			return tab;
		}
        private void common_Add_Tab(Edit_Tab tab)
        {
            // Setting Parent adds the page to tabParent.TabPages, which must happen before the
            // page can be made the selected tab.
            tab.Parent = this.tabParent;
            this.tabParent.SelectedTab = tab;   
            // Subscribing before the first ConfigChange call means later font or colour changes
            // also reach this tab; closing a tab must unsubscribe it again.
            this.confDelegate += new ConfigureChange(tab.ConfigChange);
            tab.ConfigChange(conf);
        }		
		/// <summary>
		/// Runs once, before the form is first shown, and finishes wiring that InitializeComponent
		/// left out.
		/// </summary>
		private void Editor_Load(object sender, System.EventArgs e)
		{
			this.tabParent.HotTrack = true;
			// Hooked here rather than in InitializeComponent, so page changes made while the
			// constructors add the first tab do not reach this handler.
			this.tabParent.SelectedIndexChanged += new System.EventHandler(this.tabParent_SelectedIndexChanged);
			this.tabParent.Appearance = TabAppearance.Normal;
			this.tabParent.MouseUp	+= new MouseEventHandler(tabParent_MouseUp);
			// toolBar_ButtonClick casts each Tag to a MenuItem and clicks it. tbbSave maps to
			// miOverwrite, not miSave, so the toolbar save button overwrites the file.
			this.tbbNew.Tag = this.miNew;
			this.tbbOpen.Tag = this.miOpen;
			this.tbbSave.Tag = this.miOverwrite;
			this.tbbCut.Tag = this.miCut;
			this.tbbCopy.Tag = this.miCopy;
			this.tbbPaste.Tag = this.miPaste;
			this.tbbUndo.Tag = this.miUndo;
			this.tbbRedo.Tag = this.miRedo;
			this.tbbFont.Tag = this.miFont;
			this.tbbAssemble.Tag = this.miAssemble;
			this.tbbExecute.Tag = this.miExecute;
			// Disabled until timer_Tick sees a selected tab with CanExecute set.
			this.tbbExecute.Enabled = false;
			// The tab context menu reuses copies of New and Close, enabled at once because the
			// originals start disabled.
			this.cmNew = this.miNew.CloneMenu();
			this.cmNew.Enabled = true;
			this.cmClose = this.miClose.CloneMenu();
			this.cmClose.Enabled = true;
			this.cmTab.MenuItems.AddRange(new MenuItem[]{this.cmNew,this.cmClose});
			// Started last, after the Tags and menus are ready. No Interval is set, so the Timer
			// default of 100 ms applies.
			this.timer.Start();
		}

		/// <summary>
		/// Runs each time the File menu opens, so the Close and Save items reflect the tab selected
		/// at that moment.
		/// </summary>
		private void MenuFile_Popup(object sender, System.EventArgs e)
		{
			// The cast of a null SelectedTab gives null when no page is open.
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab != null)
			{
				this.miClose.Enabled = true;
				this.miOverwrite.Enabled = true;
				this.miSave.Enabled = true;
			}
			else
			{
				this.miClose.Enabled = false;
				this.miOverwrite.Enabled = false;
				this.miSave.Enabled = false;
			}
		}

		/// <summary>
		/// Recomputed on each opening of the 実行 menu as well as on every timer tick.
		/// </summary>
		private void miExe_Popup(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			this.miExecute.Enabled = tab != null && tab.CanExecute;
		}

		private void miNew_Click(object sender, System.EventArgs e)
		{
			Add_Tab();
		}

		private void miOpen_Click(object sender, System.EventArgs e)
		{
			this.dOpen.InitialDirectory = this.filepath;
			if(this.dOpen.ShowDialog() == DialogResult.OK)
			{
				// A new tab is added even if the same file is already open in another tab.
				Add_Tab(this.dOpen.FileName);
			}
		}

		/// <summary>
		/// Moves focus into the newly selected page. The count check skips the event raised when
		/// the last page is removed.
		/// </summary>
		private void tabParent_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if(this.tabParent.TabPages.Count == 0)
			{
				return;
			}
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			tab.Select();
		}

		/// <summary>
		/// Also reached from cmClose in the tab context menu, because CloneMenu copies the Click
		/// handlers. It always closes the selected tab, whichever tab was right-clicked. Answering
		/// No leaves the tab open.
		/// </summary>
		private void miClose_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab == null)
			{
				return;
			}
			if(tab.Edit)
			{
				if(MessageBox.Show("ソースは編集されています。破棄してもよろしいですか？",
					"警告",MessageBoxButtons.YesNo,MessageBoxIcon.Warning) == DialogResult.Yes)
				{
                    // Removing a new delegate built from the same target and method unsubscribes
                    // the handler added in common_Add_Tab, so closed tabs no longer receive
                    // settings changes.
                    this.confDelegate -= new ConfigureChange(tab.ConfigChange);
					this.tabParent.Focus();
					this.tabParent.TabPages.Remove(tab);
					if(this.tabParent.TabPages.Count == 0)
					{
						// Clears the selection explicitly once the last page is gone, so later
						// SelectedTab reads give null.
						this.tabParent.SelectedTab = null;
					}
				}
			}
			else
			{
				this.confDelegate -= new ConfigureChange(tab.ConfigChange);
				this.tabParent.Focus();
				this.tabParent.TabPages.Remove(tab);
				if(this.tabParent.TabPages.Count == 0)
				{
					this.tabParent.SelectedTab = null;
				}
			}
		}

		/// <summary>
		/// Writes the selected tab's text to a file the user chooses, then makes that path the
		/// tab's file name.
		/// </summary>
		private void miSave_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			// New tabs are recognised by the prefix their title is given in Add_Tab(), so a saved
			// file whose name begins with that prefix also takes this branch.
			if(tab.FileName.StartsWith("新規"))
			{
				this.dSave.InitialDirectory = this.filepath;
			}
			else
			{
				this.dSave.InitialDirectory = System.IO.Path.GetDirectoryName(tab.FileName);
			}
			this.dSave.FileName = tab.FileName;
			if(this.dSave.ShowDialog() != DialogResult.Cancel)
			{
				// FileMode.Create truncates an existing file. StreamWriter writes UTF-8 by
				// default.
				System.IO.FileStream fs = new System.IO.FileStream(this.dSave.FileName,System.IO.FileMode.Create,System.IO.FileAccess.Write);
				System.IO.StreamWriter sw = new System.IO.StreamWriter(fs);
				sw.Write(tab.Text);
				sw.Close();
				// StrUpdate runs only after the text has been written, so the edited flag is reset
				// only for content that reached the file.
				tab.StrUpdate();
				// With the full path stored, later overwrites go straight to this file without the
				// dialog.
				tab.FileName = this.dSave.FileName;
			}
		}


		/// <summary>
		/// Saves to the tab's own path when that is possible. Otherwise it falls back to the
		/// save-as dialog.
		/// </summary>
		private void miOverwrite_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab == null)
			{
				return;
			}
			string tabStr = tab.FileName;
			// A tab whose file name starts with the new-tab prefix, or whose file no longer
			// exists, is routed to the save-as dialog instead.
			if(System.IO.File.Exists(tabStr) && !tabStr.StartsWith("新規"))
			{
				// This StreamWriter constructor replaces the file's contents, also as UTF-8.
				System.IO.StreamWriter sw = new System.IO.StreamWriter(tab.FileName);
				sw.Write(tab.Text);
				sw.Close();
				tab.StrUpdate();
			}
			else
			{
				// miSave_Click ignores both arguments, so placeholder objects are enough.
				miSave_Click(new object(),new System.EventArgs());
			}
		}

		private void miEnd_Click(object sender, System.EventArgs e)
		{
			// Close raises Editor_Closing, which can cancel.
			this.Close();
		}

		/// <summary>
		/// Builds a fresh assembler from the selected tab's current text every time, then reports
		/// success or errors in that tab.
		/// </summary>
		private void miAssemble_Click(object sender, System.EventArgs e)
		{
            Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
            if (tab == null)
            {
                return;
            }
            // The assembler is kept in a field because miExecute_Click reads its words, start
            // address, source and tips later.
            asm = new EvraLix.Assembler.Assembler(tab.Text);
            // Jikkou runs the assembly and fills ExcepCollection; an empty collection is treated
            // as success.
            asm.Jikkou();
            if (asm.ExcepCollection.Count == 0)                                     //アセンブルに失敗しなければ
            {
                tab.Show_Msg("アセンブルは成功しました。実行ボタンを押してシミュレートしてください。");
                tab.CanExecute = true;                                              //実行可能にする
            }
            else
            {
                tab.CanExecute = false;                                             //実行不可にする
                tab.Show_Err(asm.ExcepCollection);                                  //エラーを表示
            }
            // Errors are cleared after being shown so the kept assembler carries none into the
            // next run.
            asm.Exception_Clear();
		}

		/// <summary>
		/// Only the clipboard items are refreshed here. Undo and Redo stay enabled, and their click
		/// handlers check CanRollBack and CanRollFored themselves.
		/// </summary>
		private void miEdit_Popup(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			this.miCut.Enabled = tab != null && tab.CanCut;
			this.miCopy.Enabled = tab != null && tab.CanCopy;
			this.miPaste.Enabled = tab != null && tab.CanPaste;
		}

		private void miCut_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab != null && tab.CanCut)
			{
				tab.Cut();
			}
		}

		private void miCopy_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab != null && tab.CanCopy)
			{
				tab.Copy();
			}
		}

		private void miPaste_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab != null)
			{
				tab.Paste();
			}
		}
		/// <summary>
		/// The context menu appears at the click point, which is given relative to tabParent.
		/// </summary>
		private void tabParent_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Right)
			{
				this.cmTab.Show(this.tabParent ,new Point(e.X ,e.Y));
			}
		}

		private void miUndo_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab != null && tab.CanRollBack)
			{
				tab.RollBack();
			}
		}

		private void miRedo_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab != null && tab.CanRollFored)
			{
				tab.RollFored();
			}
		}

		private void miAllSelect_Click(object sender, System.EventArgs e)
		{
			Edit_Tab tab = (Edit_Tab)this.tabParent.SelectedTab;
			if(tab != null)
			{
				tab.AllSelected();
			}
		}

		/// <summary>
		/// The program is assembled again on every run, so it always matches the selected tab's
		/// current text.
		/// </summary>
		private void miExecute_Click(object sender, System.EventArgs e)
		{
			// 実行 is enabled only while the selected tab's text is the text it assembled
			// successfully, so assembling it again gives that tab's own program.
			this.miAssemble_Click(sender, e);
			// Words, MainStart, Source and Tips come from the assembler just built. The dialog is
			// modal, so the editor waits until it closes and then disposes it.
			Form execute = new executeForm(this.asm.Words, this.asm.MainStart, this.asm.Source, this.asm.Tips);
			execute.ShowDialog();
			execute.Dispose();
		}

		/// <summary>
		/// Any toolbar click is routed to a menu item, so the toolbar and the menu share one code
		/// path for each command.
		/// </summary>
		private void toolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			ToolBarButton tbb = e.Button;
			// Each button's Tag is set to its menu item in Editor_Load; a button without a Tag,
			// such as a separator, would make this fail.
			MenuItem mi = (MenuItem)tbb.Tag;
			mi.PerformClick();
		}

		/// <summary>
		/// Polls the selected tab to keep toolbar buttons and the execute menu item (F5) in step
		/// with it; with no tab the cast gives null, the property read throws, and all are disabled.
		/// </summary>
		private void timer_Tick(object sender, System.EventArgs e)
		{
			Edit_Tab tab;
			try
			{
				tab = (Edit_Tab)this.tabParent.SelectedTab;
				this.tbbCut.Enabled = tab.CanCut;
				this.tbbCopy.Enabled = tab.CanCopy;
				this.tbbPaste.Enabled = tab.CanPaste;
				this.tbbExecute.Enabled = this.miExecute.Enabled = tab.CanExecute;
			}
			catch
			{
				this.tbbCut.Enabled = this.tbbCopy.Enabled = this.tbbPaste.Enabled = this.tbbExecute.Enabled = this.miExecute.Enabled = false;
			}
		}

        /// <summary>
        /// Modal and owned by this form; disposed as soon as it closes.
        /// </summary>
        private void miInfo_Click(object sender, System.EventArgs e)
        {
            InfomationForm info = new InfomationForm();
            info.ShowDialog(this);
            info.Dispose();
        }

        /// <summary>
        /// Asks about each edited tab before the window closes, removes tabs as they are confirmed,
        /// and then saves the settings.
        /// </summary>
        private void Editor_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Iterates from the last page down because pages are removed inside the loop; counting
            // upward would skip the page that slides into the removed index.
            for (int i = this.tabParent.TabPages.Count - 1; i >= 0; i--)
            {
                // The cast holds because every page is added through common_Add_Tab as an
                // Edit_Tab.
                Edit_Tab tab = (Edit_Tab)this.tabParent.TabPages[i];

                if (tab.Edit)
                {

                    if (MessageBox.Show("ソースは編集されています。破棄してもよろしいですか？",
                        "警告", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                    {
                        this.tabParent.Focus();
                        this.tabParent.TabPages.Remove(tab);
                        if (this.tabParent.TabPages.Count == 0)
                        {
                            this.tabParent.SelectedTab = null;
                        }
                    }
                    else
                    {
                        // Answering No cancels the close and stops asking about the remaining
                        // tabs, but the settings below are still written.
                        e.Cancel = true;
                        break;
                    }
                }
                else
                {
                    this.tabParent.Focus();
                    this.tabParent.TabPages.Remove(tab);
                    if (this.tabParent.TabPages.Count == 0)
                    {
                        this.tabParent.SelectedTab = null;
                    }
                }
            }
            // Settings are saved on every close attempt, even one cancelled above.
            XmlSerializer xSer = new XmlSerializer(typeof(Config));
            System.IO.Stream stream = null;
            try
            {
                // FileMode.Create replaces any earlier settings file.
                using (stream = new System.IO.FileStream(INI_FILE, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                {
                    xSer.Serialize(stream, this.conf);
                }
            }
            catch (System.Exception ex)
            {
                // A failed save is reported on the console and in a message box, but the close is
                // not cancelled because of it.
                System.Console.WriteLine(ex);
                MessageBox.Show("設定の保存に失敗しました", "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
            }
        }
        /// <summary>
        /// The chosen face name and size go to conf and are pushed to every open tab at once.
        /// </summary>
        private void miFont_Click(object sender, System.EventArgs e)
        {
            if (dFont.ShowDialog() == DialogResult.OK)
            {
                this.conf.FontName = this.dFont.Font.Name;
                // The size is truncated to a whole number, so 10.5 points is stored as 10.
                this.conf.FontSize = (int)this.dFont.Font.Size;
                // Calls ConfigChange on every tab subscribed in common_Add_Tab, in the order they
                // were added.
                this.confDelegate(this.conf);
            }
        }

        /// <summary>
        /// dColor is shared with miForeColor_Click, so the dialog opens showing whichever colour
        /// was picked last.
        /// </summary>
        private void miBackColor_Click(object sender, System.EventArgs e)
        {
            if (this.dColor.ShowDialog() == DialogResult.OK)
            {
                // Colours are stored as three-element R, G, B arrays, e.g. white is {255, 255,
                // 255}; alpha is not kept.
                this.conf.BackColor = new int[] { dColor.Color.R, dColor.Color.G, dColor.Color.B };
                this.confDelegate(this.conf);
            }
        }

        private void miForeColor_Click(object sender, System.EventArgs e)
        {
            if (this.dColor.ShowDialog() == DialogResult.OK)
            {
                // The text colour is stored like the background, as R, G, B without alpha.
                this.conf.ForeColor = new int[] { dColor.Color.R, dColor.Color.G, dColor.Color.B };
                this.confDelegate(this.conf);
            }
        }

        /// <summary>
        /// Resets conf to the same defaults initial() uses when there is no settings file, Courier
        /// New at 12 points, black on white.
        /// </summary>
        private void miRestoreBasic_Click(object sender, System.EventArgs e)
        {
            this.conf.FontName = "Courier New";
            // Sent to every open tab at once, and saved to the settings file on close.
            this.conf.FontSize = 12;
            this.conf.BackColor = new int[] { Color.White.R, Color.White.G, Color.White.B };
            this.conf.ForeColor = new int[] { Color.Black.R, Color.Black.G, Color.Black.B };
            this.confDelegate(this.conf);
        }
	}
}
