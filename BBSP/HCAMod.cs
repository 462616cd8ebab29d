/*
 * Scores how closely a secondary-structure prediction made from a cluster fragment alone agrees
 * with the stored prediction for the same positions of the whole protein. For each hit, Compare
 * asks PredictionOrig for the stored letters and PredictionComposite for the recomputed ones, then
 * stores the percentage of matching positions in ScoreHCAM. PredictionComposite cuts the fragment
 * out of the cluster sequence and hands it to SecondaryStruct. SecondaryStruct fills a DataTable
 * through cod, ValoriIdro and ValoriIdroWind5 in that order, each step reading columns the
 * previous one wrote. Both predictions are strings of H, L, S and O, one letter per residue.
 */
using System;
using System.Data;
using System.Xml;
using MySql.Data.MySqlClient;
using System.Windows.Forms;

namespace BBSP
{
    class HCAMod
    {
        /// <summary>
        /// Only the first conta entries of classifica are scored, and each one is updated in place.
        /// </summary>
        public static void Compare(Hits[] classifica, int conta)
        {
            //confronto previsione originale(considera il plegamento in intero) e predizione by HCAm(considera solo il frammento)
            int i = 0;
            string PredizioneOrig="", PredizioneHCAM="";
            while (i < conta)
            {
                // Fragments shorter than five residues get ScoreHCAM -1. Five is also the smallest
                // length for which ValoriIdroWind5 produces at least one window value.
                if (classifica[i].sequenza.Length >= 5) //severità: nel caso di 4 aa non effettua il confronto
                {
                    int j = 0;
                    int count = 0;
                    PredizioneHCAM = PredizioneOrig = "";
                    PredictionOrig(classifica[i], ref PredizioneOrig);    //predizione nelle posizioni orginali dai clusters
                    PredictionComposite(classifica[i], ref PredizioneHCAM); //funzione che distingue la predizione dei clusters dall HCAM originale
                    
                    // The loop is driven by the length of the recomputed string but compares
                    // against the stored string at the same index, so the two are expected to line
                    // up position by position.
                    while (j < PredizioneHCAM.Length) //confronto tra le predizioni
                    {
                        if (PredizioneHCAM[j] == PredizioneOrig[j])
                            count++;
                        j++;
                    }
                    // Integer arithmetic truncates the percentage. For example, 7 matches over 9
                    // stored positions gives 700 / 9 = 77.
                    classifica[i].ScoreHCAM = (count * 100) / PredizioneOrig.Length; //quanto si avvicina 0-100 la prediziona via HCAM a quella globale
                }
                else classifica[i].ScoreHCAM = -1;
                i++;
            }
        }

        //Origin Prediction
        public static void PredictionOrig(Hits sequence, ref string prediction)
        {
            //Legge la struttura secondaria predetta nelle posizioni di sequence e la inserisce in prediction
            MySqlConnection cn = new MySqlConnection(Properties.Settings.Default.ConnectionStringPred);
            try { cn.Open(); }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                MessageBox.Show(e.Message);
                // The error is shown to the user and then rethrown, so Compare stops at the first
                // hit that cannot be read.
                throw;
            }
            MySqlCommand cmd = cn.CreateCommand();
            // The table name comes from the selected protein and cannot be a parameter, so
            // backticks in it are doubled to keep the quoted identifier intact. The index range is
            // passed as parameters.
            cmd.CommandText = "SELECT Prediz_T FROM `P" + FilterBBSP.proteina.Replace("`", "``") + "` WHERE Indice BETWEEN @inizio AND @fine";
            cmd.Parameters.AddWithValue("@inizio", sequence.inizio);
            // The range is inclusive, so a fragment starting at 40 with 6 residues reads Indice 40
            // to 45.
            cmd.Parameters.AddWithValue("@fine", sequence.inizio + (sequence.sequenza.Length - 1));
            MySqlDataReader rdr = cmd.ExecuteReader();
            while (rdr.Read())
            {
                // Each returned row adds one letter in reader order, and any label other than the
                // three known ones becomes O.
                if (rdr[0].ToString() == "Helix")
                    prediction += 'H';
                else if (rdr[0].ToString() == "Loop")
                    prediction += 'L';
                else if (rdr[0].ToString() == "Strand")
                    prediction += 'S';
                else prediction += 'O'; //caso che non sa dove classificare
            }
            rdr.Close();
            cn.Close();
        }

        //Prediction composite
        public static void PredictionComposite(Hits sequence, ref string prediction)
        {

            //Predice struttura secondaria con PRED-CLASS in funzione di sequence e la inserisce in prediction
            MySqlConnection cn = new MySqlConnection(Properties.Settings.Default.ConnectionString);
            try { cn.Open(); }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
            MySqlCommand cmd = cn.CreateCommand();
            cmd.CommandText = "SELECT Sequence, Inizio FROM Global WHERE ID=@id";
            cmd.Parameters.AddWithValue("@id", sequence.IdCL);
            MySqlDataReader rdr = cmd.ExecuteReader();
            rdr.Read();
            string sequenceCL = "";
            // The fragment's offset inside the cluster sequence is its start minus the cluster's
            // start. With Inizio 100 and InizioCL 112, reading begins at character 12.
            int j = sequence.InizioCL - Convert.ToInt32(rdr[1]);
            int inizio = sequence.InizioCL - Convert.ToInt32(rdr[1]);
            string ProteinaCL = rdr[0].ToString();
            rdr.Close();
            // Copies sequenza.Length characters from that offset, so a 6-residue hit takes
            // characters 12 to 17.
            while (j < (inizio + sequence.sequenza.Length))
            {
                sequenceCL += ProteinaCL[j];
                j++;
            }
            cn.Close();
            Console.WriteLine(sequenceCL);
            SecondaryStruct(sequenceCL, ref prediction);
        }

        //Predice
        public static void SecondaryStruct(string sequenceCL, ref string prediction)
        {
            //Crea la tabella dinamica workTable dove metto i dati necessari alla predizione
            DataTable workTable = new DataTable("Prediction's Table");
            // No. holds the 0-based residue position, which later steps use to find rows.
            workTable.Columns.Add("No.", typeof(Int32));
            workTable.Columns.Add("aa", typeof(char));
            workTable.Columns.Add("ValIdro", typeof(double));
            workTable.Columns.Add("Sec. Str.", typeof(string));
            workTable.Columns.Add("Hp", typeof(double));

            // The order matters: ValoriIdro needs the aa column from cod, and ValoriIdroWind5
            // needs ValIdro.
            cod(workTable, sequenceCL);
            ValoriIdro(workTable);
            ValoriIdroWind5(workTable, sequenceCL);

            DataRow[] foundRows;
            foundRows = workTable.Select(null, null, DataViewRowState.CurrentRows);
            int i = 0;
            foreach (DataRow row in foundRows)
            {
                // A letter is appended only when the row's No. equals its position in the
                // selection. A row whose Sec. Str. was never set reads as an empty string and
                // becomes O.
                if (row["No."].ToString() == i.ToString())
                {
                    if (row["Sec. Str."].ToString() == "Helix")
                        prediction += 'H';
                    else if (row["Sec. Str."].ToString() == "Loop")
                        prediction += 'L';
                    else if (row["Sec. Str."].ToString() == "Strand")
                        prediction += 'S';
                    else prediction += 'O'; //caso che non sa dond classificare
                }
                i++;
            }
        }

        public static void cod(DataTable workTable, string proteina)
        {
            //Insert the amino acids in the table
            int i = 0;
            DataRow workRow;
            while (i < proteina.Length)
            {
                workRow = workTable.NewRow();
                // Numbering from 0 matches the indexes used later in valIdro and in the Hp loop.
                workRow["No."] = i;
                workRow["aa"] = proteina[i];
                workTable.Rows.Add(workRow);
                i++;
            }
        }

        public static void ValoriIdro(DataTable workTable)
        {
            //Inserimento dei valori di idrofobicità
            DataRow[] foundRows;
            foundRows = workTable.Select(null, null, DataViewRowState.CurrentRows);
            XmlDocument doc = new XmlDocument();
            // The scale is loaded from a relative path, so it is resolved against the process
            // working directory on every call.
            doc.Load("ScalaKyteDoolittle.xml");
            XmlElement root = doc.DocumentElement;
            Console.WriteLine("Accesso al file ScalaKyteDoolittle");

            foreach (DataRow row in foundRows)
            {
                foreach (XmlNode node in root.ChildNodes)
                {
                    // A residue matches the child element whose name is its one-letter code. Every
                    // letter needs a match, because ValoriIdroWind5 converts each ValIdro to a
                    // double.
                    if (row["aa"].ToString() == node.Name)
                    {
                        row["ValIdro"] = Convert.ToDouble(node.FirstChild.InnerText);
                    }
                }
            }
        }

        public static void ValoriIdroWind5(DataTable workTable, string proteina)
        {
            //Inserimento valori idrofobicità della finestra 5
            DataRow[] foundRows;
            foundRows = workTable.Select(null, null, DataViewRowState.CurrentRows);

            double[] valIdro = new double[workTable.Rows.Count];
            // With n residues there are n - 4 five-residue windows, one centred on each position
            // from 2 to n - 3.
            double[] hp = new double[workTable.Rows.Count - 4];
            int i = 0;
            foreach (DataRow row in foundRows)
            {
                valIdro[i] = Convert.ToDouble(row["ValIdro"]);
                i++;
            }
            double HPm1 = 0;
            double HPm2 = 0;

            //Prepara i valori di idrofobicità per il calcolo della periodicità
            i = 0;
            // Only positions with two neighbours on each side produce a value. The first two and
            // last two rows keep no Hp.
            while (i < valIdro.Length - 2)
            {
                if (i == 0)
                    HPm1 = valIdro[i];
                else if (i == 1)
                    HPm2 = valIdro[i];
                else if (i > 1)
                {
                    HPm1 = valIdro[i - 2];
                    HPm2 = valIdro[i - 1];
                    double HP0 = valIdro[i];
                    double HP1 = valIdro[i + 1];
                    double HP2 = valIdro[i + 2];
                    // The window mean is rounded to two decimals through a formatted string. For
                    // example, 1.8, -4.5, 2.5, 4.2 and -0.7 sum to 3.3, giving 0.66.
                    double HP = Convert.ToDouble(String.Format("{0:0.00}", (HPm1 + HPm2 + HP0 + HP1 + HP2) / 5));
                    hp[i - 2] = HP;
                    foreach (DataRow row in foundRows)
                    {
                        if (row["No."].ToString() == i.ToString())
                        {
                            row["Hp"] = Convert.ToDouble(String.Format("{0:0.00}", HP));
                        }
                    }
                }
                i++;
            }
            // Each pattern array has one slot per window value, so index k corresponds to residue
            // k + 2.
            string[] strand = new string[hp.Length];
            string[] helix = new string[hp.Length];
            string[] loop = new string[hp.Length];
            Patterns.Strand(hp, strand);
            Patterns.Helix(hp, helix);
            Patterns.Loop(hp, loop);
            // Every residue starts as O before the pattern results are handed on.
            string[] predizioneCL = new string[proteina.Length];
            i = 0;
            while (i < predizioneCL.Length)
            {
                predizioneCL[i] = "O";
                i++;
            }
            Console.WriteLine("Calcolo triple");

            // The work table and the three pattern arrays are passed on together with the fragment
            // and the O-filled array.
            Prediction.Start(workTable, strand, helix, loop, proteina, predizioneCL);
        }
    }
}
