/*
 * Drives frm_main's entry page through App: each test starts a fresh form in its own temporary
 * folder, clicks buttons by name, and checks either the dialog texts that Click returns or the
 * input values read back from the loaded page. btn_input must open the entry page first, because
 * the view, export and print buttons otherwise answer only with NotOnEntryPage. Import tests put
 * edi.imp in the current folder before clicking btnDatImp. The export test chains three App
 * instances and hands the exported bytes to a fresh import.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

public class PageTests
{
    /// <summary>
    /// The single dialog text that the view, export and print buttons show while the entry page has
    /// not been opened.
    /// </summary>
    const string NotOnEntryPage = "用户未进入EDI预录界面或预录信息不全.";
    // main line, first bill, two sub-bills
    const string Imp = "中远之星:FA123E:CBHU1234567:SL998877:40HC::COSCO:USLAX:洛杉矶:3800:WGQ4\r\n"
        + "HBL001,洛杉矶,100,5000,20,CT,机械零件,N/M\r\n"
        + "HBL002,LAX,40,2000,8,CT,玩具,N/M\r\n"
        + "HBL003,LAX,60,3000,12,BX,鞋,N/M\r\n";
    /// <summary>
    /// The main-line input ids that the round-trip test reads before export and after re-import;
    /// the arrays are compared position by position, so the order matters.
    /// </summary>
    static readonly string[] MainIds = { "vslname", "voyage", "ctno", "ctnType", "ctnoperCode", "call_code", "call_port",
        "tare_weight", "berth", "blno", "dlver_Place", "dlver_Place_code", "packno", "cargo_weight", "measures", "packType", "cargoDes", "mark" };

    /// <summary>
    /// App's constructor has made its folder current, so the relative edi.imp lands there; GB2312
    /// is the encoding the import is expected to read, and an empty text gives an empty file that a
    /// later write can replace.
    /// </summary>
    static App AtEntryPage(string imp)
    {
        App app = new App();
        File.WriteAllText("edi.imp", imp, Encoding.GetEncoding("gb2312"));
        app.Click("btn_input");
        return app;
    }

    // the inputs of sub-bill row 1, 2 or 3
    static string[] SubBill(App app, int row) =>
        app.Page.GetElementsByTagName("TR")[row].GetElementsByTagName("INPUT").Cast<HtmlElement>().Select(e => e.GetAttribute("value")).ToArray();

    [Fact]
    public void OneClickLogin()
    {
        using (App app = new App("password.txt", "张三\r\nsecret\r\n"))
        {
            // password.txt holds the user name on its first line and the password on its second; a
            // one-line file is rejected below as incorrect.
            app.Click("button3");
            Assert.Equal("欢迎, 张三", app.Page.GetElementById("welcome").InnerText);
            app.Click("btn_input");
            Assert.Equal("用户: 张三", app.Page.GetElementById("user").InnerText); // the session cookie is kept
        }
        using (App app = new App())
            Assert.Equal(new[] { "密码文件不存在." }, app.Click("button3"));
        using (App app = new App("password.txt", "张三"))
            Assert.Equal(new[] { "密码文件不正确." }, app.Click("button3"));
    }

    [Fact]
    public void EntryPageOpens()
    {
        using (App app = new App())
        {
            app.Click("btn_input");
            Assert.Equal("/dataportal/q.do", app.Page.Url.AbsolutePath);
            Assert.NotNull(app.Page.GetElementById("vslname"));
        }
    }

    [Fact]
    public void ReceiptPreviewMasksUnregistered()
    {
        using (App app = new App())
        {
            Assert.Equal(new[] { NotOnEntryPage }, app.Click("btn_view"));
            app.Click("btn_input");
            app.Page.GetElementById("ctno").SetAttribute("value", "CBHU1234567");
            app.Page.GetElementById("sealNoNum").SetAttribute("value", "SL998877");
            app.Page.GetElementById("vslname").SetAttribute("value", "中远之星");
            // Single asserts that the receipt is the only dialog; the first four characters are
            // kept and six stars follow, so CBHU1234567 becomes CBHU****** and SL998877 becomes
            // SL99******, while the vessel name stays readable.
            string receipt = app.Click("btn_view").Single();
            Assert.Contains("箱号：CBHU******", receipt);
            Assert.Contains("封志号：SL99******", receipt);
            Assert.Contains("船名：中远之星", receipt);
            Assert.DoesNotContain("1234567", receipt);
        }
    }

    [Fact]
    public void ImportFillsThePageAndSideLabels()
    {
        using (App app = AtEntryPage(Imp))
        {
            Assert.Equal(new[] { "Open" }, app.Click("btnDatImp").Take(1)); // the file dialog, cancelled: edi.imp
            Assert.Equal("中远之星", app.Value("vslname"));
            // The page field keeps only two characters of the container number, CBHU1234567
            // becoming CB******, which is fewer than the receipt keeps.
            Assert.Equal("CB******", app.Value("ctno"));
            Assert.Equal("WGQ4", app.Value("berth"));
            Assert.Equal("机械零件", app.Value("cargoDes"));
            // The side labels take the first, second and seventh colon-separated fields of the
            // main line.
            Assert.Equal(new[] { "中远之星", "FA123E", "COSCO" }, new[] { app["lbVess"].Text, app["lbVoy"].Text, app["lbOper"].Text });
            // Row 1 holds HBL002, not HBL001, because the first bill line fills the main inputs;
            // its LAX appears in two columns, and HBL002 is masked to HB******.
            Assert.Equal(new[] { "HB******", "LAX", "LAX", "1", "40", "", "CT", "2000", "8", "玩具", "N/M" }, SubBill(app, 1));
            Assert.Equal("HB******", SubBill(app, 2)[0]);
            Assert.Equal("鞋", SubBill(app, 2)[9]);
            // Only two sub-bill lines follow the first bill, so row 3 stays empty.
            Assert.Equal("", SubBill(app, 3)[0]);
            // The berth code WGQ4 from the import reaches the receipt as a name rather than as the
            // code.
            Assert.Contains("进箱码头：外高桥四期", app.Click("btn_view").Single());
        }
    }

    [Fact]
    public void ImportCalculationNeedsRegistration()
    {
        using (App app = AtEntryPage(Imp))
            Assert.Equal(new[] { "如要使用此功能,请进行注册." }, app.Click("button4"));
    }

    [Fact]
    public void ExportIsReadBackByImport()
    {
        string[] before, rows;
        byte[] exp;
        using (App app = new App("password.txt", "张三\r\nsecret\r\n"))
        {
            app.Click("button3");
            // Being logged in is not enough; export is still refused until the entry page is open.
            Assert.Equal(new[] { NotOnEntryPage }, app.Click("btnDatExp"));
        }
        using (App app = AtEntryPage(Imp))
        {
            app.Click("btnDatImp");
            before = MainIds.Select(app.Value).ToArray();
            rows = SubBill(app, 1).Concat(SubBill(app, 2)).ToArray();
            // The export file is named after the masked container number and written into the
            // current folder, and the dialog reports its full path.
            string file = Path.Combine(app.Folder, "CB******.exp");
            Assert.Equal(new[] { file + "文件导出完成." }, app.Click("btnDatExp"));
            exp = File.ReadAllBytes(file);
        }
        using (App app = AtEntryPage(""))
        {
            // The exported bytes overwrite the empty edi.imp unchanged, so the import reads
            // exactly what export wrote.
            File.WriteAllBytes("edi.imp", exp);
            app.Click("btnDatImp");
            // The exported values are the masked ones the page showed, so the re-import is
            // expected to reproduce the same masked values.
            Assert.Equal(before, MainIds.Select(app.Value).ToArray());
            Assert.Equal(rows, SubBill(app, 1).Concat(SubBill(app, 2)).ToArray());
        }
    }

    [Fact]
    public void SendDataByPostAnswersWithThePortalsText()
    {
        // The echo path returns the body it received, so equality shows that the %D5%C5 escape is
        // sent still encoded and the Chinese text arrives intact.
        using (App app = new App())
            Assert.Equal("user=%D5%C5&note=中文", app.Form.SendDataByPost("http://edi.easipass.com/dataportal/echo.do", "user=%D5%C5&note=中文"));
    }

    [Fact]
    public void ReceiptIsPrintedWithTheUnregisteredNotice()
    {
        // Printed receipts are expected to appear as new PDF files here, so the count taken
        // beforehand lets a new file be detected.
        string pdfs = Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "PDF");
        Directory.CreateDirectory(pdfs);
        int before = Directory.GetFiles(pdfs, "*.pdf").Length;
        using (App app = new App())
        {
            Assert.Equal(new[] { NotOnEntryPage }, app.Click("btn_prn"));
            app.Click("btn_input");
            app.Page.GetElementById("vslname").SetAttribute("value", "中远之星");
            Assert.Empty(app.Click("btn_prn"));
        }
        // This polls for at most 300 × 100 ms, that is 30 seconds, until a new PDF exists and
        // lpstat lists no pending job for the PDF queue.
        for (int i = 0; i < 300 && (Directory.GetFiles(pdfs, "*.pdf").Length == before || Run("lpstat", "-o PDF") != ""); i++)
            System.Threading.Thread.Sleep(100);
        string pdf = Directory.GetFiles(pdfs, "*.pdf").OrderBy(File.GetLastWriteTime).Last();
        // The - argument makes pdftotext write the text to standard output, where Run collects it.
        string text = Run("pdftotext", "-enc UTF-8 \"" + pdf + "\" -");
        Assert.StartsWith("【啸龙软件】", text); // the vendor's notice before the receipt, unregistered
        Assert.Contains("船名：中远之星", text);
    }

    static string Run(string command, string args)
    {
        var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(command, args) { UseShellExecute = false, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 });
        // Standard output is read to its end before WaitForExit, so a child process with large
        // output cannot block on a full pipe.
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();
        return output;
    }
}
