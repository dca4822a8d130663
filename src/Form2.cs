/*
 * Reads edi.xml from the working directory when the form is built, fills the fields from its
 * system elements and shows this machine's PID. On save, it rewrites the whole file through
 * edinfo.newxml with the trimmed entries.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace wediprn
{
    // 注册信息: 显示本机机器码, 用户、预录点名称、电话和序列号存入 edi.xml, 下次启动时验证
    public class Form2 : System.Windows.Forms.Form
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox txtPID;
        private TextBox txtUser;
        private TextBox txtLoc;
        private TextBox txtPhone;
        private TextBox txtSN;
        private Button btnSave;
        private string ls_impdrv;
        private string ls_expdrv;

        public Form2()
        {
            InitializeComponent();

            XmlDocument doc = new XmlDocument();
            // Load throws if edi.xml is missing, and each SelectSingleNode(...).InnerText below
            // throws if its element is absent.
            doc.Load("edi.xml");
            // Comes from getPID, not from the PID element in the file.
            txtPID.Text = new edinfo().getPID();
            txtUser.Text = doc.SelectSingleNode("system/User").InnerText;
            txtLoc.Text = doc.SelectSingleNode("system/Location").InnerText;
            txtPhone.Text = doc.SelectSingleNode("system/Phone").InnerText;
            txtSN.Text = doc.SelectSingleNode("system/SN").InnerText;
            // The two drive paths are not shown; they are kept only so the save writes them back
            // unchanged.
            ls_impdrv = doc.SelectSingleNode("system/ImpDrv").InnerText;
            ls_expdrv = doc.SelectSingleNode("system/ExpDrv").InnerText;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtPID = new System.Windows.Forms.TextBox();
            this.txtUser = new System.Windows.Forms.TextBox();
            this.txtLoc = new System.Windows.Forms.TextBox();
            this.txtPhone = new System.Windows.Forms.TextBox();
            this.txtSN = new System.Windows.Forms.TextBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "机器码：";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "用户：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 71);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 13);
            this.label3.TabIndex = 8;
            this.label3.Text = "预录点名称：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 99);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 13);
            this.label4.TabIndex = 9;
            this.label4.Text = "联系电话：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 127);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(70, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "序列号：";
            // 
            // txtPID
            // 
            this.txtPID.Location = new System.Drawing.Point(90, 12);
            this.txtPID.Name = "txtPID";
            this.txtPID.ReadOnly = true;
            this.txtPID.Size = new System.Drawing.Size(200, 20);
            this.txtPID.TabIndex = 0;
            // 
            // txtUser
            // 
            this.txtUser.Location = new System.Drawing.Point(90, 40);
            this.txtUser.Name = "txtUser";
            this.txtUser.Size = new System.Drawing.Size(200, 20);
            this.txtUser.TabIndex = 1;
            // 
            // txtLoc
            // 
            this.txtLoc.Location = new System.Drawing.Point(90, 68);
            this.txtLoc.Name = "txtLoc";
            this.txtLoc.Size = new System.Drawing.Size(200, 20);
            this.txtLoc.TabIndex = 2;
            // 
            // txtPhone
            // 
            this.txtPhone.Location = new System.Drawing.Point(90, 96);
            this.txtPhone.Name = "txtPhone";
            this.txtPhone.Size = new System.Drawing.Size(200, 20);
            this.txtPhone.TabIndex = 3;
            // 
            // txtSN
            // 
            this.txtSN.Location = new System.Drawing.Point(90, 124);
            this.txtSN.Name = "txtSN";
            this.txtSN.Size = new System.Drawing.Size(200, 20);
            this.txtSN.TabIndex = 4;
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(215, 152);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // Form2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 187);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.txtSN);
            this.Controls.Add(this.txtPhone);
            this.Controls.Add(this.txtLoc);
            this.Controls.Add(this.txtUser);
            this.Controls.Add(this.txtPID);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "Form2";
            this.Text = "注册信息";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // newxml replaces the whole file and stores this machine's PID again.
            new edinfo().newxml(txtSN.Text.Trim(), txtUser.Text.Trim(), txtLoc.Text.Trim(), txtPhone.Text.Trim(), ls_impdrv, ls_expdrv);
            this.Close();
        }
    }
}
