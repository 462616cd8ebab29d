/*
 * Shows a prediction DataTable read-only in a grid that fills the window, titled with the table's
 * name; the table stays the grid's DataSource, where the tests read it back.
 */
using System.Data;
using System.Windows.Forms;

namespace HCAM {
    /* Finestra dei risultati: la tabella della predizione in una griglia */
    class Interfaccia : Form {

        internal DataGridView griglia = new DataGridView();

        public Interfaccia(DataTable workTable) {
            Text = workTable.TableName;
            ClientSize = new System.Drawing.Size(760, 480);

            griglia.Dock = DockStyle.Fill;
            griglia.ReadOnly = true;
            griglia.DataSource = workTable;
            Controls.Add(griglia);
        }
    }
}
