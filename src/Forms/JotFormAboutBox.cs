using System;
using System.Reflection;
using System.Windows.Forms;

namespace DrareVo
{
    /// <summary>This class shows the program's product, version, copyright and description</summary>
    partial class JotFormAboutBox : Form
    {
        public JotFormAboutBox()
        {
            // InitializeComponent must run first, because the labels assigned below are created
            // there.
            InitializeComponent();
            Assembly assembly = Assembly.GetExecutingAssembly();
            // Each attribute read here must be present on the assembly; otherwise
            // GetCustomAttribute returns null and the property access throws.
            string product = ((AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute))).Product;
            Text = string.Format("About {0}", product);
            labelProductName.Text = product;
            labelVersion.Text = string.Format("Version {0}", assembly.GetName().Version);
            labelCopyright.Text = ((AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyCopyrightAttribute))).Copyright;
            textBoxDescription.Text = ((AssemblyDescriptionAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyDescriptionAttribute))).Description;
        }
    }
}
