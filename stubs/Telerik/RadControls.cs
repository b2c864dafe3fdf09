// Stand-in for Telerik UI for WinForms, which no package registry serves: each control the
// program uses is the plain Windows Forms control it is drawn like, with nothing added.
using System.Windows.Forms;

namespace Telerik.WinControls.UI
{
    public class RadPageView : TabControl
    {
    }

    public class RadPageViewPage : TabPage
    {
    }

    public class RadButton : Button
    {
    }

    public class RadGroupBox : GroupBox
    {
    }
}
