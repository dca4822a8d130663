/*
 * Hosts a web page in an embedded browser and works on its pre-entry form by element id. It fills
 * the form from an import file, reads the form back into receipt text to print or preview, and
 * writes it to an export file. At startup it reads settings from edi.xml, compares a stored value
 * with one computed by wediprn.edinfo, and keeps the result in lbreg; the code that reads or
 * writes form data checks lbreg and masks container, seal and bill numbers when it is false.
 * Split-bill rows are found by walking every TD cell and stepping a fixed number of cells past the
 * one that holds a delete image, so those readers and writers depend on the page's column order.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Xml;

namespace DemoCalculatorTest
{
    public class frm_main : System.Windows.Forms.Form
    {

        private System.ComponentModel.IContainer components = null;

        private WebBrowser webBrowser;
        private Button btn_prn;
        private Button btn_input;
        private Button btn_purchase;
        private Button btn_manual;
        /// <summary>
        /// Call-port code, call-port name and berth value. SetMainInfo saves them from the import
        /// file and button4_Click writes them back to the page. ediprninfo also overwrites ls_port
        /// with its formatted receipt line, so after a print or preview this field holds label text
        /// rather than the berth option value.
        /// </summary>
        public string ls_callcode = "";
        public string ls_callname = "";
        public string ls_port = "";
        /// <summary>
        /// Set in the constructor when the SN stored in edi.xml matches the computed one. While it
        /// is false: numbers are masked on print, preview, export and import; the printed receipt
        /// gets a banner; and button4_Click refuses to run.
        /// </summary>
        private bool lbreg = false;
        private Label label1;
        private Button button3;
        private Button btn_view;
        private Button button2;
        private Button button1;
        private string ls_usr;
        private string ls_phone;
        private string ls_loc;
        private string ls_dcode = "";
        /// <summary>
        /// Starts empty. ediprninfo inserts it into the receipt, and ediexpinfo writes it as the
        /// sixth colon-separated field of the export main line.
        /// </summary>
        private string ls_shag = "";
        /// <summary>
        /// PID read from edi.xml; ediprninfo prints it as the first receipt line in the form
        /// "ID=value".
        /// </summary>
        private string gs_pid;
        private string lsr_usr;
        /// <summary>
        /// Phone and location from edi.xml, printed in the receipt footer. The constructor masks
        /// the phone when the registration check fails.
        /// </summary>
        private string lsr_phone;
        private string lsr_loc;
        private Button btnDatImp;
        private Button btnDatExp;
        /// <summary>
        /// ImpDrv from edi.xml, used as the starting folder of the import file dialog in
        /// GetFileName.
        /// </summary>
        private string ls_impdrv;
        /// <summary>
        /// ExpDrv from edi.xml. btnDatExp_Click prefixes it directly to the export file name, so it
        /// needs a trailing path separator to act as a folder.
        /// </summary>
        private string ls_expdrv;
        /// <summary>
        /// Text handed from btn_prn_Click to printPage, because the PrintPage handler gets no
        /// message of its own and draws whatever this field holds.
        /// </summary>
        private string ls_mmsg;
        private Label label2;
        private Label lbVess;
        private Label lbVoy;
        private Label lbAgent;
        private Label lbOper;
        private Button button4;
        private Button button5;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label7;
        /// <summary>
        /// Shared by SendDataByPost calls, so cookies set by one response are sent with the next
        /// request.
        /// </summary>
        private System.Net.CookieContainer cookie = new System.Net.CookieContainer();
        /// <summary>
        /// Loads settings from edi.xml, decides the registration state, then opens the login page.
        /// InitializeComponent must run before button2.Text is set below, or button2 would still be
        /// null.
        /// </summary>
        public frm_main()
        {
            string cur_sn = "";        
            string ls_hwhead = "";
            string ls_pid = "";
            ls_usr = "";
            ls_hwhead = "-";

            // wediprn.edinfo supplies newxml to create the settings file, and CheckPID and getSN
            // to compute the value compared with the stored SN.
            wediprn.edinfo oedif = new wediprn.edinfo();

            InitializeComponent();

            // A missing edi.xml is created first, so XmlReader.Create below has a file to open.
            // The relative name resolves against the current working directory.
            bool fe = System.IO.File.Exists("edi.xml");
            if (!fe)
                oedif.newxml(); // 初始化 edi.xml

            XmlReader reader;

            reader = XmlReader.Create("edi.xml");
            //Reader   完成读入xml   

            try
            {
                // If the first Read throws, the file is treated as unreadable: the reader is
                // closed so the file can be rewritten, newxml recreates it, and a fresh reader
                // retries once. A second failure is not caught.
                reader.Read();
            }
            catch
            {
                reader.Close();
                oedif.newxml(); // 初始化 edi.xml
                reader = XmlReader.Create("edi.xml");
                reader.Read();
            }

            //Read   方法读取下一个节点   

            //ReadStartElement   验证当前节点是否为元素，并读取下一个节点。   
            //如果当前节点不是元素节点，会引发异常。这相当于执行该元素的   Read()   方法。     
            reader.ReadStartElement("system");
            // ReadStartElement expects these children in exactly this order under the system root:
            // PID, SN, User, Location, Phone, ImpDrv, ExpDrv. A missing, renamed or reordered
            // element throws an XmlException out of the constructor.
            reader.ReadStartElement("PID");
            ls_pid = reader.ReadString();
            gs_pid = ls_pid;
            reader.ReadEndElement();
            reader.ReadStartElement("SN");
            ls_hwhead = reader.ReadString();
            reader.ReadEndElement();
            reader.ReadStartElement("User");
            ls_usr = reader.ReadString();
            reader.ReadEndElement();
            reader.ReadStartElement("Location");
            lsr_loc = reader.ReadString();
            reader.ReadEndElement();
            reader.ReadStartElement("Phone");
            lsr_phone = reader.ReadString();
            reader.ReadEndElement();
            reader.ReadStartElement("ImpDrv"); ls_impdrv = reader.ReadString(); reader.ReadEndElement();
            reader.ReadStartElement("ExpDrv"); ls_expdrv = reader.ReadString(); reader.ReadEndElement();
            // Consumes the closing system tag. The reader is then closed so the file is not held
            // open while the form runs.
            reader.ReadEndElement();
            reader.Close();


            //   获取sn序列
            cur_sn = oedif.CheckPID(ls_pid);
            // The value derived from the PID and the User element is compared below with the SN
            // element. An exact string match sets lbreg and relabels the register button.
            cur_sn = oedif.getSN(cur_sn, ls_usr);

            fe = (ls_hwhead == cur_sn);
            if (fe == true)
            {                
                lbreg = true;
                button2.Text = "注册信息";                
            }
            else
            {
                lbreg = false;
                // The phone is masked only when unregistered. For example, "13912345678" becomes
                // "1391******". Anything of four characters or fewer collapses to an empty string.
                if (lsr_phone.Length > 3) lsr_phone = lsr_phone.Substring(0, 4) + "******"; else lsr_phone = "";
            }
            
            // Starts on the portal login page. The other buttons expect the user to log in from
            // here and then open the pre-entry form with btn_input.
            webBrowser.Navigate("http://edi.easipass.com/dataportal/login.do;jsessionid=SESSION_ID_PLACEHOLDER"); 
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style layout. The browser is docked to fill the form and is added to Controls
        /// last. Controls added earlier sit in front of it, so the buttons and labels stay visible
        /// over the page. button5 starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_main));
            this.webBrowser = new System.Windows.Forms.WebBrowser();
            this.btn_prn = new System.Windows.Forms.Button();
            this.btn_input = new System.Windows.Forms.Button();
            this.btn_purchase = new System.Windows.Forms.Button();
            this.btn_manual = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.button3 = new System.Windows.Forms.Button();
            this.btn_view = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.btnDatImp = new System.Windows.Forms.Button();
            this.btnDatExp = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lbVess = new System.Windows.Forms.Label();
            this.lbVoy = new System.Windows.Forms.Label();
            this.lbAgent = new System.Windows.Forms.Label();
            this.lbOper = new System.Windows.Forms.Label();
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(675, 292);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.Url = new System.Uri("", System.UriKind.Relative);
            this.webBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            // 
            // btn_prn
            // 
            this.btn_prn.Location = new System.Drawing.Point(401, 1);
            this.btn_prn.Name = "btn_prn";
            this.btn_prn.Size = new System.Drawing.Size(63, 23);
            this.btn_prn.TabIndex = 1;
            this.btn_prn.Text = "小票打印";
            this.btn_prn.UseVisualStyleBackColor = true;
            this.btn_prn.Click += new System.EventHandler(this.btn_prn_Click);
            // 
            // btn_input
            // 
            this.btn_input.Location = new System.Drawing.Point(68, 1);
            this.btn_input.Name = "btn_input";
            this.btn_input.Size = new System.Drawing.Size(75, 23);
            this.btn_input.TabIndex = 2;
            this.btn_input.Text = "装箱单预录";
            this.btn_input.UseVisualStyleBackColor = true;
            this.btn_input.Click += new System.EventHandler(this.btn_input_Click);
            // 
            // btn_purchase
            // 
            this.btn_purchase.Location = new System.Drawing.Point(0, 24);
            this.btn_purchase.Name = "btn_purchase";
            this.btn_purchase.Size = new System.Drawing.Size(69, 23);
            this.btn_purchase.TabIndex = 3;
            this.btn_purchase.Text = "购买方式";
            this.btn_purchase.UseVisualStyleBackColor = true;
            this.btn_purchase.Click += new System.EventHandler(this.btn_purchase_Click);
            // 
            // btn_manual
            // 
            this.btn_manual.Location = new System.Drawing.Point(0, 47);
            this.btn_manual.Name = "btn_manual";
            this.btn_manual.Size = new System.Drawing.Size(69, 23);
            this.btn_manual.TabIndex = 8;
            this.btn_manual.Text = "使用说明";
            this.btn_manual.UseVisualStyleBackColor = true;
            this.btn_manual.Click += new System.EventHandler(this.btn_manual_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label1.Location = new System.Drawing.Point(-3, 117);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(70, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "版本号：3.8";
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(0, 70);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(69, 23);
            this.button3.TabIndex = 11;
            this.button3.Text = " 一键登陆";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // btn_view
            // 
            this.btn_view.Location = new System.Drawing.Point(142, 1);
            this.btn_view.Name = "btn_view";
            this.btn_view.Size = new System.Drawing.Size(68, 23);
            this.btn_view.TabIndex = 12;
            this.btn_view.Text = "小票预览";
            this.btn_view.UseVisualStyleBackColor = true;
            this.btn_view.Click += new System.EventHandler(this.btn_view_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(0, 1);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(69, 23);
            this.button2.TabIndex = 14;
            this.button2.Text = "注册";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(0, 93);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(68, 23);
            this.button1.TabIndex = 15;
            this.button1.Text = "关闭";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // btnDatImp
            // 
            this.btnDatImp.Location = new System.Drawing.Point(210, 1);
            this.btnDatImp.Name = "btnDatImp";
            this.btnDatImp.Size = new System.Drawing.Size(64, 23);
            this.btnDatImp.TabIndex = 16;
            this.btnDatImp.Text = "数据导入";
            this.btnDatImp.UseVisualStyleBackColor = true;
            this.btnDatImp.Click += new System.EventHandler(this.btnDatImp_Click);
            // 
            // btnDatExp
            // 
            this.btnDatExp.Location = new System.Drawing.Point(339, 1);
            this.btnDatExp.Name = "btnDatExp";
            this.btnDatExp.Size = new System.Drawing.Size(63, 23);
            this.btnDatExp.TabIndex = 17;
            this.btnDatExp.Text = "数据导出";
            this.btnDatExp.UseVisualStyleBackColor = true;
            this.btnDatExp.Click += new System.EventHandler(this.btnDatExp_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(0, 140);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "验证信息：";
            // 
            // lbVess
            // 
            this.lbVess.AutoSize = true;
            this.lbVess.BackColor = System.Drawing.SystemColors.MenuBar;
            this.lbVess.Location = new System.Drawing.Point(2, 170);
            this.lbVess.Name = "lbVess";
            this.lbVess.Size = new System.Drawing.Size(10, 13);
            this.lbVess.TabIndex = 19;
            this.lbVess.Text = "-";
            // 
            // lbVoy
            // 
            this.lbVoy.AutoSize = true;
            this.lbVoy.BackColor = System.Drawing.SystemColors.MenuBar;
            this.lbVoy.Location = new System.Drawing.Point(2, 198);
            this.lbVoy.Name = "lbVoy";
            this.lbVoy.Size = new System.Drawing.Size(10, 13);
            this.lbVoy.TabIndex = 20;
            this.lbVoy.Text = "-";
            // 
            // lbAgent
            // 
            this.lbAgent.AutoSize = true;
            this.lbAgent.BackColor = System.Drawing.SystemColors.MenuBar;
            this.lbAgent.Location = new System.Drawing.Point(2, 226);
            this.lbAgent.Name = "lbAgent";
            this.lbAgent.Size = new System.Drawing.Size(10, 13);
            this.lbAgent.TabIndex = 21;
            this.lbAgent.Text = "-";
            // 
            // lbOper
            // 
            this.lbOper.AutoSize = true;
            this.lbOper.BackColor = System.Drawing.SystemColors.MenuBar;
            this.lbOper.Location = new System.Drawing.Point(2, 254);
            this.lbOper.Name = "lbOper";
            this.lbOper.Size = new System.Drawing.Size(10, 13);
            this.lbOper.TabIndex = 22;
            this.lbOper.Text = "-";
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(274, 1);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(65, 23);
            this.button4.TabIndex = 23;
            this.button4.Text = "导入计算";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(75, 117);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(75, 23);
            this.button5.TabIndex = 24;
            this.button5.Text = "源码";
            this.button5.UseVisualStyleBackColor = true;
            this.button5.Visible = false;
            this.button5.Click += new System.EventHandler(this.button5_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label3.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label3.Location = new System.Drawing.Point(2, 153);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(34, 13);
            this.label3.TabIndex = 25;
            this.label3.Text = "船名:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label4.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label4.Location = new System.Drawing.Point(2, 183);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(34, 13);
            this.label4.TabIndex = 26;
            this.label4.Text = "航次:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label5.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label5.Location = new System.Drawing.Point(2, 211);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(34, 13);
            this.label5.TabIndex = 27;
            this.label5.Text = "船代:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.SystemColors.MenuBar;
            this.label6.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.label6.Location = new System.Drawing.Point(2, 241);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(46, 13);
            this.label6.TabIndex = 28;
            this.label6.Text = "经营人:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.White;
            this.label7.ForeColor = System.Drawing.Color.Blue;
            this.label7.Location = new System.Drawing.Point(470, 6);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(487, 13);
            this.label7.TabIndex = 29;
            this.label7.Text = "操作方式：登录->点击【装箱单预录】->点击【数据导入】->选船名航次->点击【导入计算】";
            // 
            // frm_main
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(675, 292);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.lbOper);
            this.Controls.Add(this.lbAgent);
            this.Controls.Add(this.lbVoy);
            this.Controls.Add(this.lbVess);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnDatExp);
            this.Controls.Add(this.btnDatImp);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btn_view);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btn_manual);
            this.Controls.Add(this.btn_purchase);
            this.Controls.Add(this.btn_input);
            this.Controls.Add(this.btn_prn);
            this.Controls.Add(this.webBrowser);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frm_main";
            this.Text = "EDI管理工具 - 【啸龙软件】联系电话:021-00000000  QQ:100000000    MSN:support@tellarel.example";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.frm_main_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Prints the receipt built by ediprninfo. The vslname check stands in for "the pre-entry
        /// form is loaded", because ediprninfo dereferences many form elements without null checks.
        /// </summary>
        private void btn_prn_Click(object sender, EventArgs e)
        {
            string info_share ; // 分享小票
            if (webBrowser.Document != null)
            {
                HtmlElement v = webBrowser.Document.GetElementById("vslname");
                if (v == null)
                {
                    MessageBox.Show("用户未进入EDI预录界面或预录信息不全.", "提示");
                    return;
                } 
                info_share  = ediprninfo();
                ls_mmsg = info_share;
                // When unregistered, the printed text is wrapped in a banner before and after the
                // receipt. ediprninfo has already masked the numbers in this case.
                if (!lbreg)
                    ls_mmsg = "【啸龙软件】\r\nwww.tellarel.example\r\n联系电话：13900000000\r\n" +
                        "以下EDI小票***内容注册后将直接打印出来：\r\n\r\n" + info_share + "\r\n\r\n" +
                        "如需正常打印小票，请进行注册。\r\n联系方式：13900000000";

                // Prints on the default printer with default settings. printPage reads ls_mmsg, so
                // ls_mmsg must be assigned before Print is called.
                PrintDocument pd = new PrintDocument();
                pd.PrintPage += new PrintPageEventHandler(this.printPage);
                pd.Print();// 执行打印  

            }

        }   

        /// <summary>
        /// Loads the pre-entry form page, the page whose element ids every import, export and
        /// receipt method looks up.
        /// </summary>
        private void btn_input_Click(object sender, EventArgs e)
        {
            webBrowser.Navigate("http://edi.easipass.com/dataportal/q.do?qid=402803af1dffc8e2011e00e5b1810a75");
        }

        /// <summary>
        /// Shows fixed purchase and contact text in a message box. The form's state is not changed.
        /// </summary>
        private void btn_purchase_Click(object sender, EventArgs e)
        {
            string pid="";
            wediprn.edinfo oedif = new wediprn.edinfo();
            pid = oedif.getPID();
            string msg =  "联系人：王明\r\n联系电话：13900000000\r\nQQ：100000000\r\nMSN：sales@tellarel.example\r\n\r\n";
            msg += "购买方式(收款人：王明)：\r\n开户行:上海工商银行(牡丹灵通卡)\r\n卡号：0000 0000 0000 0000\r\n";
            msg += "开户行: 上海招商银行(一卡通)\r\n卡号：0000 0000 0000 0000\r\n";
            msg += "开户行: 上海农业银行(金穗通宝卡)\r\n卡号：0000 0000 0000 0000\r\n"; 
            msg += "开户行: 上海中国建设银行(龙卡)\r\n卡号：0000 0000 0000 0000"; 

            MessageBox.Show(msg, "【啸龙软件】购买方式");
        }

        /// <summary>
        /// Draws the whole of ls_mmsg as one string on a single page. It starts at the left margin,
        /// one Arial 10 line height below the top margin. Because HasMorePages is false, text below
        /// the page edge is not printed on a second page.
        /// </summary>
        private void printPage(object sender, PrintPageEventArgs e)  
        {  
            float len1=e.MarginBounds.Left;

            float top0 = e.MarginBounds.Top; 

            float top1 = 0;

            Font temfont1 = null;

            temfont1 = new Font("Arial", 10);
            top1 = top0 + temfont1.GetHeight(e.Graphics);

            e.HasMorePages=false;   //只能打印一页  

            e.Graphics.DrawString(ls_mmsg, temfont1, Brushes.Black, len1, top1, new StringFormat());
            temfont1.Dispose();
        }

        private void frm_main_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the usage text in a message box. That text describes the intended order: log in,
        /// open the pre-entry form, import, choose the vessel and voyage, then run the import
        /// calculation.
        /// </summary>
        private void btn_manual_Click(object sender, EventArgs e)
        {
            string msg="";
            
            msg = "请先输入EDI帐号进行登陆，登录成功后，请点击 <装箱单预录> 按钮";
            msg += "可进入预录界面。\r\n\r\n[小票打印]预录完毕后，请点击 <小票打印> 按钮可打印当前EDI信息的EDI小票。";
            msg += "\r\n\r\n[一键登陆]在运行目录下找到password.txt文件，打开后在第一行中输入用户名，第二行中输入密码，保存后可直接点击此按钮进行登录。";
            msg += "\r\n\r\n[数据导入]可直接将啸龙软件装箱单中的数据导入并回填预录界面中的数据而不需输入，然后点击<导入计算>按钮完成数据整理，然后可以保存并进行发送。";
            msg += "\r\n\r\n[数据导出]可将预录界面中的数据进行导出，然后在其他相关工具中打印小票或导入其他EDI。";

            MessageBox.Show(msg, "【EDI管理工具】使用说明");
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            webBrowser.Navigate("http://www.tellarel.example"); 
        }

        /// <summary>
        /// One-click login. It copies the first two lines of password.txt into the login form's
        /// user and password fields, then clicks the login button.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            bool fe = System.IO.File.Exists("password.txt");
            
            if (!fe)
            {                
                MessageBox.Show("密码文件不存在.");
                return;
            }

            // If any of the three login elements is missing, for example when the login page is
            // not displayed, the method returns without a message.
            HtmlElement blogin = webBrowser.Document.All["btnLogin"];
            HtmlElement username = webBrowser.Document.All["userid"];
            HtmlElement password = webBrowser.Document.All["password"];
            fe = username != null && password != null && blogin != null;
            if (fe == false) 
                return;

            // Encoding.Default reads the file in the system's ANSI code page. The first line is
            // taken as the user id and the second as the password. A file with fewer than two
            // lines gives null and shows the error below.
            System.IO.StreamReader sr = new
            System.IO.StreamReader("password.txt", System.Text.Encoding.Default);
            string userid = sr.ReadLine();
            string paswd = sr.ReadLine();    
 
            sr.Close(); 
            fe = userid != null && paswd != null;

            if (!fe)
            {
                MessageBox.Show("密码文件不正确.");
                return;
            }

            username.SetAttribute("value", userid);
            password.SetAttribute("value", paswd);
            // Clicking the button through InvokeMember runs the page's own submit handling, as a
            // manual click would.
            blogin.InvokeMember("click");
        }

        /// <summary>
        /// Builds the receipt text from the loaded pre-entry form in this order: berth, container,
        /// vessel and voyage, then main-bill fields, then each split bill, then dangerous-goods and
        /// total fields, then the footer. Most elements are read without a null check, so the form
        /// must be fully loaded. When lbreg is false, container, seal and bill numbers are masked.
        /// </summary>
        private string ediprninfo()
        {
            string msg ="";

            int li_cnt = 0;
            HtmlElement e ;
            HtmlElement eo;

            string ls_vname;
            string ls_vvoy;
            string ls_ctno;
            string ls_sealno;
            string ls_cuscode;
            string ls_calcode;
            string ls_calport;
            string ls_ctnsize;
            string ls_ctnoperCode;
            string ls_cargdes;
            string ls_measure;
            string ls_weight;
            string ls_pack;
            string ls_dlv_code;
            string ls_dlv;
            string ls_blno;
			string ls_temp;
            

            int i, j;

            // berth is a select element. Its value is an option value, so the loop looks for the
            // option with the same value and uses that option's visible text for the receipt.
            HtmlElement berthe = webBrowser.Document.GetElementById("berth");
            ls_port = berthe.GetAttribute("value");

            li_cnt = berthe.GetElementsByTagName("option").Count;
            for (i = 0; i < li_cnt; i++)
            {
                e = berthe.GetElementsByTagName("option")[i];
                ls_temp = e.GetAttribute("value");
                if (ls_temp.Equals(ls_port))
                    ls_port = e.InnerText ;
            }

            //保存值
            ls_port = "\r\n进箱码头：" + ls_port;


            HtmlElement lble = webBrowser.Document.GetElementById("call_code");
            ls_calcode = lble.GetAttribute("value");

            lble = webBrowser.Document.GetElementById("vslname");
            ls_vname = "\r\n  船名：" + lble.GetAttribute("value");
            lble = webBrowser.Document.GetElementById("voyage");
            ls_vvoy = "\r\n  航次：" + lble.GetAttribute("value");

            lble = webBrowser.Document.GetElementById("ctno");
            ls_ctno = lble.GetAttribute("value");
            // Unregistered masking keeps four characters. For example, "ABCU1234567" becomes
            // "ABCU******"; a value of four characters or fewer becomes empty.
            if (!lbreg)
            {
                if (ls_ctno.Length > 3) ls_ctno = ls_ctno.Substring(0, 4) + "******"; else ls_ctno = "";
            }
            ls_ctno = "\r\n箱号：" + ls_ctno; 

            msg = "ID="+gs_pid + "\r\n" + ls_port + ls_ctno + ls_vname + ls_vvoy;

            lble = webBrowser.Document.GetElementById("sealNoNum");
            ls_sealno = lble.GetAttribute("value");
            if (!lbreg)
            {
                if (ls_sealno.Length > 3) ls_sealno = ls_sealno.Substring(0, 4) + "******"; else ls_sealno = ""; 
            }
            ls_sealno = "\r\n 封志号：" + ls_sealno;

            lble = webBrowser.Document.GetElementById("customsCode");
            ls_cuscode = "\r\n 海关代码：" + lble.GetAttribute("value");

            lble = webBrowser.Document.GetElementById("call_port");
            ls_calport = lble.GetAttribute("value");
            lble = webBrowser.Document.GetElementById("ctnType");
            ls_ctnsize = "\r\n  箱型尺寸：" + lble.GetAttribute("value");

            lble = webBrowser.Document.GetElementById("ctnoperCode");
            ls_ctnoperCode = lble.GetAttribute("value");
            lble = webBrowser.Document.GetElementById("ctnoper");

            // ctnoper is the only element here read with a null check. Without it, only the label
            // with an empty value is printed.
            if (lble != null)
                ls_ctnoperCode = "\r\n  箱经营人代码/全称：" + ls_ctnoperCode + "/" + lble.GetAttribute("value");
            else
                ls_ctnoperCode = "\r\n  箱经营人代码/全称：";

            msg = msg + ls_cuscode + ls_sealno + ls_ctnsize + ls_shag
                + ls_ctnoperCode + "\r\n  卸货港代码/全称：" + ls_calcode + "/" + ls_calport;

            lble = webBrowser.Document.GetElementById("cargoDes");
            ls_cargdes = "\r\n  货物描述：" + lble.GetAttribute("value");

            lble = webBrowser.Document.GetElementById("measures");
            ls_measure = "\r\n  尺码：" + lble.GetAttribute("value");

            lble = webBrowser.Document.GetElementById("cargo_weight");
            ls_weight = "\r\n  货重：" + lble.GetAttribute("value");

            lble = webBrowser.Document.GetElementById("packno");
            ls_pack = "\r\n  件数：" + lble.GetAttribute("value");

            lble = webBrowser.Document.GetElementById("dlver_Place_code");
            ls_dlv_code = lble.GetAttribute("value");
            lble = webBrowser.Document.GetElementById("dlver_Place");
            ls_dlv = lble.GetAttribute("value");
            ls_dlv = "\r\n  交货地代码/全称：" + ls_dlv_code + "/" + ls_dlv;

            lble = webBrowser.Document.GetElementById("blno");
            ls_blno = lble.GetAttribute("value");
            if (!lbreg)
            {
                if (ls_blno.Length > 3) ls_blno = ls_blno.Substring(0, 4) + "******"; else ls_blno = ""; 
            }
            ls_blno = "\r\n\r\n提单号：" + ls_blno;


            //主票
            msg = msg + ls_blno + ls_dlv + ls_pack + ls_weight + ls_measure + ls_cargdes;

            //分票
            int ll_sum ;
            string ls_biln="",ls_blnm="";
            HtmlElement eo1 = null;

            // Split bills are found by position. Each row has a TD with an image whose alt text is
            // the delete label, and the row's fields follow in the next TDs. After a match, j is
            // advanced past the cells it reads, so the outer loop resumes after that row.
            ll_sum = webBrowser.Document.GetElementsByTagName("TD").Count;
            for (j = 0; j < ll_sum; j++)
            {
                eo = webBrowser.Document.GetElementsByTagName("TD")[j];

                //从tr中找一列
                if (eo.GetElementsByTagName("IMG").Count > 0)
                {
                    if (eo.GetElementsByTagName("IMG")[0].GetAttribute("alt") == "删除")
                    {
                        //已填写的分单信息
                        eo1 = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        ls_biln = eo1.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        if (!lbreg)
                        {
                            // Split-bill numbers keep two characters when unregistered. For
                            // example, "SH123456" becomes "SH******", and two characters or fewer
                            // become "**".
                            if (ls_biln.Length > 2) ls_biln = ls_biln.Substring(0, 2) + "******"; else ls_biln = "**";
                        }

                        ls_blnm = ls_blnm + "\r\n\r\n提单号：" + ls_biln;
                        // Next are the delivery-place code and name cells, printed as "code/name".
                        eo1 = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        ls_biln = eo1.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        ls_blnm = ls_blnm + "\r\n  交货地代码/全称：" + ls_biln + "/";
                        eo1 = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        ls_biln = eo1.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        ls_blnm = ls_blnm + ls_biln;
                        // Skips the cell after the delivery-place name; SetSbillInfo writes the
                        // row ordinal there.
                        j++;
                        eo1 = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        ls_biln = eo1.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        ls_blnm = ls_blnm + "\r\n  件数：" + ls_biln;


                        // Skips the two package cells, code and name, to reach the weight cell.
                        j++;
                        j++; //包装代码+名称

                        //货重
                        eo1 = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        ls_biln = eo1.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        ls_blnm = ls_blnm + "\r\n  货重：" + ls_biln;

                        //尺码
                        eo1 = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        ls_biln = eo1.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        ls_blnm = ls_blnm + "\r\n  尺码：" + ls_biln;

                        //货物描述
                        eo1 = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        ls_biln = eo1.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        ls_blnm = ls_blnm + "\r\n  货物描述：" + ls_biln;

                    }
                }
            }
            msg = msg + ls_blnm ;

            //特殊信息
            string li_temp,ls_tempset;
 
            
            li_temp="";
            ls_tempset="";
            HtmlElement tue ;
            // When a reefer temperature is set, the unit depends on the raw HTML of tempId:
            // CHECKED anywhere in it means Celsius, otherwise Fahrenheit. An empty temperature
            // prints no unit.
            tue= webBrowser.Document.GetElementById("tempSet");
            ls_tempset = tue.GetAttribute("value");
            li_temp = "\r\n\r\n冷藏温度："+ls_tempset;
            if (ls_tempset.Length > 0)
            {
                tue= webBrowser.Document.GetElementById("tempId");
                ls_tempset = tue.OuterHtml;
                if (ls_tempset.Contains("CHECKED"))
                    li_temp += " 摄氏度"; 
                else
                    li_temp += " 华氏度"; 
            }
            msg = msg + li_temp;


            li_temp="";
            tue= webBrowser.Document.GetElementById("dclass");
            li_temp="\r\n危险品等级："+tue.GetAttribute("value");
            msg = msg + li_temp;


             li_temp="";
            tue= webBrowser.Document.GetElementById("dpage");
            li_temp="\r\n危规页码："+tue.GetAttribute("value");
            msg = msg + li_temp;


             li_temp="";
            tue= webBrowser.Document.GetElementById("undg_No");
            li_temp="\r\n联合国编号："+tue.GetAttribute("value");
            msg = msg + li_temp;

            tue= webBrowser.Document.GetElementById("flashPoint");
            li_temp="\r\n闪点："+tue.GetAttribute("value");
            msg = msg + li_temp;
            
            tue= webBrowser.Document.GetElementById("total_cargo_weight");
            string ls_totweight="\r\n总货重："+tue.GetAttribute("value");
            tue= webBrowser.Document.GetElementById("total_packno");
            string ls_totpack="\r\n\r\n总件数："+tue.GetAttribute("value");
            tue= webBrowser.Document.GetElementById("total_measures");
            string ls_totmeasure="\r\n总尺码："+tue.GetAttribute("value");

            tue= webBrowser.Document.GetElementById("tare_weight");
            string ls_tareweight="\r\n皮重："+tue.GetAttribute("value");
            tue= webBrowser.Document.GetElementById("gross_weight");
            string ls_grossweight="\r\n总重："+tue.GetAttribute("value");

            msg = msg + ls_totpack + ls_totweight + ls_totmeasure + ls_tareweight + ls_grossweight;

            // The footer adds the location and phone from edi.xml, with the phone already masked
            // when unregistered, plus the current date and time in the machine's long formats.
            msg = msg + "\r\n\r\n机器码：A\r\n预录点名称：" + lsr_loc + "/" + lsr_phone + 
            "\r\n预录时间："+System.DateTime.Now.ToLongDateString() +" "+System.DateTime.Now.ToLongTimeString()+
            "\r\n\r\n请仔细核对，离柜后概不负责。\r\n\r\n【啸龙软件】WWW.TELLAREL.EXAMPLE 提供支持";

            return msg;
            
        }
        /// <summary>
        /// Shows the same receipt as printing in a message box, with a header block that the header
        /// itself says is not printed.
        /// </summary>
        private void btn_view_Click(object sender, EventArgs e)
        {
            string msg="";

            string tmph;
            tmph = "    === EDI小票信息预览 ===\r\n             【啸龙软件】";
            tmph +="\r\n         www.tellarel.example\r\n联系电话：13900000000\r\n" +
                "(打印时以上信息将不显示)\r\n\r\n";

            // This uses webBrowser.Document without the null check that btn_prn_Click has.
            HtmlElement v = webBrowser.Document.GetElementById("vslname");
            if (v == null)
            {
                MessageBox.Show("用户未进入EDI预录界面或预录信息不全.", "提示");
                return;
            } 
            msg = tmph + ediprninfo();
            MessageBox.Show(msg, "EDI小票信息");

        }

        private void button1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens wediprn.Form2 modelessly; this form's state is not changed.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            wediprn.Form2 r = new wediprn.Form2();
            r.Show(); 
        }

        private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {

        }

        private void button1_Click_1(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// POSTs a form-urlencoded body encoded as GB2312 and returns the response body decoded as
        /// GB2312. ContentLength is taken from the same encoding's byte count, so the header
        /// matches the bytes the StreamWriter writes.
        /// </summary>
        public string SendDataByPost(string Url, string postDataStr)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url);
            // An empty container means no cookies have been received yet. A fresh container is
            // attached and kept in the field, so the next call sends whatever this response sets.
            if (cookie.Count == 0)
            {
                //第一次请求
                request.CookieContainer = new System.Net.CookieContainer();
                cookie = request.CookieContainer;
                //第一次请求一定要让Cookie容器初始化
            }
            else
                request.CookieContainer = cookie;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";
            request.ContentLength = System.Text.Encoding.GetEncoding("gb2312").GetByteCount(postDataStr);
            Stream myRequestStream = request.GetRequestStream();
            StreamWriter myStreamWriter = new StreamWriter(myRequestStream, System.Text.Encoding.GetEncoding("gb2312"));
            myStreamWriter.Write(postDataStr);
            myStreamWriter.Close();
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();
            Stream myResponseStream = response.GetResponseStream();
            StreamReader myStreamReader = new StreamReader(myResponseStream, System.Text.Encoding.GetEncoding("gb2312"));
            string retString = myStreamReader.ReadToEnd();
            myStreamReader.Close();
            myResponseStream.Close();
            return retString;
        }

        /// <summary>
        /// Imports one container into the pre-entry form. It picks a file, counts its lines to
        /// decide how many split-bill rows to add, then fills the main line, the first bill line
        /// and each further line in that order.
        /// </summary>
        private void btnDatImp_Click(object sender, EventArgs e)
        {
            System.IO.StreamReader sr;
            string impline;
            string impfile;

            HtmlElement v = null;
            v = webBrowser.Document.GetElementById("vslname"); 
            if (v == null)
            {
                MessageBox.Show("用户未进入EDI预录界面或预录信息不全.", "提示");
                return;
            }
            // A cancelled dialog returns an empty string. In that case the import falls back to
            // edi.imp in the working directory, and OpenText throws if that file is absent.
            impfile = GetFileName();
            if (impfile.Length == 0) impfile = "edi.imp";

            int li_bill = -1;

            // Counts the file's lines. For a file of N lines, the loop runs N times, so li_bill
            // ends at N - 1. The next step makes it N - 2, the number of split-bill lines after
            // the main line and the first bill line. For example, four lines give two split bills.
            sr = System.IO.File.OpenText(impfile);
            impline = sr.ReadLine();
            //找分票
            while (impline != null)
            {
                impline = sr.ReadLine();
                li_bill++;
            }
            sr.Close();

            li_bill= li_bill - 1;

            // Split-bill rows are added only when there is at least one extra bill line. With the
            // main line and first bill line alone, li_bill is 0 and the page is left as it is.
            if (li_bill > 0)
            {
                v = webBrowser.Document.GetElementById("ctnStau");
                // Sets the ctnStau field to the fixed value 7 before rows are added.
                v.SetAttribute("value", "7"); // 装卸方式

                //增加分票
                int i, j, icn;
                icn = webBrowser.Document.GetElementsByTagName("IMG").Count;
                if (icn > 0)
                {
                    // Each image whose alt text is the add label is clicked li_bill times, which
                    // creates the split-bill rows that SetSbillInfo later fills by position. The
                    // image count is taken before clicking, so images added by the clicks are not
                    // visited.
                    for (i = 0; i < icn; i++)
                    {
                        v = webBrowser.Document.GetElementsByTagName("IMG")[i];
                        if (v.GetAttribute("alt") == "增加")
                        {
                            for (j = 0; j < li_bill; j++) v.InvokeMember("onclick");
                        }
                    }

                }
            }

            //写值

            int ls_ln;
            ls_ln = 0;

            sr = new System.IO.StreamReader(impfile, System.Text.Encoding.Default);
            try
            {
                impline = sr.ReadLine();
                SetMainInfo(impline);
                impline = sr.ReadLine();
                SetFbillInfo(impline);

                impline = sr.ReadLine();
                while (impline != null)
                {
                    ls_ln++;
                    SetSbillInfo(impline, ls_ln);
                    impline = sr.ReadLine();
                }
            }
            finally
            {
                sr.Close();
            }

        }

        /// <summary>
        /// Parses one comma-separated bill line in this order: bill number, delivery place,
        /// packages, weight, measure, package code, cargo description, mark. It writes these into
        /// the main-bill fields. Each step cuts the text before the next comma and keeps the rest,
        /// so "B1,SHA,10,..." gives "B1" and leaves "SHA,10,...".
        /// </summary>
        public void SetFbillInfo(string ls) 
        {
            int ll_pos=0, ll_len=0;
          
            string li_blno = "", li_pack="",li_weight="",li_meas="",li_pccode="",li_mark="",li_ctdes="",li_dlver="";
                

            // If the line has fewer than seven commas, IndexOf returns -1 and Substring throws
            // ArgumentOutOfRangeException; a null line throws at IndexOf.
            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_blno = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);
           
            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_dlver = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_pack= ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_weight = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_meas = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_pccode = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_ctdes = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            // The mark takes everything after the seventh comma, so commas inside the mark
            // survive. An exported line ends in N/M, which lands here.
            li_mark = ls.Substring(ll_pos, ll_len);

            HtmlElement eo = null;
            eo = webBrowser.Document.GetElementById("blno");

            bool fe ;
            fe = lbreg;
            if (!fe)
            {
                // Unregistered imports keep two characters. For example, "SH123456" becomes
                // "SH******".
                if (li_blno.Length > 2) li_blno = li_blno.Substring(0, 2) + "******"; else li_blno = "**";
            }
            eo.SetAttribute("value", li_blno);

            eo = webBrowser.Document.GetElementById("cargoDes");
            eo.SetAttribute("value", li_ctdes);

            eo = webBrowser.Document.GetElementById("measures");
            eo.SetAttribute("value", li_meas);

            eo = webBrowser.Document.GetElementById("cargo_weight");
            eo.SetAttribute("value", li_weight);

            eo = webBrowser.Document.GetElementById("packno");
            eo.SetAttribute("value", li_pack);

            // The main bill is always given cargo sequence 1; split bills get their own ordinal in
            // SetSbillInfo.
            eo = webBrowser.Document.GetElementById("cargo_seq");
            eo.SetAttribute("value", "1");

            // 麦头
            eo = webBrowser.Document.GetElementById("mark");
            eo.SetAttribute("value", li_mark);

            eo = webBrowser.Document.GetElementById("packType");
            eo.SetAttribute("value", li_pccode);

            //交货港
            eo = webBrowser.Document.GetElementById("dlver_Place");
            eo.SetAttribute("value", li_dlver);

            eo = webBrowser.Document.GetElementById("dlver_Place_code");
            // The code field takes the first three characters of the delivery place. For example,
            // "SHANGHAI" gives code "SHA"; shorter values are copied as they are.
            fe = (li_dlver.Length < 3);
            if (!fe)
                eo.SetAttribute("value", li_dlver.Substring(0, 3));
            else
                eo.SetAttribute("value", li_dlver);
         
            return;
         
        
        }
        /// <summary>
        /// Parses the colon-separated main line in this order: vessel, voyage, container, seal,
        /// size, one field that is read but not written to the page, operator, call code, call
        /// name, tare weight, and an optional berth. It writes these to the form and to the side
        /// labels. Call code, call name and berth are also kept in the shared fields for
        /// button4_Click.
        /// </summary>
        public void SetMainInfo(string ls) 
        {
            int ll_pos=0, ll_len=0;
          
            string li_vname, li_voyage, li_ctno,li_seal,li_ctsize,li_shag,li_tare,li_ctoper;
           

            // Same cut-and-keep parsing as SetFbillInfo, on colons. For "V1:001:..." the vessel is
            // "V1" and parsing continues on "001:...". A missing colon before the tare field makes
            // Substring throw.
            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_vname = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);
           
            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_voyage = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_ctno= ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_seal = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_ctsize= ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_shag= ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_ctoper= ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            ls_callcode = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            ls_callname = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(":", 0);
            ll_len = ls.Length;
            // The berth is optional. With no further colon, IndexOf gives -1, so ll_len = length -
            // (-1) - 1 = length and the whole remainder becomes the tare weight. For example,
            // "2200" gives tare 2200 and an empty berth.
            if (ll_pos >= 0)
            {
                ll_len = ll_len - ll_pos - 1;
                li_tare = ls.Substring(0, ll_pos);
                ll_pos = ll_pos + 1;
                ls_port = ls.Substring(ll_pos, ll_len);
            }
            else
            {
                ll_len = ll_len - ll_pos - 1;
                li_tare = ls.Substring(0, ll_len);
                ls_port = "";
            }

            HtmlElement eo=null;
           
            eo = webBrowser.Document.GetElementById("vslname");
            eo.SetAttribute("value", li_vname);
            // The vessel, voyage and operator are echoed to the labels beside the browser so the
            // user can see what was imported.
            lbVess.Text  = li_vname;

            eo = webBrowser.Document.GetElementById("voyage");
            eo.SetAttribute("value", li_voyage);
            lbVoy.Text = li_voyage;

            eo = webBrowser.Document.GetElementById("ctno");
            bool fe ;
            fe = lbreg;
            if (!fe)
            {
                if (li_ctno.Length >2) li_ctno = li_ctno.Substring(0, 2) + "******"; else li_ctno = "**";
            }
            eo.SetAttribute("value", li_ctno);

            // The seal is written to sealNoNumT, while the receipt and export read sealNoNum.
            eo = webBrowser.Document.GetElementById("sealNoNumT");
            fe = lbreg;
            if (!fe)
            {
                if (li_seal.Length >2) li_seal = li_seal.Substring(0, 2) + "******"; else li_seal = "**";
            }

            eo.SetAttribute("value", li_seal);
            
            eo = webBrowser.Document.GetElementById("ctnType");
            eo.SetAttribute("value", li_ctsize);

            eo = webBrowser.Document.GetElementById("ctnoperCode");
            eo.SetAttribute("value", li_ctoper);
            lbOper.Text = li_ctoper;



            eo = webBrowser.Document.GetElementById("call_code");
            eo.SetAttribute("value", ls_callcode);

            eo = webBrowser.Document.GetElementById("call_port");
            eo.SetAttribute("value", ls_callname);

            eo = webBrowser.Document.GetElementById("tare_weight");
            eo.SetAttribute("value", li_tare);

            eo = webBrowser.Document.GetElementById("berth");
            // Setting berth to a value selects the option with that value, if the select has one.
            eo.SetAttribute("value", ls_port);

            return;
         
        
        }
        /// <summary>
        /// Fills the i-th split-bill row (1-based) from a comma-separated line, in the same field
        /// order as SetFbillInfo. It counts delete-image cells until the count reaches i, then
        /// writes the following TDs in column order. Rows must already exist, which btnDatImp_Click
        /// arranges by clicking the add image first.
        /// </summary>
        public void SetSbillInfo(string ls,int i) 
        {
            int ll_pos=0, ll_len=0;
          
            string li_blno = "", li_pack="",li_weight="",li_meas="",li_pccode="",li_mark="",li_ctdes="",li_dlver="";
                

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_blno = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);
           
            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_dlver = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_pack= ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_weight = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_meas = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_pccode = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            ls = ls.Substring(ll_pos, ll_len);

            ll_pos = ls.IndexOf(",", 0);
            ll_len = ls.Length;
            ll_len = ll_len - ll_pos - 1;
            li_ctdes = ls.Substring(0, ll_pos);
            ll_pos = ll_pos + 1;
            li_mark = ls.Substring(ll_pos, ll_len);

             int icn,  j;
            icn = 0;

            icn = webBrowser.Document.GetElementsByTagName("TD").Count;

            HtmlElement eo=null;
            int count=0;
            for (j = 0; j < icn; j++)
            {
                eo = webBrowser.Document.GetElementsByTagName("TD")[j];
                
                //从tr中找一列
                if (eo.GetElementsByTagName("IMG").Count > 0)
                {
                    if (eo.GetElementsByTagName("IMG")[0].GetAttribute("alt") == "删除")
                    {
                        count++;
                        // Only the matching row is written, but the loop keeps scanning the
                        // remaining cells.
                        if (count == i)
                        {

                            //分单信息私密处理

                            if (!lbreg)
                            {
                                if (li_blno.Length > 2) li_blno = li_blno.Substring(0, 2) + "******"; else li_blno = "**";
                            }

                            //提单号
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_blno);
                            


                            //交货地代码
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            // As in the main bill, the code column gets the first three characters
                            // of the delivery place, and the name column gets the full text.
                            if (li_dlver.Length >= 3)
                                eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_dlver.Substring(0,3));
                            else
                                eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_dlver);

                            //交货地
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_dlver);


                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            // This column receives the row ordinal, for example "2" for the second
                            // split bill.
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", count.ToString());

                            //件数
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_pack);
                            // Blur and then focus fire the page's handlers on the package count,
                            // as if the user had edited and left the field. j++ then skips the
                            // following cell.
                            eo.GetElementsByTagName("INPUT")[0].InvokeMember("blur");
                            eo.GetElementsByTagName("INPUT")[0].InvokeMember("focus");
                            j++;

                            //包装 BX CT
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_pccode);
                            
                            
                            //货重
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_weight);

                            //尺码 N/M
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_meas);

                            //货物描述
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_ctdes);

                            //麦头
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            eo.GetElementsByTagName("INPUT")[0].SetAttribute("value", li_mark);
 

                        }// i循环控制
                    }// 如果是删除
                }//如果找到TD中的IMG
            }//所有TD计数
         
        }
        /// <summary>
        /// Registered-only follow-up to an import. It restores call code, call name and berth from
        /// the fields SetMainInfo saved, then blurs and refocuses the measure, weight and package
        /// inputs so handlers the page attaches to those events run. Measure is triggered first and
        /// again at the end.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            HtmlElement v = null;
            v = webBrowser.Document.GetElementById("vslname");
            if (v == null)
            {
                MessageBox.Show("用户未进入EDI预录界面或预录信息不全.", "提示");
                return;
            }

            bool fe;
            fe=lbreg;
            if (!fe)
            {
                MessageBox.Show("如要使用此功能,请进行注册.");
                return;
            }

            v = webBrowser.Document.GetElementById("call_code");
            v.SetAttribute("value", ls_callcode);

            v = webBrowser.Document.GetElementById("call_port");
            v.SetAttribute("value", ls_callname);

            v = webBrowser.Document.GetElementById("berth");
            v.SetAttribute("value", ls_port);

            v = webBrowser.Document.GetElementById("measures");
            v.InvokeMember("blur");
            v.InvokeMember("focus");
            v = webBrowser.Document.GetElementById("cargo_weight");
            v.InvokeMember("blur");
            v.InvokeMember("focus");
            v = webBrowser.Document.GetElementById("packno");
            v.InvokeMember("blur");
            v.InvokeMember("focus");

            v = webBrowser.Document.GetElementById("measures");
            v.InvokeMember("blur");
            v.InvokeMember("focus");
        }

         
        /// <summary>
        /// Hidden by default. It shows the outer HTML of the page's active element. The selection
        /// range is fetched but only the active element is displayed.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            string str;

            mshtml.IHTMLDocument2 doc = (mshtml.IHTMLDocument2)webBrowser.Document.DomDocument;
            mshtml.IHTMLTxtRange txtRange = doc.selection.createRange() as mshtml.IHTMLTxtRange;
            str  =  txtRange.htmlText;
            MessageBox.Show(doc.activeElement.outerHTML);
            
        }

        /// <summary>
        /// Builds export text in the same shapes the import reads: a colon-separated main line
        /// ending in the berth, a comma-separated main-bill line ending in N/M, then one
        /// comma-separated line per split bill. A file written here can therefore be loaded again
        /// by btnDatImp_Click.
        /// </summary>
        private string ediexpinfo()
        {
            string msg;
            msg = "";
            string ls_callcode, ls_callname, ls_vessel, ls_voyage, ls_ctno, ls_sealno, ls_ctnsize, ls_ctnoperCode, ls_tareWeight;
            string ls_port, ls_finaldest, ls_cargodes, ls_measure, ls_weight, ls_packno, ls_dlverplace, ls_package, ls_blno;
            int j;
            
            HtmlElement eo;
            //主票信息

            HtmlElement v = webBrowser.Document.GetElementById("call_code");
            ls_callcode= v.GetAttribute("value");

             v = webBrowser.Document.GetElementById("call_port");
            ls_callname = v.GetAttribute("value");

             v = webBrowser.Document.GetElementById("finalDestination");
            ls_finaldest = v.GetAttribute("value");

            v = webBrowser.Document.GetElementById("berth");
            ls_port = v.GetAttribute("value");


             v = webBrowser.Document.GetElementById("vslname"); 
            ls_vessel = v.GetAttribute("value");

            v = webBrowser.Document.GetElementById("voyage");
            ls_voyage =v.GetAttribute("value");

            v = webBrowser.Document.GetElementById("ctno");
            ls_ctno = v.GetAttribute("value");
            bool fe;
            fe = lbreg;
            // Export masking keeps four characters, unlike import masking, which keeps two.
            if (!fe)
            {
                if (ls_ctno.Length > 3) ls_ctno = ls_ctno.Substring(0, 4) + "******"; else ls_ctno = ""; 
            }

            v = webBrowser.Document.GetElementById("sealNoNum");
            ls_sealno = v.GetAttribute("value");
            fe = lbreg;
            if (!fe)
            {
                if (ls_sealno.Length > 3) ls_sealno = ls_sealno.Substring(0, 4) + "******"; else ls_sealno = ""; 
            }

            v = webBrowser.Document.GetElementById("ctnType");
            ls_ctnsize = v.GetAttribute("value");


            v = webBrowser.Document.GetElementById("ctnoperCode");
            ls_ctnoperCode = v.GetAttribute("value");

            v = webBrowser.Document.GetElementById("tare_weight");
            ls_tareWeight = v.GetAttribute("value");

            // The field order matches SetMainInfo: vessel, voyage, container, seal, size, ls_shag,
            // operator, call code, call name, tare, berth.
            msg = ls_vessel+ ":" + ls_voyage+ ":" + ls_ctno+ ":"+ ls_sealno;

            msg = msg+ ":" + ls_ctnsize+ ":"+ ls_shag+ ":"+ ls_ctnoperCode + ":"+ls_callcode+ ":"+
            ls_callname+":"+ls_tareWeight+":" + ls_port+"\r\n";

            //分票
            v = webBrowser.Document.GetElementById("call_port");
            ls_dlverplace = v.GetAttribute("value");

            // The package falls back to pack_tcode when packType is empty, and the delivery place
            // below falls back to its code field, so each export slot gets whichever of the pair
            // has a value.
            v = webBrowser.Document.GetElementById("packType");
            ls_package = v.GetAttribute("value");
            fe = (ls_package.Length == 0);
            if (fe)
            {
                v = webBrowser.Document.GetElementById("pack_tcode");
                ls_package = v.GetAttribute("value");
            }
            
            v = webBrowser.Document.GetElementById("cargoDes");
            ls_cargodes = v.GetAttribute("value");

            v = webBrowser.Document.GetElementById("measures");
            ls_measure = v.GetAttribute("value");

            v = webBrowser.Document.GetElementById("cargo_weight");
            ls_weight = v.GetAttribute("value");

            v = webBrowser.Document.GetElementById("packno");
            ls_packno = v.GetAttribute("value");



            v = webBrowser.Document.GetElementById("dlver_Place");
            ls_dlverplace = v.GetAttribute("value");
            fe = (ls_dlverplace.Length == 0);
            if (fe)
            {
                v = webBrowser.Document.GetElementById("dlver_Place_code");
                ls_dlverplace = v.GetAttribute("value");
            }
           
            v = webBrowser.Document.GetElementById("blno");
            ls_blno = v.GetAttribute("value");
            fe = lbreg;
            if (!fe)
            {
                if (ls_blno.Length > 3) ls_blno = ls_blno.Substring(0, 4) + "******"; else ls_blno = ""; 
            }

            // The mark slot is always written as N/M. The field order matches SetFbillInfo, so N/M
            // becomes the mark on import.
            msg = msg+ls_blno+ ","+ls_dlverplace+ ","+ls_packno + ","+ls_weight+ ","+ls_measure+ ","+ls_package+ ","+ls_cargodes+ ",N/M"+"\r\n";




            
            int ll_sum=0;


            v = null;
            
            string impline="",impbln="";
            
            
            ll_sum = webBrowser.Document.GetElementsByTagName("TD").Count;

            for (j = 0; j < ll_sum; j++)
            {
                eo = webBrowser.Document.GetElementsByTagName("TD")[j];
                
                //从tr中找一列
                if (eo.GetElementsByTagName("IMG").Count > 0)
                {
                    if (eo.GetElementsByTagName("IMG")[0].GetAttribute("alt") == "删除")
                    {
                        //已填写的分单信息
                        eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        impline = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        fe = lbreg;
                        if (!fe)
                        {
                            if (impline.Length > 2) impline = impline.Substring(0, 2) + "******"; else impline = "**";
                        }
                        impbln = impbln + impline + ",";
                        // For each split bill the delivery place is taken from the code cell, or
                        // from the name cell when the code is empty. Either branch leaves j on the
                        // name cell, keeping the later column offsets aligned.
                        eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        impline = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        fe = (impline.Length==0);
                        if (fe)
                        {
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            impline = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        }
                        else
                            j++;
                        impbln = impbln + impline + ",";
                        // Skips the ordinal cell to reach the package count.
                        j++;
                        eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        impline = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        impbln = impbln + impline + ",";

                        
                        // The package is again the code or the name cell, whichever is non-empty.
                        // It is held back and written just before the description, so the line
                        // keeps the import order: bill, delivery, packages, weight, measure,
                        // package, description, N/M.
                        eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        ls_package = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        fe = (ls_package.Length==0);
                        if (fe)
                        {
                            eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                            ls_package = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        }
                        else
                            j++;

                        
                        
                        eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        impline = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        impbln = impbln + impline + ",";

                        
                        eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        impline = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        impbln = impbln + impline + ",";

                        
                        eo = webBrowser.Document.GetElementsByTagName("TD")[++j];
                        impline = eo.GetElementsByTagName("INPUT")[0].GetAttribute("value");
                        impbln = impbln + ls_package + ",";
                        impbln=impbln + impline + ",N/M\r\n";



                    }
                }
            }
            msg = msg + impbln;

            return (msg);
        }

        /// <summary>
        /// Exports the current form to a GB2312 file named from ExpDrv, the container number and
        /// ".exp". FileMode.Create overwrites an existing file of that name. The file name uses the
        /// unmasked container value even when the content inside is masked.
        /// </summary>
        private void btnDatExp_Click(object sender, EventArgs e)
        {
            string msg,expfile;
            string sn;
            msg = "";
            expfile = ls_expdrv ;
            HtmlElement v = webBrowser.Document.GetElementById("ctno");
            // Only ctno is checked here; ediexpinfo reads many more elements without null checks.
            if (v == null)
            {
                MessageBox.Show("用户未进入EDI预录界面或预录信息不全.", "提示");
                return;
            }
            sn = v.GetAttribute("value"); 
            msg = ediexpinfo();

            expfile = ls_expdrv + sn + ".exp";
            FileStream fs1 = new FileStream(expfile, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs1,Encoding.GetEncoding("GB2312"));  

            //开始写入 

            sw.Write(msg); 

            //清空缓冲区 

            sw.Flush(); 

            //关闭流 

            sw.Close(); 

            fs1.Close();
            msg = expfile + "文件导出完成.";
            MessageBox.Show(msg);
        }


        /// <summary>
        /// Shows an open dialog filtered to .imp files, starting in ImpDrv. It returns the chosen
        /// path, or an empty string when the user cancels, which callers treat as "use the default
        /// file".
        /// </summary>
        public string GetFileName()
        {
            string file;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            openFileDialog1.InitialDirectory = ls_impdrv;
            openFileDialog1.Filter = "EDI files (*.imp)|*.imp";
            openFileDialog1.FilterIndex = 1;
            openFileDialog1.RestoreDirectory = true;
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                file = openFileDialog1.FileName;
                return file;
            }
            return "";
            
        }

    }
}
