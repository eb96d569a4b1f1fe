// Stand-in for Microsoft.Reporting.WinForms (Microsoft Report Viewer), which does not exist off Windows.
// Only the members FormMain and JotDb use; FormMain_Load removes the Report page, so nothing renders a report here.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    internal class ReportViewer : UserControl
    {
#pragma warning disable 0067 // raised by the real viewer's refresh button, which the stand-in has not
        public event CancelEventHandler ReportRefresh;
#pragma warning restore 0067

        public LocalReport LocalReport { get; } = new LocalReport();

        public void RefreshReport()
        {
            Invalidate();
        }
    }

    internal class LocalReport
    {
        public string ReportEmbeddedResource { get; set; }

        public Collection<ReportDataSource> DataSources { get; } = new Collection<ReportDataSource>();
    }

    // public: JotDbLogHaul.GetReport, a public method, returns it
    public class ReportDataSource
    {
        public ReportDataSource(string aName, DataTable aValue)
        {
            Name = aName;
            Value = aValue;
        }

        public string Name { get; }

        public object Value { get; }
    }
}
