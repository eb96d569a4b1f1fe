namespace DrareVo
{
    partial class JotFormAddString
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
            this.labelDate = new System.Windows.Forms.Label();
            this.dateTimePickerDate = new System.Windows.Forms.DateTimePicker();
            this.labelLatitude = new System.Windows.Forms.Label();
            this.numericUpDownLatitudeDegree = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownLatitudeMinute = new System.Windows.Forms.NumericUpDown();
            this.labelLongitude = new System.Windows.Forms.Label();
            this.numericUpDownLongitudeDegree = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownLongitudeMinute = new System.Windows.Forms.NumericUpDown();
            this.buttonAddSet = new System.Windows.Forms.Button();
            this.buttonAddHaul = new System.Windows.Forms.Button();
            this.labelMessage = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLatitudeDegree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLatitudeMinute)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLongitudeDegree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLongitudeMinute)).BeginInit();
            this.SuspendLayout();
            // 
            // labelDate
            // 
            this.labelDate.AutoSize = true;
            this.labelDate.Location = new System.Drawing.Point(12, 15);
            this.labelDate.Name = "labelDate";
            this.labelDate.Size = new System.Drawing.Size(73, 13);
            this.labelDate.TabIndex = 0;
            this.labelDate.Text = "Date and time";
            // 
            // dateTimePickerDate
            // 
            this.dateTimePickerDate.CustomFormat = "MMM-dd-yyyy HH:mm";
            this.dateTimePickerDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerDate.Location = new System.Drawing.Point(110, 12);
            this.dateTimePickerDate.Name = "dateTimePickerDate";
            this.dateTimePickerDate.Size = new System.Drawing.Size(150, 20);
            this.dateTimePickerDate.TabIndex = 1;
            // 
            // labelLatitude
            // 
            this.labelLatitude.AutoSize = true;
            this.labelLatitude.Location = new System.Drawing.Point(12, 45);
            this.labelLatitude.Name = "labelLatitude";
            this.labelLatitude.Size = new System.Drawing.Size(92, 13);
            this.labelLatitude.TabIndex = 2;
            this.labelLatitude.Text = "Latitude (° and ')";
            // 
            // numericUpDownLatitudeDegree
            // 
            this.numericUpDownLatitudeDegree.Location = new System.Drawing.Point(110, 43);
            this.numericUpDownLatitudeDegree.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            this.numericUpDownLatitudeDegree.Name = "numericUpDownLatitudeDegree";
            this.numericUpDownLatitudeDegree.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownLatitudeDegree.TabIndex = 3;
            this.numericUpDownLatitudeDegree.Value = new decimal(new int[] { 49, 0, 0, 0 });
            // 
            // numericUpDownLatitudeMinute
            // 
            this.numericUpDownLatitudeMinute.DecimalPlaces = 3;
            this.numericUpDownLatitudeMinute.Location = new System.Drawing.Point(180, 43);
            this.numericUpDownLatitudeMinute.Maximum = new decimal(new int[] { 59999, 0, 0, 196608 });
            this.numericUpDownLatitudeMinute.Name = "numericUpDownLatitudeMinute";
            this.numericUpDownLatitudeMinute.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownLatitudeMinute.TabIndex = 4;
            // 
            // labelLongitude
            // 
            this.labelLongitude.AutoSize = true;
            this.labelLongitude.Location = new System.Drawing.Point(12, 75);
            this.labelLongitude.Name = "labelLongitude";
            this.labelLongitude.Size = new System.Drawing.Size(101, 13);
            this.labelLongitude.TabIndex = 5;
            this.labelLongitude.Text = "Longitude (° and ')";
            // 
            // numericUpDownLongitudeDegree
            // 
            this.numericUpDownLongitudeDegree.Location = new System.Drawing.Point(110, 73);
            this.numericUpDownLongitudeDegree.Maximum = new decimal(new int[] { 180, 0, 0, 0 });
            this.numericUpDownLongitudeDegree.Minimum = new decimal(new int[] { 180, 0, 0, -2147483648 });
            this.numericUpDownLongitudeDegree.Name = "numericUpDownLongitudeDegree";
            this.numericUpDownLongitudeDegree.Size = new System.Drawing.Size(60, 20);
            this.numericUpDownLongitudeDegree.TabIndex = 6;
            this.numericUpDownLongitudeDegree.Value = new decimal(new int[] { 123, 0, 0, -2147483648 });
            // 
            // numericUpDownLongitudeMinute
            // 
            this.numericUpDownLongitudeMinute.DecimalPlaces = 3;
            this.numericUpDownLongitudeMinute.Location = new System.Drawing.Point(180, 73);
            this.numericUpDownLongitudeMinute.Maximum = new decimal(new int[] { 59999, 0, 0, 196608 });
            this.numericUpDownLongitudeMinute.Name = "numericUpDownLongitudeMinute";
            this.numericUpDownLongitudeMinute.Size = new System.Drawing.Size(80, 20);
            this.numericUpDownLongitudeMinute.TabIndex = 7;
            // 
            // buttonAddSet
            // 
            this.buttonAddSet.Location = new System.Drawing.Point(12, 105);
            this.buttonAddSet.Name = "buttonAddSet";
            this.buttonAddSet.Size = new System.Drawing.Size(120, 30);
            this.buttonAddSet.TabIndex = 8;
            this.buttonAddSet.Text = "Add Set String";
            this.buttonAddSet.UseVisualStyleBackColor = true;
            this.buttonAddSet.Click += new System.EventHandler(this.buttonAddSet_Click);
            // 
            // buttonAddHaul
            // 
            this.buttonAddHaul.Location = new System.Drawing.Point(140, 105);
            this.buttonAddHaul.Name = "buttonAddHaul";
            this.buttonAddHaul.Size = new System.Drawing.Size(120, 30);
            this.buttonAddHaul.TabIndex = 9;
            this.buttonAddHaul.Text = "Add Haul String";
            this.buttonAddHaul.UseVisualStyleBackColor = true;
            this.buttonAddHaul.Click += new System.EventHandler(this.buttonAddHaul_Click);
            // 
            // labelMessage
            // 
            this.labelMessage.ForeColor = System.Drawing.Color.Red;
            this.labelMessage.Location = new System.Drawing.Point(12, 143);
            this.labelMessage.Name = "labelMessage";
            this.labelMessage.Size = new System.Drawing.Size(248, 40);
            this.labelMessage.TabIndex = 10;
            // 
            // JotFormAddString
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(272, 192);
            this.Controls.Add(this.labelMessage);
            this.Controls.Add(this.buttonAddHaul);
            this.Controls.Add(this.buttonAddSet);
            this.Controls.Add(this.numericUpDownLongitudeMinute);
            this.Controls.Add(this.numericUpDownLongitudeDegree);
            this.Controls.Add(this.labelLongitude);
            this.Controls.Add(this.numericUpDownLatitudeMinute);
            this.Controls.Add(this.numericUpDownLatitudeDegree);
            this.Controls.Add(this.labelLatitude);
            this.Controls.Add(this.dateTimePickerDate);
            this.Controls.Add(this.labelDate);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "JotFormAddString";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DrareVo - Add String";
            this.Load += new System.EventHandler(this.JotFormAddString_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLatitudeDegree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLatitudeMinute)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLongitudeDegree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownLongitudeMinute)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelDate;
        private System.Windows.Forms.DateTimePicker dateTimePickerDate;
        private System.Windows.Forms.Label labelLatitude;
        private System.Windows.Forms.NumericUpDown numericUpDownLatitudeDegree;
        private System.Windows.Forms.NumericUpDown numericUpDownLatitudeMinute;
        private System.Windows.Forms.Label labelLongitude;
        private System.Windows.Forms.NumericUpDown numericUpDownLongitudeDegree;
        private System.Windows.Forms.NumericUpDown numericUpDownLongitudeMinute;
        private System.Windows.Forms.Button buttonAddSet;
        private System.Windows.Forms.Button buttonAddHaul;
        private System.Windows.Forms.Label labelMessage;
    }
}
