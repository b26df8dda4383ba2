/*
 * Main window with an object list and search box on the left. On the right, tabs show the selected
 * object's card, users, sections and zones. On Load it creates the Objects, Status, XML import and
 * XML export helpers, each given this form; search, selection, column clicks and removal go to
 * Objects. Each import source on the menu opens its own modal config dialog owned by this form,
 * while clearing the list and generating test objects go through MainApp's shared instance.
 */
using DBExchange.ViewModel;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DBExchange
{
	public partial class FormMain : System.Windows.Forms.Form
	{
		private Objects objects;

		private Status status;

		private ConfigImportXml importXml;

		private ConfigExportExml exportXml;

		private System.ComponentModel.IContainer components;

		public System.Windows.Forms.MenuStrip menuMain;

		public System.Windows.Forms.ToolStripMenuItem menuImportItem;

		public System.Windows.Forms.ToolStripMenuItem menuClearItem;

		public System.Windows.Forms.StatusStrip statusMain;

		public System.Windows.Forms.ToolStripStatusLabel lbObjectsCount;

		public System.Windows.Forms.ToolStripStatusLabel lbCloudConnection;

		public System.Windows.Forms.SplitContainer splitMain;

		public System.Windows.Forms.TextBox txtSearch;

		public System.Windows.Forms.ListView listObjects;

		public System.Windows.Forms.TabControl TabControl1;

		public System.Windows.Forms.TabPage tabCard;

		public System.Windows.Forms.TextBox txtObjectNum;

		public System.Windows.Forms.TextBox txtObjectType;

		public System.Windows.Forms.TextBox txtObjectName;

		public System.Windows.Forms.TextBox txtObjectCity;

		public System.Windows.Forms.TextBox txtObjectRegion;

		public System.Windows.Forms.TextBox txtObjectAdds;

		public System.Windows.Forms.ListView listUsers;

		public System.Windows.Forms.ListView listSections;

		public System.Windows.Forms.ListView listZone;

		public System.Windows.Forms.OpenFileDialog openFileDialog;

		public System.Windows.Forms.SaveFileDialog saveFileDialog;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		public FormMain()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Selects the page of the tab control whose name is given.
		/// </summary>
		public void TabSelect(TabControl tabControl, string name)
		{
			// The loop checks every page instead of stopping at the first match, so with duplicate
			// names the last matching page ends up selected. With no match, the current selection
			// is left unchanged.
			foreach (TabPage page in tabControl.TabPages)
			{
				if (page.Name == name)
					tabControl.SelectedTab = page;
			}
		}

		private void FormMain_Load(object e, EventArgs o)
		{
			// All four helpers are created here, on Load, and the event handlers below call into
			// them, so those handlers expect Load to have run.
			objects = new Objects(this);
			status = new Status(this);
			importXml = new ConfigImportXml(this);
			exportXml = new ConfigExportExml(this);
		}
		private void txtSearch_TextChanged(object e, EventArgs o)
		{
			objects.ListSearchObjects(txtSearch.Text);
		}
		private void listObjects_SelectedIndexChanged(object e, EventArgs o)
		{
			objects.ListObject_Select();
		}
		private void listObjects_ColumnClick(object e, ColumnClickEventArgs o)
		{
			// The sort-column field is passed by ref so ListSorting can write the new column back
			// into Objects; each list keeps its own field.
			objects.ListSorting(listObjects, o, ref objects.SortColumn_object);
		}
		private void listUsers_ColumnClick(object e, ColumnClickEventArgs o)
		{
			objects.ListSorting(listUsers, o, ref objects.SortColumn_user);
		}
		private void listSections_ColumnClick(object e, ColumnClickEventArgs o)
		{
			objects.ListSorting(listSections, o, ref objects.SortColumn_section);
		}
		private void listZone_ColumnClick(object e, ColumnClickEventArgs o)
		{
			objects.ListSorting(listZone, o, ref objects.SortColumn_zone);
		}
		private void menuRemoveItem_Click(object e, EventArgs o)
		{
			objects.RemoveMissingObjects();
		}
		private void menuClearItem_Click(object e, EventArgs o)
		{
			MainApp.getInstance().List_Clear();
		}
		private void menuGenerateItem_Click(object e, EventArgs o)
		{
			MainApp.getInstance().ImportGenerate();
		}
		private void menuImportXmlItem_Click(object e, EventArgs o)
		{
			importXml.Menu_ImportXml();
		}
		private void menuExportXmlItem_Click(object e, EventArgs o)
		{
			exportXml.Menu_ExportXml();
		}
		private void menuAndromedaItem_Click(object e, EventArgs o)
		{
			// ShowDialog blocks until the dialog closes, with this form as its owner.
			new FormConfigAndromeda().ShowDialog(this);
		}
		private void menuSolnonexItem_Click(object e, EventArgs o)
		{
			new FormConfigSolnonex().ShowDialog(this);
		}
		private void menuPlanar16Item_Click(object e, EventArgs o)
		{
			new FormConfigPlanar16().ShowDialog(this);
		}
		private void menuLavina6Item_Click(object e, EventArgs o)
		{
			new FormConfigLavina6().ShowDialog(this);
		}
		private void menuRifGuardItem_Click(object e, EventArgs o)
		{
			new FormConfigRifGuard().ShowDialog(this);
		}
		private void menuPcn6Item_Click(object e, EventArgs o)
		{
			new FormConfigPcn6().ShowDialog(this);
		}
		private void menuKobra8ImpItem_Click(object e, EventArgs o)
		{
			new FormConfigKobr8Imp().ShowDialog(this);
		}
		private void menuKobra8ExpItem_Click(object e, EventArgs o)
		{
			new FormConfigKobra8().ShowDialog(this);
		}
		private void menuSettingsItem_Click(object e, EventArgs o)
		{
			new FormSettings().ShowDialog(this);
		}

		/// <summary>
		/// Builds an item with no image whose Click event runs the given handler.
		/// </summary>
		private static ToolStripMenuItem MenuItem(string text, EventHandler click)
		{
			return new ToolStripMenuItem(text, null, click);
		}

		private static ListView DetailsList(string name, params string[] columns)
		{
			var list = new ListView();
			list.Dock = DockStyle.Fill;
			list.FullRowSelect = true;
			list.GridLines = true;
			list.HideSelection = false;
			list.Name = name;
			list.UseCompatibleStateImageBehavior = false;
			list.View = View.Details;
			foreach (var column in columns)
			{
				// Each column gets a fixed width of 110 px, so listUsers, with eight columns, is
				// 880 px wide in all.
				list.Columns.Add(column, 110);
			}
			return list;
		}

		private TextBox CardField(TabPage page, string label, int row)
		{
			var text = new TextBox();
			// Each row sits 30 px below the one before. Row 0 puts the box at y 12 and its label
			// at y 15; row 5 puts them at y 162 and 165.
			text.Location = new Point(130, 12 + row * 30);
			// Read-only, so the user cannot edit the card fields.
			text.ReadOnly = true;
			text.Size = new Size(300, 20);
			page.Controls.Add(new Label { AutoSize = true, Location = new Point(12, 15 + row * 30), Text = label });
			page.Controls.Add(text);
			return text;
		}

		/// <summary>
		/// The fill controls are added before the docked ones: splitMain before the status and menu
		/// strips, and listObjects before txtSearch. WinForms docks the last-added control first,
		/// so each fill control gets only the space the others leave. The export menu and the Clear
		/// item start disabled, and tabCard's name comes from a resource string.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.menuMain = new MenuStrip();
			this.statusMain = new StatusStrip();
			this.lbObjectsCount = new ToolStripStatusLabel();
			this.lbCloudConnection = new ToolStripStatusLabel();
			this.splitMain = new SplitContainer();
			this.txtSearch = new TextBox();
			this.listObjects = DetailsList("listObjects", "Id", "Номер", "Наименование");
			this.TabControl1 = new TabControl();
			this.tabCard = new TabPage();
			this.listUsers = DetailsList("listUsers", "Id", "ФИО", "Должность", "Ключ", "Мобильный", "Рабочий", "Домашний", "Адрес");
			this.listSections = DetailsList("listSections", "Id", "Номер", "Наименование");
			this.listZone = DetailsList("listZone", "Id", "Номер", "Наименование");
			this.openFileDialog = new OpenFileDialog();
			this.saveFileDialog = new SaveFileDialog();
			this.splitMain.Panel1.SuspendLayout();
			this.splitMain.Panel2.SuspendLayout();
			this.splitMain.SuspendLayout();
			this.SuspendLayout();
			//
			// menuMain
			//
			this.menuImportItem = new ToolStripMenuItem("Экспорт", null,
				MenuItem("Кобра 8...", this.menuKobra8ExpItem_Click),
				MenuItem("XML файл...", this.menuExportXmlItem_Click));
			this.menuImportItem.Enabled = false;
			this.menuClearItem = MenuItem("Очистить список", this.menuClearItem_Click);
			this.menuClearItem.Enabled = false;
			this.menuMain.Items.AddRange(new ToolStripItem[] {
				new ToolStripMenuItem("Файл", null,
					MenuItem("Настройки...", this.menuSettingsItem_Click)),
				new ToolStripMenuItem("Импорт", null,
					MenuItem("Andromeda...", this.menuAndromedaItem_Click),
					MenuItem("SolnoNex...", this.menuSolnonexItem_Click),
					MenuItem("Planar 16...", this.menuPlanar16Item_Click),
					MenuItem("Lavina 6...", this.menuLavina6Item_Click),
					MenuItem("RifGuard 202...", this.menuRifGuardItem_Click),
					MenuItem("Pcn 6...", this.menuPcn6Item_Click),
					MenuItem("Кобра 8...", this.menuKobra8ImpItem_Click),
					MenuItem("XML файл...", this.menuImportXmlItem_Click),
					MenuItem("Тестовые объекты", this.menuGenerateItem_Click)),
				this.menuImportItem,
				new ToolStripMenuItem("Объекты", null,
					MenuItem("Удалить выбранные", this.menuRemoveItem_Click),
					this.menuClearItem)});
			this.menuMain.Name = "menuMain";
			//
			// statusMain
			//
			this.lbObjectsCount.Name = "lbObjectsCount";
			this.lbObjectsCount.Text = "0";
			this.lbCloudConnection.Name = "lbCloudConnection";
			this.statusMain.Items.AddRange(new ToolStripItem[] { new ToolStripStatusLabel("Объектов:"), this.lbObjectsCount, this.lbCloudConnection });
			this.statusMain.Name = "statusMain";
			//
			// splitMain
			//
			this.splitMain.Dock = DockStyle.Fill;
			this.splitMain.Name = "splitMain";
			this.splitMain.Panel1.Controls.Add(this.listObjects);
			this.splitMain.Panel1.Controls.Add(this.txtSearch);
			this.splitMain.Panel2.Controls.Add(this.TabControl1);
			this.splitMain.Size = new Size(940, 514);
			this.splitMain.SplitterDistance = 430;
			//
			// txtSearch
			//
			this.txtSearch.Dock = DockStyle.Top;
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);
			//
			// listObjects
			//
			this.listObjects.SelectedIndexChanged += new EventHandler(this.listObjects_SelectedIndexChanged);
			this.listObjects.ColumnClick += new ColumnClickEventHandler(this.listObjects_ColumnClick);
			this.listUsers.ColumnClick += new ColumnClickEventHandler(this.listUsers_ColumnClick);
			this.listSections.ColumnClick += new ColumnClickEventHandler(this.listSections_ColumnClick);
			this.listZone.ColumnClick += new ColumnClickEventHandler(this.listZone_ColumnClick);
			//
			// TabControl1
			//
			this.TabControl1.Dock = DockStyle.Fill;
			this.TabControl1.Name = "TabControl1";
			this.tabCard.Name = Properties.Resources.lst111;
			this.tabCard.Text = "Карточка";
			this.txtObjectNum = CardField(this.tabCard, "Номер:", 0);
			this.txtObjectType = CardField(this.tabCard, "Тип:", 1);
			this.txtObjectName = CardField(this.tabCard, "Наименование:", 2);
			this.txtObjectCity = CardField(this.tabCard, "Город:", 3);
			this.txtObjectRegion = CardField(this.tabCard, "Регион:", 4);
			this.txtObjectAdds = CardField(this.tabCard, "Адрес:", 5);
			this.TabControl1.TabPages.Add(this.tabCard);
			this.TabControl1.TabPages.Add("tabUsers", "Пользователи");
			this.TabControl1.TabPages["tabUsers"].Controls.Add(this.listUsers);
			this.TabControl1.TabPages.Add("tabSections", "Разделы");
			this.TabControl1.TabPages["tabSections"].Controls.Add(this.listSections);
			this.TabControl1.TabPages.Add("tabZones", "Зоны");
			this.TabControl1.TabPages["tabZones"].Controls.Add(this.listZone);
			//
			// openFileDialog, saveFileDialog
			//
			this.openFileDialog.Filter = "XML (*.xml)|*.xml|*.*|*.*";
			this.saveFileDialog.Filter = "XML (*.xml)|*.xml|*.*|*.*";
			this.saveFileDialog.DefaultExt = "xml";
			//
			// FormMain
			//
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(940, 560);
			this.Controls.Add(this.splitMain);
			this.Controls.Add(this.statusMain);
			this.Controls.Add(this.menuMain);
			this.MainMenuStrip = this.menuMain;
			this.Name = "FormMain";
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "DBExchange";
			this.Load += new EventHandler(this.FormMain_Load);
			this.splitMain.Panel1.ResumeLayout(false);
			this.splitMain.Panel1.PerformLayout();
			this.splitMain.Panel2.ResumeLayout(false);
			this.splitMain.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
