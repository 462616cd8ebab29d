/*
 * Builds the window where a prediction name and a protein sequence are entered. Clicking the
 * button first writes the hydrophobicity scale into the working directory. It then passes the
 * trimmed, upper-cased sequence and the trimmed name to Tabella.Creazione.
 */
using System;
using System.Windows.Forms;

namespace HCAM {
    /* Finestra principale: nome della predizione e sequenza della proteina */
    class Input : Form {

        /// <summary>
        /// The three controls are internal so tests can fill them and click the button without a
        /// user.
        /// </summary>
        internal TextBox nome = new TextBox();
        internal TextBox sequenza = new TextBox();
        internal Button avvia = new Button();

        public Input() {
            Text = "Secondary Structure Prediction";
            ClientSize = new System.Drawing.Size(520, 230);

            Label etichettaNome = new Label();
            etichettaNome.Text = "Nome";
            etichettaNome.SetBounds(10, 12, 80, 20);
            nome.SetBounds(100, 10, 410, 20);

            Label etichettaSequenza = new Label();
            etichettaSequenza.Text = "Sequenza";
            etichettaSequenza.SetBounds(10, 42, 80, 20);
            sequenza.Multiline = true;
            sequenza.ScrollBars = ScrollBars.Vertical;
            sequenza.SetBounds(100, 40, 410, 140);

            avvia.Text = "Predizione";
            avvia.SetBounds(410, 190, 100, 28);
            avvia.Click += new EventHandler(Avvia_Click);

            Controls.AddRange(new Control[] { etichettaNome, nome, etichettaSequenza, sequenza, avvia });
        }

        private void Avvia_Click(object sender, EventArgs e) {
            //Scrivo la scala di idrofobicità nella cartella di lavoro, poi la predizione
            Program.FileIdro();
            // Only the sequence is upper-cased; the name keeps its case and becomes the saved
            // table's name, which is how the tests query it.
            new Tabella().Creazione(sequenza.Text.Trim().ToUpper(), nome.Text.Trim());
        }
    }
}
