/*
 * Checks how the main form handles edi.xml at start-up, how the registration form saves it for the
 * next start, and the plain information and close buttons. Each App starts in an empty or seeded
 * folder, and Elements reads back the names of the root's child elements in document order.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using Xunit;

public class StartTests
{
    /// <summary>
    /// A complete edi.xml whose SN does not register, so button2 keeps its registration caption.
    /// </summary>
    const string WrongSN = "<system><PID>X</PID><SN>0000-0000-0000-0000</SN><User>王明</User><Location>外高桥</Location>"
        + "<Phone>13912345678</Phone><ImpDrv>/tmp/</ImpDrv><ExpDrv>/tmp/</ExpDrv></system>";

    static string[] Elements(string folder)
    {
        XmlDocument doc = new XmlDocument();
        doc.Load(Path.Combine(folder, "edi.xml"));
        return doc.DocumentElement.ChildNodes.Cast<XmlNode>().Select(n => n.Name).ToArray();
    }

    [Fact]
    public void FirstStartWritesEdiXmlAndRunsUnregistered()
    {
        using (App app = new App())
        {
            // A missing file is created with all seven elements in this order.
            Assert.Equal(new[] { "PID", "SN", "User", "Location", "Phone", "ImpDrv", "ExpDrv" }, Elements(app.Folder));
            Assert.Equal("注册", app["button2"].Text);
            Assert.NotNull(app.Page.GetElementById("userid")); // the login page is open
        }
    }

    [Fact]
    public void UnreadableEdiXmlIsRebuilt()
    {
        // Content that cannot be parsed as XML is replaced by a full seven-element file.
        using (App app = new App("edi.xml", "not xml"))
            Assert.Equal(7, Elements(app.Folder).Length);
    }

    [Fact]
    public void WrongSerialStaysUnregistered()
    {
        using (App app = new App("edi.xml", WrongSN))
            Assert.Equal("注册", app["button2"].Text);
    }

    [Fact]
    public void RegistrationFormSavesForTheNextStart()
    {
        using (App app = new App())
        {
            app.Click("button2");
            // Click closes only modal forms, so Form2 is expected to still be open here and is
            // found by its name.
            Form form2 = Application.OpenForms["Form2"];
            string pid = form2.Controls["txtPID"].Text;
            form2.Controls["txtUser"].Text = "李四";
            form2.Controls["txtLoc"].Text = "洋山预录点";
            form2.Controls["txtPhone"].Text = "13812345678";
            form2.Controls["txtSN"].Text = "1234-5678-9ABC-DEF0";
            ((Button)form2.Controls["btnSave"]).PerformClick();
            Assert.True(form2.IsDisposed);
            string xml = File.ReadAllText("edi.xml");
            Assert.Contains("<PID>" + pid + "</PID>", xml);
            Assert.Contains("<Location>洋山预录点</Location>", xml);
            // ExpDrv is expected to be the current folder with a trailing slash.
            Assert.Contains("<ExpDrv>" + app.Folder + "/</ExpDrv>", xml);

            // The first form is closed before the second App changes the current folder; the outer
            // Dispose skips Close because it checks IsDisposed.
            app.Form.Close();
            using (App next = new App("edi.xml", xml))
            {
                // A made-up SN leaves the next start unregistered, while the saved details still
                // load.
                Assert.Equal("注册", next["button2"].Text);
                next.Click("btn_input");
                // The phone number keeps four digits, 13812345678 becoming 1381******.
                Assert.Contains("预录点名称：洋山预录点/1381******", next.Click("btn_view").Single());
            }
        }
    }

    [Fact]
    public void PurchaseInformation()
    {
        using (App app = new App())
            Assert.Contains("购买方式", app.Click("btn_purchase").Single());
    }

    [Fact]
    public void Manual()
    {
        using (App app = new App())
            Assert.Contains("password.txt", app.Click("btn_manual").Single());
    }

    [Fact]
    public void CloseButtonClosesTheWindow()
    {
        using (App app = new App())
        {
            app.Click("button1");
            Assert.True(app.Form.IsDisposed);
        }
    }
}
