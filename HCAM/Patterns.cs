/*
 * Labels each position of a numeric profile by matching it against rows of numbered pattern tables
 * read from a MySQL database, with one static method per label. Each method opens its own
 * connection and reads a fixed set of tables: S0–S56, H0–H57 or L0–L41. It fills a
 * table-by-position matrix where a position takes the type of the first active row whose value
 * range and step checks it passes. It then resets every element of the output array to "O" and
 * writes "S", "H" or "L" over each three positions whose labels form a run such as S0, S1, S2.
 * Because of that reset, calling two methods on the same output array keeps only the last call's
 * marks.
 */
using System.Windows.Forms;
using System.Data.SqlClient;
using System;
using MySql.Data.MySqlClient;
namespace HCAM{
    /// <summary>
    /// Holds only static methods; nothing is shared between calls, and each call opens and closes
    /// its own connection.
    /// </summary>
    class Patterns{
        /// <summary>
        /// Marks in sequenza each three consecutive positions of idro labelled S(j-1), Sj, S(j+1)
        /// in any of tables S0 to S56. sequenza must be at least as long as idro. With fewer than
        /// three values no interior position is tested, and every element ends as "O".
        /// </summary>
        public static void Strand(double[] idro, string[] sequenza){
            //Matrice delle corrispondenze
            String [,] corrispondenze = new string [57,idro.Length];
           
            using MySqlConnection cnn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            // An open failure is written to the console and rethrown, so the caller gets the
            // original exception and sequenza is left untouched.
            try
            {
                cnn.Open();
                Console.WriteLine("Connessione a Pattern");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
           //Dichiarazioni
            int i;
            int controllo = 0;
            // lunghezza is reused in turn as matrix row index, row count of the current table,
            // fill index for the row arrays and position index, so each use sets it again before
            // starting.
            int lunghezza = 0;
            //Inizializzazione matrice delle corrispondenze/
            for (lunghezza = 0; lunghezza < 57; lunghezza++)
                for (i = 0; i < idro.Length; i++) { corrispondenze[lunghezza, i] = "TT"; }
            //Ciclo che scorre tutte le tabelle di Pattern per gli strands/
            Console.WriteLine("Computation Pattern for Strand");
            // One command object serves every table; only its CommandText changes per iteration.
            MySqlCommand cmd = cnn.CreateCommand();
            // The table number i is also the matrix row, so labels found in different tables are
            // kept apart.
            for (i = 0; i < 57; i++)
            {
                //Ciclo che calcola il numero di righe della tabella i-esima
                cmd.CommandText = "SELECT * FROM S" + i;
                // The table is queried twice: this first pass only counts rows so the four column
                // arrays can be sized before the second pass fills them.
                MySqlDataReader contarighe = cmd.ExecuteReader();
                lunghezza = 0;
                while (contarighe.Read()) { lunghezza = lunghezza + 1; }
                // The reader is closed before the command runs again, since a MySQL connection
                // allows only one open reader at a time.
                contarighe.Close();
                //Estrazione dati dalla tabella i-esima
                MySqlDataReader qExtract = cmd.ExecuteReader();
                double[] inizio = new double[lunghezza];
                double[] fine = new double[lunghezza];
                String[] tipo = new String[lunghezza];
                // Column 0 is a flag (only rows equal to 1 are tested), columns 1 and 2 are the
                // inclusive bounds of the value range, and column 3 is the type label, trimmed
                // whenever it is compared or stored.
                int[] riga = new Int32[lunghezza];
                lunghezza = 0;
                //Memorizzazione dati tabella
                while (qExtract.Read())
                {
                    // The flag is read as a 16-bit value and widened into the int array.
                    riga[lunghezza] = Convert.ToInt16(qExtract[0]);
                    inizio[lunghezza] = Convert.ToDouble(qExtract[1]);
                    fine[lunghezza] = Convert.ToDouble(qExtract[2]);
                    tipo[lunghezza] = Convert.ToString(qExtract[3]);
                    lunghezza = lunghezza + 1;
                }
                qExtract.Close();
                //Ciclo che calcola la corrispondenza dell'aminoacido i-esimo con un elemento della tabella j-esima/
                for (int j = 0; j < inizio.Length; j++)
                    if (riga[j] == 1)
                    {
                        // Only interior positions 1 to n-2 are tested, because each test reads the
                        // previous and the next value. An active row j also reads rows j-1 and
                        // j+1, so it needs a row on each side in its table.
                        for (lunghezza = 1; lunghezza < idro.Length -1; lunghezza++)
                        {
                            controllo = controllo + 1;
                            // The sign of fine[j] - inizio[j-1] picks the direction of the
                            // backward step check. Example: inizio[j-1]=0.2 and fine[j]=0.5 give
                            // 0.3, so values 0.1 then 0.35 (step 0.25) pass, while 0.0 then 0.45
                            // (step 0.45) fail.
                            if ((fine[j] - inizio[j - 1]) > 0)
                            {
                                // The value must lie inside [inizio[j], fine[j]] inclusive, and
                                // the rise from the previous position may be at most the span from
                                // the previous row's start to this row's end.
                                if (((inizio[j] <= idro[lunghezza]) && (idro[lunghezza] <= fine[j])) && ((idro[lunghezza] - idro[lunghezza - 1]) <= (fine[j] - inizio[j - 1])))
                                    if (((fine[j + 1] - inizio[j]) > 0))
                                    {
                                        // With a positive forward span fine[j+1] - inizio[j], the
                                        // next step may rise by at most that span. It may not fall
                                        // unless the previous position already carries row j-1's
                                        // type. For example, span 0.4 accepts steps 0 to 0.4 and
                                        // rejects -0.1 unless that label matches.
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) <= (fine[j + 1] - inizio[j])) && (((idro[lunghezza + 1] - idro[lunghezza]) >= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            // Only an untouched "TT" cell is written, so within
                                            // one table the first active row that matches a
                                            // position keeps it.
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                                    else
                                    {
                                        // With a zero or negative forward span the check is
                                        // mirrored: the next step must be at least the span and
                                        // must not rise, again unless the previous position holds
                                        // row j-1's type.
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) >= (fine[j + 1] - inizio[j])) && (((idro[lunghezza + 1] - idro[lunghezza]) <= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                            }
                            else
                            {
                                // Non-positive backward span: same range test, but the change from
                                // the previous value must be at least that span; the forward
                                // checks inside repeat those of the positive branch.
                                if (((inizio[j] <= idro[lunghezza]) && (idro[lunghezza] <= fine[j])) && ((idro[lunghezza] - idro[lunghezza - 1]) >= (fine[j] - inizio[j - 1])))
                                    if (((fine[j + 1] - inizio[j]) > 0))
                                    {
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) <= (fine[j + 1] - inizio[j])) && (((idro[lunghezza + 1] - idro[lunghezza]) >= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                                    else
                                    {
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) >= (fine[j + 1] - inizio[j])) && (((idro[lunghezza + 1] - idro[lunghezza]) <= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                            }
                        }
                    }
            }
            // Every element up to idro.Length is reset to "O" here, so marks from an earlier call
            // on the same array are lost.
            for (i = 0; i < idro.Length; i++) sequenza[i] = "O";
            // A position and both its neighbours are marked when, in one table row, they carry
            // S(j-1), Sj, S(j+1). Example: S0, S1, S2 at positions 4, 5, 6 match with j=1 at i=5
            // and mark 4 to 6. Middle labels run from S1 to S11, so only S0 to S12 can take part.
            for (lunghezza = 0; lunghezza < 57; lunghezza++)
            { 
                for (i = 1; i < idro.Length -1; i++)            
                    for(int j=1; j<12;j++)
                        if (corrispondenze[lunghezza,i].Equals("S"+j) && corrispondenze[lunghezza, i-1].Equals("S"+(j-1)) && corrispondenze[lunghezza, i + 1].Equals("S" + (j + 1))) 
                        {
                            // Overlapping triples join into longer marks: S0 to S3 at positions 4
                            // to 7 match at i=5 and i=6 and mark 4 to 7. Marks from different
                            // tables add up and are never cleared.
                            sequenza[i-1]="S";
                            sequenza[i] = "S";
                            sequenza[i+1] = "S";                  
                        }
            }
            // The using declaration also disposes cnn when the method exits, including when a
            // query throws.
            cnn.Close();
        }
        /// <summary>
        /// Same reading and matching as Strand, over tables H0 to H57, marking "H". The final pass
        /// still looks for labels of the form S plus a number, with middle labels S1 to S19.
        /// </summary>
        public static void Helix(double[] idro, string[] sequenza)
        {
            //Matrice delle corrispondenze
            String[,] corrispondenze = new string[58, idro.Length];

            using MySqlConnection cnn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            // As in Strand, an open failure is logged and rethrown before sequenza is touched.
            try
            {
                cnn.Open();
                Console.WriteLine("Connessione a Pattern");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            //Dichiarazioni
            int i;
            int controllo = 0;
            int lunghezza = 0;
            //Inizializzazione matrice delle corrispondenze/
            for (lunghezza = 0; lunghezza < 58; lunghezza++)
                for (i = 0; i < idro.Length; i++) { corrispondenze[lunghezza, i] = "TT"; }
            //Ciclo che scorre tutte le tabelle di Pattern per le eliche/
            Console.WriteLine("Computation Pattern for Helix");
            MySqlCommand cmd = cnn.CreateCommand();
            // The count 58 must agree with the matrix height and with the bound of the final
            // marking pass.
            for (i = 0; i < 58; i++)
            {
                //Ciclo che calcola il numero di righe della tabella i-esima
                cmd.CommandText = "SELECT * FROM H" + i;
                // First pass only counts rows to size the arrays; it is closed before the data
                // pass.
                MySqlDataReader contarighe = cmd.ExecuteReader();
                lunghezza = 0;
                while (contarighe.Read()) { lunghezza = lunghezza + 1; }
                contarighe.Close();
                //Estrazione dati dalla tabella i-esima
                MySqlDataReader qExtract = cmd.ExecuteReader();
                double[] inizio = new double[lunghezza];
                double[] fine = new double[lunghezza];
                String[] tipo = new String[lunghezza];
                int[] riga = new Int32[lunghezza];
                lunghezza = 0;
                //Memorizzazione dati tabella
                while (qExtract.Read())
                {
                    riga[lunghezza] = Convert.ToInt16(qExtract[0]);
                    inizio[lunghezza] = Convert.ToDouble(qExtract[1]);
                    fine[lunghezza] = Convert.ToDouble(qExtract[2]);
                    tipo[lunghezza] = Convert.ToString(qExtract[3]);
                    lunghezza = lunghezza + 1;
                }
                qExtract.Close();
                //Ciclo che calcola la corrispondenza dell'aminoacido i-esimo con un elemento della tabella j-esima/
                for (int j = 0; j < inizio.Length; j++)
                    if (riga[j] == 1)
                    {
                        for (lunghezza = 1; lunghezza < idro.Length - 1; lunghezza++)
                        {
                            controllo = controllo + 1;
                            // Range and step tests are the same as in Strand, including reading
                            // rows j-1 and j+1 for every active row.
                            if ((fine[j] - inizio[j - 1]) > 0)
                            {
                                if (((inizio[j] <= idro[lunghezza]) && (idro[lunghezza] <= fine[j])) && ((idro[lunghezza] - idro[lunghezza - 1]) <= (fine[j] - inizio[j - 1])))
                                    if (((fine[j + 1] - inizio[j]) > 0))
                                    {
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) <= (fine[j + 1] - inizio[j])) && (((idro[lunghezza + 1] - idro[lunghezza]) >= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                                    else
                                    {
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) >= (fine[j + 1] - inizio[j])) && (((idro[lunghezza + 1] - idro[lunghezza]) <= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                            }
                            else
                            {
                                if (((inizio[j] <= idro[lunghezza]) && (idro[lunghezza] <= fine[j])) && ((idro[lunghezza] - idro[lunghezza - 1]) >= (fine[j] - inizio[j - 1])))
                                    if (((fine[j + 1] - inizio[j]) > 0))
                                    {
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) <= (fine[j + 1] - inizio[j])) && (((idro[lunghezza + 1] - idro[lunghezza]) >= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                                    else
                                    {
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) >= (fine[j + 1] - inizio[j])) && (((idro[lunghezza + 1] - idro[lunghezza]) <= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                            }
                        }
                    }
            }
            // Reset to "O" discards anything an earlier call wrote into sequenza.
            for (i = 0; i < idro.Length; i++) sequenza[i] = "O";
            // Middle labels from S1 to S19 here, so runs using labels up to S20 are recognised.
            for (lunghezza = 0; lunghezza < 58; lunghezza++)
                for (i = 1; i < idro.Length - 1; i++)
                    for (int j = 1; j < 20; j++)
                        if (corrispondenze[lunghezza, i].Equals("S" + j) && corrispondenze[lunghezza, i - 1].Equals("S" + (j - 1)) && corrispondenze[lunghezza, i + 1].Equals("S" + (j + 1)))
                        {
                            sequenza[i - 1] = "H";
                            sequenza[i] = "H";
                            sequenza[i + 1] = "H";
                        }
            cnn.Close();
        }
        /// <summary>
        /// Reads tables L0 to L41 like Strand, but tests the first active row of each table only
        /// against the forward step and later rows only against the backward step. Runs with middle
        /// labels S1 to S13 are then marked "L".
        /// </summary>
        public static void Loop(double[] idro, string[] sequenza)
        {
            //Matrice delle corrispondenze
            String[,] corrispondenze = new string[42, idro.Length];

            using MySqlConnection cnn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                cnn.Open();
                Console.WriteLine("Connessione a Pattern");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }
            //Dichiarazioni
            int i;
            int controllo = 0;
            int lunghezza = 0;
            //Inizializzazione matrice delle corrispondenze/
            for (lunghezza = 0; lunghezza < 42; lunghezza++)
                for (i = 0; i < idro.Length; i++) { corrispondenze[lunghezza, i] = "TT"; }
            //Ciclo che scorre tutte le tabelle di Pattern per i loop/
            Console.WriteLine("Computation Pattern for Loop");
            MySqlCommand cmd = cnn.CreateCommand();
            // The count 42 must agree with the matrix height and with the bound of the final
            // marking pass.
            for (i = 0; i < 42; i++)
            {
                //Ciclo che calcola il numero di righe della tabella i-esima
                cmd.CommandText = "SELECT * FROM L" + i;
                MySqlDataReader contarighe = cmd.ExecuteReader();
                lunghezza = 0;
                while (contarighe.Read()) { lunghezza = lunghezza + 1; }
                contarighe.Close();
                //Estrazione dati dalla tabella i-esima
                MySqlDataReader qExtract = cmd.ExecuteReader();
                double[] inizio = new double[lunghezza];
                double[] fine = new double[lunghezza];
                String[] tipo = new String[lunghezza];
                int[] riga = new Int32[lunghezza];
                lunghezza = 0;
                //Memorizzazione dati tabella
                while (qExtract.Read())
                {
                    riga[lunghezza] = Convert.ToInt16(qExtract[0]);
                    inizio[lunghezza] = Convert.ToDouble(qExtract[1]);
                    fine[lunghezza] = Convert.ToDouble(qExtract[2]);
                    tipo[lunghezza] = Convert.ToString(qExtract[3]);
                    lunghezza = lunghezza + 1;
                }
                qExtract.Close();
                // Reset for every table, so each table's first active row gets the forward-only
                // test.
                int primaassegnata = 0;
                //Ciclo che calcola la corrispondenza dell'aminoacido i-esimo con un elemento della tabella j-esima/
                for (int j = 0; j < inizio.Length; j++)
                    if (riga[j] == 1)
                    {
                        if (primaassegnata == 0) //Questo flag serve per controllare l'iterazione sugli strand, in cui il primo può avere la regione 0
                        {
                            primaassegnata = 1;
                            // The first active row is tested at positions 0 to n-2, so position 0
                            // can be labelled, which the strand and helix tests never do. It reads
                            // row j+1, so a row must follow it in the table.
                            for (lunghezza = 0; lunghezza < idro.Length -1; lunghezza++)
                            {
                                controllo = controllo + 1;
                                if ((inizio[j] <= idro[lunghezza]) && (idro[lunghezza] <= fine[j]))
                                    if (((fine[j + 1] - inizio[j]) > 0))
                                    {
                                        // With a positive forward span fine[j+1] - inizio[j], the
                                        // next step must lie between 0 and the span. For example,
                                        // span 0.3 accepts 0 to 0.3. Unlike later rows, no
                                        // matching previous label can excuse a step of the wrong
                                        // sign.
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) <= (fine[j + 1] - inizio[j])) && ((idro[lunghezza + 1] - idro[lunghezza]) >= 0))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                                    else
                                    {
                                        // Zero or negative span: the next step must lie between
                                        // the span and 0.
                                        if (((idro[lunghezza + 1] - idro[lunghezza]) >= (fine[j + 1] - inizio[j])) && ((idro[lunghezza + 1] - idro[lunghezza]) <= 0))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                            }
                        }
                        else
                        {
                            // Later active rows are tested at positions 1 to n-1, so the last
                            // position can be labelled; they look only backward, to row j-1.
                            for (lunghezza = 1; lunghezza < idro.Length; lunghezza++)
                            {
                                controllo = controllo + 1;
                                if ((inizio[j] <= idro[lunghezza]) && (idro[lunghezza] <= fine[j]))
                                {
                                    // Positive backward span fine[j] - inizio[j-1]: the step from
                                    // the previous value must be at most the span and not
                                    // negative, unless the previous position already holds row
                                    // j-1's type. The else branch mirrors this for a non-positive
                                    // span.
                                    if ((fine[j] - inizio[j - 1]) > 0)
                                    {
                                        if (((idro[lunghezza] - idro[lunghezza - 1]) <= (fine[j] - inizio[j - 1])) && (((idro[lunghezza] - idro[lunghezza - 1]) >= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            // Cells are written only while "TT", so a position
                                            // labelled by an earlier row keeps that label.
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                                    else
                                    {
                                        if (((idro[lunghezza] - idro[lunghezza - 1]) >= (fine[j] - inizio[j - 1])) && (((idro[lunghezza] - idro[lunghezza - 1]) <= 0) || (corrispondenze[i, lunghezza - 1] == tipo[j - 1].Trim())))
                                        {
                                            if (corrispondenze[i, lunghezza].Equals("TT")) { corrispondenze[i, lunghezza] = tipo[j].Trim(); }
                                        }
                                    }
                                }
                            }
                        }
                    }
            }
            // Resetting here means only this call's "L" marks survive in sequenza.
            for (i = 0; i < idro.Length; i++) sequenza[i] = "O";
            // j from 1 to 13 means middle labels S1 to S13, so runs use labels S0 to S14.
            for (lunghezza = 0; lunghezza < 42; lunghezza++)
                for (i = 1; i < idro.Length - 1; i++)
                    for (int j = 1; j < 14; j++)
                        if (corrispondenze[lunghezza, i].Equals("S" + j) && corrispondenze[lunghezza, i - 1].Equals("S" + (j - 1)) && corrispondenze[lunghezza, i + 1].Equals("S" + (j + 1)))
                        {
                            sequenza[i - 1] = "L";
                            sequenza[i] = "L";
                            sequenza[i + 1] = "L";
                        }
            // The using declaration disposes the connection again at method exit.
            cnn.Close();
        }
    }
}
