/*
 * Checks two base rules the readers rest on: models pick the text field matching CurrentUICulture,
 * and embedded files are found by the end of their resource name.
 */
using System.Globalization;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using QUIAssembly.Utils.UIAssemblys;
using TrafficDataLibs.BusLibs;

namespace BusStop.Tests;

/// <summary> Rules of the base parts that the readers rest on. </summary>
public class BaseRulesTests
{
    [Theory]
    [InlineData("en-US", "Central")]
    [InlineData("zh-HK", "中環")]
    [InlineData("zh-CN", "中环")]
    public void ReaderModelsPickTheTextOfTheUICulture(string culture, string expected)
    {
        // The culture is set and never put back, so later code on this thread sees it.
        CultureInfo.CurrentUICulture = new CultureInfo(culture);
        var eta = JsonConvert.DeserializeObject<ETAData>("{\"dest_en\":\"Central\",\"dest_tc\":\"中環\",\"dest_sc\":\"中环\"}");
        Assert.Equal(expected, eta.Dest);
    }

    [Fact]
    public void BundledFilesAreFoundByTheEndOfTheirResourceName()
    {
        var text = UIAssembly.LoadProjectEmbeddedTextFile(Assembly.GetExecutingAssembly(), "Data.Lines.txt", Encoding.UTF8);
        Assert.Equal("eng", text);
        // A name that no resource ends with throws InvalidOperationException and gives no empty
        // text.
        Assert.Throws<InvalidOperationException>(() => UIAssembly.LoadProjectEmbeddedTextFile(Assembly.GetExecutingAssembly(), "NoSuch.txt", Encoding.UTF8));
    }
}
