namespace PriraTor.AlignmentObjects.UITypeEditors
{
    partial class Point3DControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Z = new System.Windows.Forms.NumericUpDown();
            this.Y = new System.Windows.Forms.NumericUpDown();
            this.X = new System.Windows.Forms.NumericUpDown();
            this.lblVectorName = new System.Windows.Forms.Label();
            this.labelX = new System.Windows.Forms.Label();
            this.labelY = new System.Windows.Forms.Label();
            this.labelZ = new System.Windows.Forms.Label();
            this.groupBoxIncrement = new System.Windows.Forms.GroupBox();
            this.radioButtonHundred = new System.Windows.Forms.RadioButton();
            this.radioButtonTen = new System.Windows.Forms.RadioButton();
            this.radioButtonOne = new System.Windows.Forms.RadioButton();
            this.radioButton1ZerpoPointOne = new System.Windows.Forms.RadioButton();
            this.radioButtonZeroPointZeroOne = new System.Windows.Forms.RadioButton();
            this.evrariaScanButtonReset = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.Z)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Y)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.X)).BeginInit();
            this.groupBoxIncrement.SuspendLayout();
            this.SuspendLayout();
            // 
            // Z
            // 
            this.Z.BackColor = System.Drawing.Color.Gold;
            this.Z.DecimalPlaces = 2;
            this.Z.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.Z.Location = new System.Drawing.Point(194, 3);
            this.Z.Margin = new System.Windows.Forms.Padding(4);
            this.Z.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.Z.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.Z.Name = "Z";
            this.Z.Size = new System.Drawing.Size(59, 22);
            this.Z.TabIndex = 28;
            this.Z.ValueChanged += new System.EventHandler(this.Z_ValueChanged);
            this.Z.Click += new System.EventHandler(this.Z_Click);
            this.Z.Enter += new System.EventHandler(this.Z_Enter);
            // 
            // Y
            // 
            this.Y.BackColor = System.Drawing.Color.Gold;
            this.Y.DecimalPlaces = 2;
            this.Y.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.Y.Location = new System.Drawing.Point(108, 3);
            this.Y.Margin = new System.Windows.Forms.Padding(4);
            this.Y.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.Y.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.Y.Name = "Y";
            this.Y.Size = new System.Drawing.Size(59, 22);
            this.Y.TabIndex = 27;
            this.Y.ValueChanged += new System.EventHandler(this.Y_ValueChanged);
            this.Y.Click += new System.EventHandler(this.Y_Click);
            this.Y.Enter += new System.EventHandler(this.Y_Enter);
            // 
            // X
            // 
            this.X.BackColor = System.Drawing.Color.Gold;
            this.X.DecimalPlaces = 2;
            this.X.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.X.Location = new System.Drawing.Point(23, 3);
            this.X.Margin = new System.Windows.Forms.Padding(4);
            this.X.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.X.Minimum = new decimal(new int[] {
            1000,
            0,
            0,
            -2147483648});
            this.X.Name = "X";
            this.X.Size = new System.Drawing.Size(59, 22);
            this.X.TabIndex = 25;
            this.X.ValueChanged += new System.EventHandler(this.X_ValueChanged);
            this.X.Click += new System.EventHandler(this.X_Click);
            this.X.Enter += new System.EventHandler(this.X_Enter);
            // 
            // lblVectorName
            // 
            this.lblVectorName.AutoSize = true;
            this.lblVectorName.Location = new System.Drawing.Point(-3, 0);
            this.lblVectorName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblVectorName.Name = "lblVectorName";
            this.lblVectorName.Size = new System.Drawing.Size(0, 16);
            this.lblVectorName.TabIndex = 26;
            // 
            // labelX
            // 
            this.labelX.AutoSize = true;
            this.labelX.ForeColor = System.Drawing.Color.Black;
            this.labelX.Location = new System.Drawing.Point(2, 6);
            this.labelX.Name = "labelX";
            this.labelX.Size = new System.Drawing.Size(16, 16);
            this.labelX.TabIndex = 29;
            this.labelX.Text = "X";
            // 
            // labelY
            // 
            this.labelY.AutoSize = true;
            this.labelY.ForeColor = System.Drawing.Color.Black;
            this.labelY.Location = new System.Drawing.Point(86, 6);
            this.labelY.Name = "labelY";
            this.labelY.Size = new System.Drawing.Size(17, 16);
            this.labelY.TabIndex = 30;
            this.labelY.Text = "Y";
            // 
            // labelZ
            // 
            this.labelZ.AutoSize = true;
            this.labelZ.ForeColor = System.Drawing.Color.Black;
            this.labelZ.Location = new System.Drawing.Point(172, 6);
            this.labelZ.Name = "labelZ";
            this.labelZ.Size = new System.Drawing.Size(16, 16);
            this.labelZ.TabIndex = 31;
            this.labelZ.Text = "Z";
            // 
            // groupBoxIncrement
            // 
            this.groupBoxIncrement.Controls.Add(this.radioButtonHundred);
            this.groupBoxIncrement.Controls.Add(this.radioButtonTen);
            this.groupBoxIncrement.Controls.Add(this.radioButtonOne);
            this.groupBoxIncrement.Controls.Add(this.radioButton1ZerpoPointOne);
            this.groupBoxIncrement.Controls.Add(this.radioButtonZeroPointZeroOne);
            this.groupBoxIncrement.Location = new System.Drawing.Point(5, 32);
            this.groupBoxIncrement.Name = "groupBoxIncrement";
            this.groupBoxIncrement.Size = new System.Drawing.Size(248, 43);
            this.groupBoxIncrement.TabIndex = 32;
            this.groupBoxIncrement.TabStop = false;
            this.groupBoxIncrement.Text = "Increment";
            // 
            // radioButtonHundred
            // 
            this.radioButtonHundred.AutoSize = true;
            this.radioButtonHundred.BackColor = System.Drawing.Color.Gold;
            this.radioButtonHundred.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButtonHundred.Location = new System.Drawing.Point(195, 17);
            this.radioButtonHundred.Name = "radioButtonHundred";
            this.radioButtonHundred.Size = new System.Drawing.Size(46, 20);
            this.radioButtonHundred.TabIndex = 4;
            this.radioButtonHundred.Text = "100";
            this.radioButtonHundred.UseVisualStyleBackColor = false;
            this.radioButtonHundred.CheckedChanged += new System.EventHandler(this.radioButtonHundred_CheckedChanged);
            // 
            // radioButtonTen
            // 
            this.radioButtonTen.AutoSize = true;
            this.radioButtonTen.BackColor = System.Drawing.Color.Gold;
            this.radioButtonTen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButtonTen.Location = new System.Drawing.Point(151, 17);
            this.radioButtonTen.Name = "radioButtonTen";
            this.radioButtonTen.Size = new System.Drawing.Size(39, 20);
            this.radioButtonTen.TabIndex = 3;
            this.radioButtonTen.Text = "10";
            this.radioButtonTen.UseVisualStyleBackColor = false;
            this.radioButtonTen.CheckedChanged += new System.EventHandler(this.radioButtonTen_CheckedChanged);
            // 
            // radioButtonOne
            // 
            this.radioButtonOne.AutoSize = true;
            this.radioButtonOne.BackColor = System.Drawing.Color.Gold;
            this.radioButtonOne.Checked = true;
            this.radioButtonOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButtonOne.Location = new System.Drawing.Point(114, 17);
            this.radioButtonOne.Name = "radioButtonOne";
            this.radioButtonOne.Size = new System.Drawing.Size(32, 20);
            this.radioButtonOne.TabIndex = 2;
            this.radioButtonOne.TabStop = true;
            this.radioButtonOne.Text = "1";
            this.radioButtonOne.UseVisualStyleBackColor = false;
            this.radioButtonOne.CheckedChanged += new System.EventHandler(this.radioButtonOne_CheckedChanged);
            // 
            // radioButton1ZerpoPointOne
            // 
            this.radioButton1ZerpoPointOne.AutoSize = true;
            this.radioButton1ZerpoPointOne.BackColor = System.Drawing.Color.Gold;
            this.radioButton1ZerpoPointOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButton1ZerpoPointOne.Location = new System.Drawing.Point(67, 17);
            this.radioButton1ZerpoPointOne.Name = "radioButton1ZerpoPointOne";
            this.radioButton1ZerpoPointOne.Size = new System.Drawing.Size(42, 20);
            this.radioButton1ZerpoPointOne.TabIndex = 1;
            this.radioButton1ZerpoPointOne.Text = "0.1";
            this.radioButton1ZerpoPointOne.UseVisualStyleBackColor = false;
            this.radioButton1ZerpoPointOne.CheckedChanged += new System.EventHandler(this.radioButton1ZerpoPointOne_CheckedChanged);
            // 
            // radioButtonZeroPointZeroOne
            // 
            this.radioButtonZeroPointZeroOne.AutoSize = true;
            this.radioButtonZeroPointZeroOne.BackColor = System.Drawing.Color.Gold;
            this.radioButtonZeroPointZeroOne.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radioButtonZeroPointZeroOne.Location = new System.Drawing.Point(13, 17);
            this.radioButtonZeroPointZeroOne.Name = "radioButtonZeroPointZeroOne";
            this.radioButtonZeroPointZeroOne.Size = new System.Drawing.Size(49, 20);
            this.radioButtonZeroPointZeroOne.TabIndex = 0;
            this.radioButtonZeroPointZeroOne.Text = "0.01";
            this.radioButtonZeroPointZeroOne.UseVisualStyleBackColor = false;
            this.radioButtonZeroPointZeroOne.CheckedChanged += new System.EventHandler(this.radioButtonZeroPointZeroOne_CheckedChanged);
            // 
            // evrariaScanButtonReset
            // 
            this.evrariaScanButtonReset.AutoSize = true;
            this.evrariaScanButtonReset.BackColor = System.Drawing.Color.Gold;
            this.evrariaScanButtonReset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.evrariaScanButtonReset.ForeColor = System.Drawing.Color.Black;
            this.evrariaScanButtonReset.Location = new System.Drawing.Point(257, 4);
            this.evrariaScanButtonReset.Name = "evrariaScanButtonReset";
            this.evrariaScanButtonReset.Size = new System.Drawing.Size(64, 71);
            this.evrariaScanButtonReset.TabIndex = 33;
            this.evrariaScanButtonReset.Text = "Reset";
            this.evrariaScanButtonReset.UseVisualStyleBackColor = false;
            this.evrariaScanButtonReset.Click += new System.EventHandler(this.evrariaScanButtonReset_Click);
            // 
            // Point3DControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.evrariaScanButtonReset);
            this.Controls.Add(this.groupBoxIncrement);
            this.Controls.Add(this.labelZ);
            this.Controls.Add(this.labelY);
            this.Controls.Add(this.labelX);
            this.Controls.Add(this.Z);
            this.Controls.Add(this.Y);
            this.Controls.Add(this.X);
            this.Controls.Add(this.lblVectorName);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Point3DControl";
            this.Size = new System.Drawing.Size(325, 79);
            ((System.ComponentModel.ISupportInitialize)(this.Z)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Y)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.X)).EndInit();
            this.groupBoxIncrement.ResumeLayout(false);
            this.groupBoxIncrement.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown Z;
        private System.Windows.Forms.NumericUpDown Y;
        private System.Windows.Forms.NumericUpDown X;
        private System.Windows.Forms.Label lblVectorName;
        private System.Windows.Forms.Label labelX;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.Label labelZ;
        private System.Windows.Forms.GroupBox groupBoxIncrement;
        private System.Windows.Forms.RadioButton radioButtonHundred;
        private System.Windows.Forms.RadioButton radioButtonTen;
        private System.Windows.Forms.RadioButton radioButtonOne;
        private System.Windows.Forms.RadioButton radioButton1ZerpoPointOne;
        private System.Windows.Forms.RadioButton radioButtonZeroPointZeroOne;
        private System.Windows.Forms.Button evrariaScanButtonReset;
    }
}
