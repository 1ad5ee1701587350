/*
 * Hosts the example site in its own ASP.NET application domain and checks a first render and then
 * a postback of a combo pick. PageTests derives from MarshalByRefObject so that
 * CreateApplicationHost can build an instance inside that domain, and Get runs there, handing the
 * page back as a string.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Hosting;
using Xunit;

public class PageTests : MarshalByRefObject
{
    public string Get(string query)
    {
        var output = new StringWriter();
        HttpRuntime.ProcessRequest(new SimpleWorkerRequest("Default.aspx", query, output));
        return output.ToString();
    }

    private static string Field(string html, string name)
    {
        // Pulls a hidden field's value from the page and URL-encodes it as a query pair; an absent
        // field gives an empty value.
        return name + "=" + Uri.EscapeDataString(Regex.Match(html, "id=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
    }

    [Fact]
    public void PageShowsTheSelectionAndReadsThePostedPick()
    {
        string built = AppDomain.CurrentDomain.BaseDirectory, site = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(site, "bin"));
        // Site files go to the root and the built assemblies into bin, where ASP.NET loads them.
        foreach (string file in Directory.GetFiles(Path.Combine(built, "../../../../example")).Concat(Directory.GetFiles(built, "*.dll")))
        {
            File.Copy(file, Path.Combine(site, file.EndsWith(".dll") ? "bin" : "", Path.GetFileName(file)));
        }
        var host = (PageTests)ApplicationHost.CreateApplicationHost(typeof(PageTests), "/", site);
        string first = host.Get("");
        Assert.Contains("<span id=\"InternalComboBox\" style=\"display:inline-block;width:300px;\"><input name=\"InternalComboBox\" value=\"Paris\" "
            + "placeholder=\"Pick a place\" onclick=\"_onClientDropDownOpenedHandler(this)\" onchange=\"__doPostBack('InternalComboBox','')\"/>", first);
        Assert.Contains("Europe</span></summary><ul><li><details open><summary><span data-value=\"fr\" onclick=\"_nodeClicking(this)\">"
            + "France</span></summary><ul><li><span data-value=\"par\"", first);
        // The view state and event validation from the first response make this GET a postback.
        // Only the combo's text and value are posted, so the tree stays on Paris while the combo
        // reports jp.
        string second = host.Get(Field(first, "__VIEWSTATE") + "&" + Field(first, "__EVENTVALIDATION")
            + "&__EVENTTARGET=InternalComboBox&InternalComboBox=Japan&InternalComboBox_Value=jp");
        Assert.Contains("SelectedValue=par SelectedText=Paris ComboSelectedValue=jp", second);
        Assert.Contains("<input name=\"InternalComboBox\" value=\"Japan\"", second);
    }
}
