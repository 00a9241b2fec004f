namespace telbeRex
{
    partial class telbeRexMainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.includeTrackNumberInFilenameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importIntoITunesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fastStartUpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkUpgradeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.syncPlayCountsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncRatingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncPlayDatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.syncRatingOptionToolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.homePageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.supportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.purchaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionHistoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.registerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusToolStripStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.statusToolStripProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.gridsSplitContainer = new System.Windows.Forms.SplitContainer();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.gridsSplitContainer.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(804, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyLocationToolStripMenuItem,
            this.includeTrackNumberInFilenameToolStripMenuItem,
            this.importIntoITunesToolStripMenuItem,
            this.fastStartUpToolStripMenuItem,
            this.checkUpgradeToolStripMenuItem,
            this.optionsToolStripSeparator,
            this.syncPlayCountsToolStripMenuItem,
            this.syncRatingsToolStripMenuItem,
            this.syncPlayDatesToolStripMenuItem,
            this.syncRatingOptionToolStripComboBox});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // copyLocationToolStripMenuItem
            // 
            this.copyLocationToolStripMenuItem.Name = "copyLocationToolStripMenuItem";
            this.copyLocationToolStripMenuItem.Text = "Copy Location...";
            this.copyLocationToolStripMenuItem.Click += new System.EventHandler(this.copyLocationToolStripMenuItem_Click);
            // 
            // includeTrackNumberInFilenameToolStripMenuItem
            // 
            this.includeTrackNumberInFilenameToolStripMenuItem.CheckOnClick = true;
            this.includeTrackNumberInFilenameToolStripMenuItem.Name = "includeTrackNumberInFilenameToolStripMenuItem";
            this.includeTrackNumberInFilenameToolStripMenuItem.Text = "Include Track Number in Filename";
            this.includeTrackNumberInFilenameToolStripMenuItem.Click += new System.EventHandler(this.SaveOptions);
            // 
            // importIntoITunesToolStripMenuItem
            // 
            this.importIntoITunesToolStripMenuItem.CheckOnClick = true;
            this.importIntoITunesToolStripMenuItem.Name = "importIntoITunesToolStripMenuItem";
            this.importIntoITunesToolStripMenuItem.Text = "Import into iTunes";
            this.importIntoITunesToolStripMenuItem.Click += new System.EventHandler(this.SaveOptions);
            // 
            // fastStartUpToolStripMenuItem
            // 
            this.fastStartUpToolStripMenuItem.CheckOnClick = true;
            this.fastStartUpToolStripMenuItem.Name = "fastStartUpToolStripMenuItem";
            this.fastStartUpToolStripMenuItem.Text = "Fast Start Up";
            this.fastStartUpToolStripMenuItem.Click += new System.EventHandler(this.SaveOptions);
            // 
            // checkUpgradeToolStripMenuItem
            // 
            this.checkUpgradeToolStripMenuItem.CheckOnClick = true;
            this.checkUpgradeToolStripMenuItem.Name = "checkUpgradeToolStripMenuItem";
            this.checkUpgradeToolStripMenuItem.Text = "Check for Upgrades at Start Up";
            this.checkUpgradeToolStripMenuItem.Click += new System.EventHandler(this.SaveOptions);
            // 
            // optionsToolStripSeparator
            // 
            this.optionsToolStripSeparator.Name = "optionsToolStripSeparator";
            // 
            // syncPlayCountsToolStripMenuItem
            // 
            this.syncPlayCountsToolStripMenuItem.CheckOnClick = true;
            this.syncPlayCountsToolStripMenuItem.Name = "syncPlayCountsToolStripMenuItem";
            this.syncPlayCountsToolStripMenuItem.Text = "Sync Play Counts";
            this.syncPlayCountsToolStripMenuItem.Click += new System.EventHandler(this.SaveOptions);
            // 
            // syncRatingsToolStripMenuItem
            // 
            this.syncRatingsToolStripMenuItem.CheckOnClick = true;
            this.syncRatingsToolStripMenuItem.Name = "syncRatingsToolStripMenuItem";
            this.syncRatingsToolStripMenuItem.Text = "Sync Ratings";
            this.syncRatingsToolStripMenuItem.Click += new System.EventHandler(this.SaveOptions);
            // 
            // syncPlayDatesToolStripMenuItem
            // 
            this.syncPlayDatesToolStripMenuItem.CheckOnClick = true;
            this.syncPlayDatesToolStripMenuItem.Name = "syncPlayDatesToolStripMenuItem";
            this.syncPlayDatesToolStripMenuItem.Text = "Sync Play Dates";
            this.syncPlayDatesToolStripMenuItem.Click += new System.EventHandler(this.SaveOptions);
            // 
            // syncRatingOptionToolStripComboBox
            // 
            this.syncRatingOptionToolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.syncRatingOptionToolStripComboBox.Name = "syncRatingOptionToolStripComboBox";
            this.syncRatingOptionToolStripComboBox.Size = new System.Drawing.Size(140, 23);
            this.syncRatingOptionToolStripComboBox.ToolTipText = "Which rating a sync keeps";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.homePageToolStripMenuItem,
            this.supportToolStripMenuItem,
            this.purchaseToolStripMenuItem,
            this.versionHistoryToolStripMenuItem,
            this.helpToolStripSeparator,
            this.registerToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // homePageToolStripMenuItem
            // 
            this.homePageToolStripMenuItem.Name = "homePageToolStripMenuItem";
            this.homePageToolStripMenuItem.Text = "Home Page";
            this.homePageToolStripMenuItem.Click += new System.EventHandler(this.homePageToolStripMenuItem_Click);
            // 
            // supportToolStripMenuItem
            // 
            this.supportToolStripMenuItem.Name = "supportToolStripMenuItem";
            this.supportToolStripMenuItem.Text = "Support";
            this.supportToolStripMenuItem.Click += new System.EventHandler(this.supportToolStripMenuItem_Click);
            // 
            // purchaseToolStripMenuItem
            // 
            this.purchaseToolStripMenuItem.Name = "purchaseToolStripMenuItem";
            this.purchaseToolStripMenuItem.Text = "Purchase";
            this.purchaseToolStripMenuItem.Click += new System.EventHandler(this.purchaseToolStripMenuItem_Click);
            // 
            // versionHistoryToolStripMenuItem
            // 
            this.versionHistoryToolStripMenuItem.Name = "versionHistoryToolStripMenuItem";
            this.versionHistoryToolStripMenuItem.Text = "Version History";
            this.versionHistoryToolStripMenuItem.Click += new System.EventHandler(this.versionHistoryToolStripMenuItem_Click);
            // 
            // helpToolStripSeparator
            // 
            this.helpToolStripSeparator.Name = "helpToolStripSeparator";
            // 
            // registerToolStripMenuItem
            // 
            this.registerToolStripMenuItem.Name = "registerToolStripMenuItem";
            this.registerToolStripMenuItem.Text = "Register...";
            this.registerToolStripMenuItem.Click += new System.EventHandler(this.registerToolStripMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusToolStripStatusLabel,
            this.statusToolStripProgressBar});
            this.statusStrip.Location = new System.Drawing.Point(0, 738);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(804, 22);
            this.statusStrip.TabIndex = 2;
            // 
            // statusToolStripStatusLabel
            // 
            this.statusToolStripStatusLabel.Name = "statusToolStripStatusLabel";
            this.statusToolStripStatusLabel.Size = new System.Drawing.Size(587, 17);
            this.statusToolStripStatusLabel.Spring = true;
            this.statusToolStripStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // statusToolStripProgressBar
            // 
            this.statusToolStripProgressBar.Name = "statusToolStripProgressBar";
            this.statusToolStripProgressBar.Size = new System.Drawing.Size(200, 16);
            // 
            // gridsSplitContainer
            // 
            this.gridsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridsSplitContainer.Location = new System.Drawing.Point(0, 24);
            this.gridsSplitContainer.Name = "gridsSplitContainer";
            this.gridsSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.gridsSplitContainer.Size = new System.Drawing.Size(804, 714);
            this.gridsSplitContainer.SplitterDistance = 355;
            this.gridsSplitContainer.TabIndex = 1;
            // 
            // telbeRexMainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(804, 760);
            this.Controls.Add(this.gridsSplitContainer);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Name = "telbeRexMainForm";
            this.Text = "telbeRex";
            this.Load += new System.EventHandler(this.telbeRexMainForm_Load);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.gridsSplitContainer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyLocationToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem includeTrackNumberInFilenameToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem importIntoITunesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fastStartUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkUpgradeToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator optionsToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem syncPlayCountsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem syncRatingsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem syncPlayDatesToolStripMenuItem;
        private System.Windows.Forms.ToolStripComboBox syncRatingOptionToolStripComboBox;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem homePageToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem supportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem purchaseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem versionHistoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator helpToolStripSeparator;
        private System.Windows.Forms.ToolStripMenuItem registerToolStripMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusToolStripStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar statusToolStripProgressBar;
        private System.Windows.Forms.SplitContainer gridsSplitContainer;
    }
}
