/*
 * A Windows Forms dialog for editing an automatic backup setup: a time of day, a number of days of
 * backup files to keep, and a list of target folders. On load it asks the UI service whether the
 * service is connected, offers to start it if not, and then calls Load on the model. The model's
 * OnRefresh event copies its values into the controls. Folder edits go straight to the model
 * through InsertPath and RemovePath, while time and days are copied back only when OK is pressed,
 * just before Save. The _canClose flag lets OnFormClosing cancel any close that was not started by
 * a successful OK, by Cancel or by a load failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TalnoZa.Extensions;
using IoC;
using IoC.Attributes;
using Microsoft.WindowsAPICodePack.Dialogs;
using Sngpc.Backup.Config.Domain.Mvc.Controllers.Impl;
using Sngpc.Backup.Config.Domain.Mvc.Controllers.Interfaces;
using Sngpc.Backup.Config.Domain.Mvc.Models.Impl;
using Sngpc.Backup.Config.Domain.Mvc.Models.Interfaces;
using Sngpc.Backup.Config.Domain.Mvc.Views.Interfaces;
using Sngpc.Backup.Config.Domain.Services.Interfaces;

namespace Sngpc.Backup.Config.Ui.Dialogs
{
    public class AutoBackupConfigDialog : Form, IAutoBackupConfigView
    {
        /// <summary>
        /// Built with this dialog as its view and the shared model, and kept for the dialog's
        /// lifetime.
        /// </summary>
        private readonly IAutoBackupConfigController _controller;
        private readonly Lazy<FolderBrowserDialog> _folderBrowserDialog;
        private readonly IAutoBackupConfigModel _model;
        private readonly Lazy<CommonOpenFileDialog> _openFileDialog;
        /// <summary>
        /// Starts false, so closing the window any other way is cancelled until a handler sets it
        /// to true.
        /// </summary>
        private bool _canClose;
        /// <summary>
        /// Set by I.Solve in the constructor; left null when DesignMode is true.
        /// </summary>
        [Inject] private ISngpcService _sngpcService;
        [Inject] private IUiService _uiService;

        private IContainer components;
        private Panel contentPanel;
        private TableLayoutPanel headerPanel;
        private Label label1;
        private Label label2;
        private PictureBox pictureBox1;
        private FlowLayoutPanel buttonPanel;
        private Button btCancel;
        private Button btOk;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label label3;
        private Label label4;
        private DateTimePicker dtBackupTime;
        private Label label5;
        private Label label6;
        private NumericUpDown numBackupDays;
        private ListView pathList;
        private ToolStrip toolStrip1;
        private ToolStripButton btInsertPath;
        private ToolStripButton btRemovePath;
        private Label label8;
        private Label label7;
        private ColumnHeader columnHeader1;

        public AutoBackupConfigDialog()
        {
            if (!DesignMode)
                I.Solve(this);

            // Lazy, so neither picker is created until the first insert click needs one.
            _folderBrowserDialog = new Lazy<FolderBrowserDialog>(() => new FolderBrowserDialog());
            _openFileDialog =
                new Lazy<CommonOpenFileDialog>(() => new CommonOpenFileDialog { IsFolderPicker = true });

            InitializeComponent();

            contentPanel.ControlBorderEx(Border3DSide.Top, Border3DStyle.Etched);
            buttonPanel.ControlBorderEx(Border3DSide.Top, Border3DStyle.Etched);

            // The model must exist before InitializeEvents subscribes to its OnRefresh event.
            _model = new AutoBackupConfigModel();
            _controller = new AutoBackupConfigController(this, _model);

            InitializeEvents();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            e.Cancel = !_canClose;
            base.OnFormClosing(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // When WaitFunc returns false and the user answers Yes, RunService runs; Load is
                // called on the model either way.
                if (!_uiService.WaitFunc(_sngpcService.IsConnected) &&
                    MessageBox.Show(@"Serviço SNGPC não está rodando, deseja executa-lo?", Application.ProductName,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    _uiService.WaitAction(() => _sngpcService.RunService());

                _model.Load();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Set before Close, otherwise OnFormClosing would cancel the close and leave the
                // failed dialog open.
                _canClose = true;
                Close();
            }

            base.OnLoad(e);
        }

        private void BtInsertPath_OnClick(object o, EventArgs eventArgs)
        {
            // Major version 6 or higher uses the CommonOpenFileDialog folder picker; lower
            // versions fall back to FolderBrowserDialog.
            if (Environment.OSVersion.Version.Major >= 6)
            {
                if (_openFileDialog.Value.ShowDialog() == CommonFileDialogResult.Ok)
                    _model.InsertPath(_openFileDialog.Value.FileName);
            }
            else
            {
                if (_folderBrowserDialog.Value.ShowDialog() == DialogResult.OK)
                    _model.InsertPath(_folderBrowserDialog.Value.SelectedPath);
            }
        }

        private void BtRemovePath_OnClick(object o, EventArgs eventArgs)
        {
            // Only the first selected row is removed, even when several are selected.
            var item = pathList.SelectedItems.Cast<ListViewItem>().FirstOrDefault();
            if (item != null)
            {
                // Tag holds the same path string stored in OnRefresh, so the exact model value is
                // passed back.
                var path = (string)item.Tag;
                if (MessageBox.Show("Deseja remover a pasta '" + path + "'?", Application.ProductName,
                                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    _model.RemovePath(path);
            }
        }

        private void InitializeEvents()
        {
            _model.OnRefresh += (sender, args) =>
                                    {
                                        // The picker needs a full DateTime, so today's date is
                                        // added to the stored time; for example, a BackupTime of
                                        // 02:30 shows as today at 02:30. Only TimeOfDay is read
                                        // back when OK is pressed.
                                        dtBackupTime.Value = DateTime.Now.Date + _model.BackupTime;
                                        // A NumericUpDown throws ArgumentOutOfRangeException if
                                        // the value lies outside its Minimum and Maximum.
                                        numBackupDays.Value = _model.BackupDays;

                                        // The list is rebuilt from scratch on every refresh, so
                                        // rows always mirror the model's Paths.
                                        pathList.Items.Clear();
                                        foreach (var path in _model.Paths)
                                        {
                                            var item = new ListViewItem { Text = path, Tag = path };
                                            pathList.Items.Add(item);
                                        }
                                    };

            btOk.Click += (sender, args) =>
                              {
                                  try
                                  {
                                      _model.BackupTime = dtBackupTime.Value.TimeOfDay;
                                      _model.BackupDays = numBackupDays.Value.To<int>();
                                      _model.Save();
                                      MessageBox.Show("Configurações Salvas com Sucesso.", Application.ProductName,
                                                      MessageBoxButtons.OK, MessageBoxIcon.Information);

                                      // Set before Close so OnFormClosing lets the close go
                                      // through.
                                      _canClose = true;
                                      DialogResult = DialogResult.OK;
                                      Close();
                                  }
                                  catch (Exception ex)
                                  {
                                      DialogResult = DialogResult.Cancel;
                                      // Keeping the flag false makes OnFormClosing cancel any
                                      // pending close, so the user can correct the input and
                                      // retry.
                                      _canClose = false;
                                      MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK,
                                                      MessageBoxIcon.Error);
                                  }
                              };

            btCancel.Click += (sender, args) =>
                                  {
                                      _canClose = true;
                                      DialogResult = DialogResult.Cancel;
                                      Close();
                                  };

            btInsertPath.Click += BtInsertPath_OnClick;
            btRemovePath.Click += BtRemovePath_OnClick;

            // The Delete key reuses the remove handler, including its confirmation prompt.
            pathList.KeyDown += (sender, args) =>
                                    {
                                        if (args.KeyCode == Keys.Delete)
                                            BtRemovePath_OnClick(this, EventArgs.Empty);
                                    };
        }

        /// <summary>
        /// Frees the designer's component container before the base form is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a header at the top, a content panel with the time, days and folder
        /// list, and a button bar at the bottom. AcceptButton and CancelButton map Enter and Escape
        /// to OK and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(AutoBackupConfigDialog));
            contentPanel = new Panel();
            pathList = new ListView();
            columnHeader1 = new ColumnHeader();
            toolStrip1 = new ToolStrip();
            btInsertPath = new ToolStripButton();
            btRemovePath = new ToolStripButton();
            flowLayoutPanel1 = new FlowLayoutPanel();
            label3 = new Label();
            label4 = new Label();
            dtBackupTime = new DateTimePicker();
            label5 = new Label();
            label6 = new Label();
            numBackupDays = new NumericUpDown();
            label8 = new Label();
            label7 = new Label();
            headerPanel = new TableLayoutPanel();
            label1 = new Label();
            label2 = new Label();
            pictureBox1 = new PictureBox();
            buttonPanel = new FlowLayoutPanel();
            btCancel = new Button();
            btOk = new Button();
            contentPanel.SuspendLayout();
            toolStrip1.SuspendLayout();
            flowLayoutPanel1.SuspendLayout();
            ((ISupportInitialize)numBackupDays).BeginInit();
            headerPanel.SuspendLayout();
            ((ISupportInitialize)pictureBox1).BeginInit();
            buttonPanel.SuspendLayout();
            SuspendLayout();
            // 
            // contentPanel
            // 
            contentPanel.Controls.Add(pathList);
            contentPanel.Controls.Add(toolStrip1);
            contentPanel.Controls.Add(flowLayoutPanel1);
            contentPanel.Dock = DockStyle.Fill;
            contentPanel.Location = new Point(0, 71);
            contentPanel.Name = "contentPanel";
            contentPanel.Padding = new Padding(0, 2, 0, 0);
            contentPanel.Size = new Size(641, 382);
            contentPanel.TabIndex = 2;
            // 
            // pathList
            // 
            pathList.Columns.AddRange(new[] { columnHeader1 });
            pathList.Dock = DockStyle.Fill;
            pathList.FullRowSelect = true;
            pathList.GridLines = true;
            pathList.Location = new Point(0, 241);
            pathList.Name = "pathList";
            pathList.Size = new Size(641, 141);
            pathList.TabIndex = 2;
            pathList.UseCompatibleStateImageBehavior = false;
            pathList.View = View.Details;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Pastas";
            columnHeader1.Width = 637;
            // 
            // toolStrip1
            // 
            toolStrip1.Items.AddRange(new ToolStripItem[] { btInsertPath, btRemovePath });
            toolStrip1.Location = new Point(0, 216);
            toolStrip1.Name = "toolStrip1";
            toolStrip1.Size = new Size(641, 25);
            toolStrip1.TabIndex = 1;
            toolStrip1.Text = "toolStrip1";
            // 
            // btInsertPath
            // 
            btInsertPath.Image = (Image)resources.GetObject("btInsertPath.Image");
            btInsertPath.ImageTransparentColor = Color.Magenta;
            btInsertPath.Name = "btInsertPath";
            btInsertPath.Size = new Size(68, 22);
            btInsertPath.Text = "&Inserir...";
            // 
            // btRemovePath
            // 
            btRemovePath.Image = (Image)resources.GetObject("btRemovePath.Image");
            btRemovePath.ImageTransparentColor = Color.Magenta;
            btRemovePath.Name = "btRemovePath";
            btRemovePath.Size = new Size(74, 22);
            btRemovePath.Text = "&Remover";
            // 
            // flowLayoutPanel1
            // 
            flowLayoutPanel1.Controls.Add(label3);
            flowLayoutPanel1.Controls.Add(label4);
            flowLayoutPanel1.Controls.Add(dtBackupTime);
            flowLayoutPanel1.Controls.Add(label5);
            flowLayoutPanel1.Controls.Add(label6);
            flowLayoutPanel1.Controls.Add(numBackupDays);
            flowLayoutPanel1.Controls.Add(label8);
            flowLayoutPanel1.Controls.Add(label7);
            flowLayoutPanel1.Dock = DockStyle.Top;
            flowLayoutPanel1.Location = new Point(0, 2);
            flowLayoutPanel1.Name = "flowLayoutPanel1";
            flowLayoutPanel1.Size = new Size(641, 214);
            flowLayoutPanel1.TabIndex = 0;
            // 
            // label3
            // 
            label3.AutoSize = true;
            flowLayoutPanel1.SetFlowBreak(label3, true);
            label3.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label3.Location = new Point(3, 10);
            label3.Margin = new Padding(3, 10, 3, 0);
            label3.Name = "label3";
            label3.Size = new Size(110, 13);
            label3.TabIndex = 0;
            label3.Text = "Horário de Backup";
            // 
            // label4
            // 
            label4.AutoSize = true;
            flowLayoutPanel1.SetFlowBreak(label4, true);
            label4.Location = new Point(3, 23);
            label4.Name = "label4";
            label4.Size = new Size(342, 13);
            label4.TabIndex = 1;
            label4.Text = "Defina abaixo o horário que será feito o backup do Caldazo SNGPC.";
            // 
            // dtBackupTime
            // 
            dtBackupTime.CalendarFont = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            flowLayoutPanel1.SetFlowBreak(dtBackupTime, true);
            dtBackupTime.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dtBackupTime.Format = DateTimePickerFormat.Time;
            dtBackupTime.Location = new Point(5, 53);
            dtBackupTime.Margin = new Padding(5, 0, 3, 3);
            dtBackupTime.Name = "dtBackupTime";
            dtBackupTime.ShowUpDown = true;
            dtBackupTime.Size = new Size(120, 27);
            dtBackupTime.TabIndex = 2;
            // 
            // label5
            // 
            label5.AutoSize = true;
            flowLayoutPanel1.SetFlowBreak(label5, true);
            label5.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label5.Location = new Point(3, 93);
            label5.Margin = new Padding(3, 10, 3, 0);
            label5.Name = "label5";
            label5.Size = new Size(92, 13);
            label5.TabIndex = 0;
            label5.Text = "Dias de Backup";
            // 
            // label6
            // 
            label6.AutoSize = true;
            flowLayoutPanel1.SetFlowBreak(label6, true);
            label6.Location = new Point(3, 106);
            label6.Name = "label6";
            label6.Size = new Size(411, 13);
            label6.TabIndex = 1;
            label6.Text = "Defina abaixo a quantidade de dias em arquivos de backup que serão armazenados.";
            // 
            // numBackupDays
            // 
            flowLayoutPanel1.SetFlowBreak(numBackupDays, true);
            numBackupDays.Font = new Font("Tahoma", 12F, FontStyle.Regular, GraphicsUnit.Point, 0);
            numBackupDays.Location = new Point(5, 136);
            numBackupDays.Margin = new Padding(5, 0, 3, 3);
            numBackupDays.Name = "numBackupDays";
            numBackupDays.Size = new Size(120, 27);
            numBackupDays.TabIndex = 3;
            // 
            // label8
            // 
            label8.AutoSize = true;
            flowLayoutPanel1.SetFlowBreak(label8, true);
            label8.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label8.Location = new Point(3, 176);
            label8.Margin = new Padding(3, 10, 3, 0);
            label8.Name = "label8";
            label8.Size = new Size(106, 13);
            label8.TabIndex = 0;
            label8.Text = "Pastas de Backup";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new Point(3, 189);
            label7.Name = "label7";
            label7.Size = new Size(333, 13);
            label7.TabIndex = 1;
            label7.Text = "Defina abaixo as pastas onde serão salvos os backups automáticos.";
            // 
            // headerPanel
            // 
            headerPanel.BackColor = Color.White;
            headerPanel.ColumnCount = 2;
            headerPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 77F));
            headerPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            headerPanel.Controls.Add(label1, 1, 0);
            headerPanel.Controls.Add(label2, 1, 1);
            headerPanel.Controls.Add(pictureBox1, 0, 0);
            headerPanel.Dock = DockStyle.Top;
            headerPanel.Location = new Point(0, 0);
            headerPanel.Name = "headerPanel";
            headerPanel.RowCount = 2;
            headerPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            headerPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            headerPanel.Size = new Size(641, 71);
            headerPanel.TabIndex = 3;
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            label1.AutoSize = true;
            label1.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            label1.Location = new Point(80, 19);
            label1.Margin = new Padding(3);
            label1.Name = "label1";
            label1.Size = new Size(217, 13);
            label1.TabIndex = 0;
            label1.Text = "Configurações do Backup Automático";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(80, 38);
            label2.Margin = new Padding(3);
            label2.Name = "label2";
            label2.Size = new Size(392, 13);
            label2.TabIndex = 1;
            label2.Text = "Defina abaixo horário e locais em que serão feitos os backups automaticamente.";
            // 
            // pictureBox1
            // 
            pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
            pictureBox1.Location = new Point(3, 3);
            pictureBox1.Name = "pictureBox1";
            headerPanel.SetRowSpan(pictureBox1, 2);
            pictureBox1.Size = new Size(71, 65);
            pictureBox1.SizeMode = PictureBoxSizeMode.CenterImage;
            pictureBox1.TabIndex = 2;
            pictureBox1.TabStop = false;
            // 
            // buttonPanel
            // 
            buttonPanel.Controls.Add(btCancel);
            buttonPanel.Controls.Add(btOk);
            buttonPanel.Dock = DockStyle.Bottom;
            buttonPanel.FlowDirection = FlowDirection.RightToLeft;
            buttonPanel.Location = new Point(0, 453);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Padding = new Padding(4);
            buttonPanel.Size = new Size(641, 37);
            buttonPanel.TabIndex = 4;
            // 
            // btCancel
            // 
            btCancel.DialogResult = DialogResult.Cancel;
            btCancel.Location = new Point(555, 7);
            btCancel.Name = "btCancel";
            btCancel.Size = new Size(75, 23);
            btCancel.TabIndex = 0;
            btCancel.Text = "&Cancelar";
            btCancel.UseVisualStyleBackColor = true;
            // 
            // btOk
            // 
            btOk.DialogResult = DialogResult.OK;
            btOk.Location = new Point(474, 7);
            btOk.Name = "btOk";
            btOk.Size = new Size(75, 23);
            btOk.TabIndex = 0;
            btOk.Text = "&OK";
            btOk.UseVisualStyleBackColor = true;
            // 
            // AutoBackupConfigDialog
            // 
            AcceptButton = btOk;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btCancel;
            ClientSize = new Size(641, 490);
            Controls.Add(contentPanel);
            Controls.Add(buttonPanel);
            Controls.Add(headerPanel);
            Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "AutoBackupConfigDialog";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Configurações...";
            contentPanel.ResumeLayout(false);
            contentPanel.PerformLayout();
            toolStrip1.ResumeLayout(false);
            toolStrip1.PerformLayout();
            flowLayoutPanel1.ResumeLayout(false);
            flowLayoutPanel1.PerformLayout();
            ((ISupportInitialize)numBackupDays).EndInit();
            headerPanel.ResumeLayout(false);
            headerPanel.PerformLayout();
            ((ISupportInitialize)pictureBox1).EndInit();
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
