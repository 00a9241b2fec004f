namespace telbeRex
{
    partial class telbeRexGridControl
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.telbeRexDataGridView = new System.Windows.Forms.DataGridView();
            this.detectButton = new System.Windows.Forms.Button();
            this.copyButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.playLisLabel = new System.Windows.Forms.Label();
            this.playListComboBox = new System.Windows.Forms.ComboBox();
            this.ShowingHeaderlabel = new System.Windows.Forms.Label();
            this.showingLabel = new System.Windows.Forms.Label();
            this.spaceHeaderLabel = new System.Windows.Forms.Label();
            this.spaceLabel = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.syncButton = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.filterLabel = new System.Windows.Forms.Label();
            this.sourcesComboBox = new System.Windows.Forms.ComboBox();
            this.filterComboBox = new System.Windows.Forms.ComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.telbeRexDataGridView)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // telbeRexDataGridView
            // 
            this.telbeRexDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.telbeRexDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.telbeRexDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.telbeRexDataGridView.DefaultCellStyle = dataGridViewCellStyle2;
            this.telbeRexDataGridView.Location = new System.Drawing.Point(3, 9);
            this.telbeRexDataGridView.Name = "telbeRexDataGridView";
            this.telbeRexDataGridView.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.telbeRexDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.telbeRexDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.telbeRexDataGridView.Size = new System.Drawing.Size(598, 321);
            this.telbeRexDataGridView.TabIndex = 1;
            // 
            // detectButton
            // 
            this.detectButton.Location = new System.Drawing.Point(10, 17);
            this.detectButton.Name = "detectButton";
            this.detectButton.Size = new System.Drawing.Size(54, 28);
            this.detectButton.TabIndex = 2;
            this.detectButton.Text = "Detect";
            this.detectButton.UseVisualStyleBackColor = true;
            this.detectButton.Click += new System.EventHandler(this.detectButton_Click);
            // 
            // copyButton
            // 
            this.copyButton.Location = new System.Drawing.Point(48, 9);
            this.copyButton.Name = "copyButton";
            this.copyButton.Size = new System.Drawing.Size(54, 28);
            this.copyButton.TabIndex = 7;
            this.copyButton.Text = "Copy";
            this.copyButton.UseVisualStyleBackColor = true;
            this.copyButton.Click += new System.EventHandler(this.copyButton_Click);
            // 
            // deleteButton
            // 
            this.deleteButton.Location = new System.Drawing.Point(119, 9);
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.Size = new System.Drawing.Size(55, 28);
            this.deleteButton.TabIndex = 8;
            this.deleteButton.Text = "Delete";
            this.deleteButton.UseVisualStyleBackColor = true;
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            // 
            // playLisLabel
            // 
            this.playLisLabel.AutoSize = true;
            this.playLisLabel.Location = new System.Drawing.Point(3, 81);
            this.playLisLabel.Name = "playLisLabel";
            this.playLisLabel.Size = new System.Drawing.Size(39, 13);
            this.playLisLabel.TabIndex = 4;
            this.playLisLabel.Text = "Playlist";
            // 
            // playListComboBox
            // 
            this.playListComboBox.FormattingEnabled = true;
            this.playListComboBox.Location = new System.Drawing.Point(48, 77);
            this.playListComboBox.Name = "playListComboBox";
            this.playListComboBox.Size = new System.Drawing.Size(126, 21);
            this.playListComboBox.TabIndex = 5;
            this.playListComboBox.SelectedIndexChanged += new System.EventHandler(this.playListComboBox_SelectedIndexChanged);
            // 
            // ShowingHeaderlabel
            // 
            this.ShowingHeaderlabel.AutoSize = true;
            this.ShowingHeaderlabel.Location = new System.Drawing.Point(45, 156);
            this.ShowingHeaderlabel.Name = "ShowingHeaderlabel";
            this.ShowingHeaderlabel.Size = new System.Drawing.Size(48, 13);
            this.ShowingHeaderlabel.TabIndex = 10;
            this.ShowingHeaderlabel.Text = "Showing";
            // 
            // showingLabel
            // 
            this.showingLabel.AutoSize = true;
            this.showingLabel.Location = new System.Drawing.Point(95, 156);
            this.showingLabel.Name = "showingLabel";
            this.showingLabel.Size = new System.Drawing.Size(27, 13);
            this.showingLabel.TabIndex = 11;
            this.showingLabel.Text = "total";
            // 
            // spaceHeaderLabel
            // 
            this.spaceHeaderLabel.AutoSize = true;
            this.spaceHeaderLabel.Location = new System.Drawing.Point(45, 188);
            this.spaceHeaderLabel.Name = "spaceHeaderLabel";
            this.spaceHeaderLabel.Size = new System.Drawing.Size(44, 13);
            this.spaceHeaderLabel.TabIndex = 12;
            this.spaceHeaderLabel.Text = "Storage";
            // 
            // spaceLabel
            // 
            this.spaceLabel.AutoSize = true;
            this.spaceLabel.Location = new System.Drawing.Point(95, 188);
            this.spaceLabel.Name = "spaceLabel";
            this.spaceLabel.Size = new System.Drawing.Size(27, 13);
            this.spaceLabel.TabIndex = 13;
            this.spaceLabel.Text = "total";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.syncButton);
            this.panel1.Controls.Add(this.copyButton);
            this.panel1.Controls.Add(this.deleteButton);
            this.panel1.Location = new System.Drawing.Point(607, 236);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(190, 91);
            this.panel1.TabIndex = 11;
            // 
            // syncButton
            // 
            this.syncButton.Location = new System.Drawing.Point(48, 56);
            this.syncButton.Name = "syncButton";
            this.syncButton.Size = new System.Drawing.Size(54, 28);
            this.syncButton.TabIndex = 9;
            this.syncButton.Text = "Sync";
            this.syncButton.UseVisualStyleBackColor = true;
            this.syncButton.Click += new System.EventHandler(this.syncButton_Click);
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Controls.Add(this.filterLabel);
            this.panel2.Controls.Add(this.sourcesComboBox);
            this.panel2.Controls.Add(this.playListComboBox);
            this.panel2.Controls.Add(this.filterComboBox);
            this.panel2.Controls.Add(this.detectButton);
            this.panel2.Controls.Add(this.spaceLabel);
            this.panel2.Controls.Add(this.playLisLabel);
            this.panel2.Controls.Add(this.spaceHeaderLabel);
            this.panel2.Controls.Add(this.ShowingHeaderlabel);
            this.panel2.Controls.Add(this.showingLabel);
            this.panel2.Location = new System.Drawing.Point(607, 12);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(190, 218);
            this.panel2.TabIndex = 12;
            // 
            // filterLabel
            // 
            this.filterLabel.AutoSize = true;
            this.filterLabel.Location = new System.Drawing.Point(3, 111);
            this.filterLabel.Name = "filterLabel";
            this.filterLabel.Size = new System.Drawing.Size(29, 13);
            this.filterLabel.TabIndex = 6;
            this.filterLabel.Text = "Filter";
            // 
            // sourcesComboBox
            // 
            this.sourcesComboBox.FormattingEnabled = true;
            this.sourcesComboBox.Location = new System.Drawing.Point(70, 21);
            this.sourcesComboBox.Name = "sourcesComboBox";
            this.sourcesComboBox.Size = new System.Drawing.Size(104, 21);
            this.sourcesComboBox.TabIndex = 3;
            this.sourcesComboBox.SelectedIndexChanged += new System.EventHandler(this.sourcesComboBox_SelectedIndexChanged);
            // 
            // filterComboBox
            // 
            this.filterComboBox.FormattingEnabled = true;
            this.filterComboBox.Location = new System.Drawing.Point(48, 108);
            this.filterComboBox.Name = "filterComboBox";
            this.filterComboBox.Size = new System.Drawing.Size(126, 21);
            this.filterComboBox.TabIndex = 7;
            this.filterComboBox.SelectedIndexChanged += new System.EventHandler(this.filterComboBox_SelectedIndexChanged);
            // 
            // telbeRexGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.telbeRexDataGridView);
            this.Name = "telbeRexGridControl";
            this.Size = new System.Drawing.Size(800, 340);
            ((System.ComponentModel.ISupportInitialize)(this.telbeRexDataGridView)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.DataGridView telbeRexDataGridView;
        private System.Windows.Forms.Button detectButton;
        private System.Windows.Forms.Button copyButton;
        private System.Windows.Forms.Button deleteButton;
        private System.Windows.Forms.Label playLisLabel;
        private System.Windows.Forms.ComboBox playListComboBox;
        private System.Windows.Forms.Label ShowingHeaderlabel;
        private System.Windows.Forms.Label showingLabel;
        private System.Windows.Forms.Label spaceHeaderLabel;
        private System.Windows.Forms.Label spaceLabel;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.ComboBox filterComboBox;
        private System.Windows.Forms.Button syncButton;
        private System.Windows.Forms.ComboBox sourcesComboBox;
        private System.Windows.Forms.Label filterLabel;
    }
}
