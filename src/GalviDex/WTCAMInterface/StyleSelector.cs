using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GalviDex.WTCAMInterface
{
    /// <summary>
    /// Asks for the NX class of a tool whose class names none (or only a legacy one, which is
    /// offered first); "store" keeps the choice in the class comment.
    /// </summary>
    public class StyleSelector : Form
    {
        /// <summary>In: the last choice of the run; out: whether to store the class in the tool's class.</summary>
        public bool store;
        private readonly ListBox lst_Types = new ListBox();
        private readonly CheckBox chk_Store = new CheckBox();

        public IFDataGenerator.CAMTool SelectedToolType
        {
            get { return (IFDataGenerator.CAMTool)lst_Types.SelectedItem; }
        }

        public StyleSelector(List<IFDataGenerator.CAMTool> types, toolDataContainer td, IFDataGenerator.CAMTool legacyDefault)
        {
            Text = WTCAMInterfaceApp.AppBaseName;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 330);

            var lbl_Tool = new Label
            {
                Location = new Point(10, 10), Size = new Size(340, 40),
                Text = string.Format("Tool {0} ({1}), class '{2}': choose the NX tool class.", td.Nr, td.Descript, td.ClassesName)
            };
            lst_Types.Location = new Point(10, 55);
            lst_Types.Size = new Size(340, 200);
            foreach (IFDataGenerator.CAMTool type in types)
                lst_Types.Items.Add(type);
            lst_Types.SelectedIndex = 0;
            if (legacyDefault != null)
                lst_Types.SelectedIndex = types.FindIndex(t => t.StyleId == legacyDefault.StyleId);
            chk_Store.Location = new Point(10, 262);
            chk_Store.Size = new Size(340, 20);
            chk_Store.Text = "Store the NX class in the tool class";
            var btn_OK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(194, 295), Size = new Size(75, 25) };
            var btn_Cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(275, 295), Size = new Size(75, 25) };
            AcceptButton = btn_OK;
            CancelButton = btn_Cancel;
            Controls.AddRange(new Control[] { lbl_Tool, lst_Types, chk_Store, btn_OK, btn_Cancel });

            Load += delegate { chk_Store.Checked = store; };
            FormClosing += delegate { store = chk_Store.Checked; };
        }
    }
}
