/*
 * Builds a per-residue DataTable for a protein sequence and fills it in stages: one row per
 * letter, a three-letter code, a value read from ScalaKyteDoolittle.xml, and a five-residue moving
 * average. Creazione runs these steps in a fixed order because each one reads columns the previous
 * one wrote. The averages go to the Patterns and prediction routines. Pattern then adds
 * polarity-triple columns holding fixed numbers, three helper columns are dropped, and the table
 * is shown. Rows are matched to sequence positions either by Select order or by the No. column,
 * which holds the zero-based index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Data;

namespace HCAM
{ class Tabella
{
    // Costruttore
    public Tabella()
    {
    }

    /// <summary>
    /// nome names the table and is later passed to Stampa.DataBase. Later methods look columns up
    /// by these exact strings, so renaming a column here needs the same change in each of them.
    /// </summary>
    public void Creazione(string proteina, string nome)
    {
        DataTable workTable = new DataTable(nome);

        workTable.Columns.Add("No.", typeof(System.Int32));
        workTable.Columns.Add(("aa"), typeof(System.Char));
        workTable.Columns.Add(("Codice Atonico"), typeof(System.String));
        workTable.Columns.Add(("ValIdro"), typeof(System.Double));	
        workTable.Columns.Add(("Sec. Str."), typeof(System.String));
        workTable.Columns.Add(("Hp"), typeof(System.Double)); //Valore Idroresiduo

        // The order matters: codice and ValoriIdro need the rows to exist, and ValoriIdroWind5
        // reads the ValIdro values that ValoriIdro writes.
        FillSequenceRows(workTable, proteina);
        codice(workTable, proteina);
        ValoriIdro(workTable);
       ValoriIdroWind5(workTable, proteina,nome);
    }
    /****************************************/

    public void FillSequenceRows(DataTable workTable, string proteina)
    {
        int i;
        for (i = 0; i < proteina.Length; i++)
        {
            DataRow workRow = workTable.NewRow();
            // No. holds the zero-based position. Later methods find a row by comparing this value
            // with their loop counter as text.
            workRow["No."] = i;
            workRow[("aa")] = proteina[i];
            workTable.Rows.Add(workRow);
        }
    }

    /*****************************************/

    public void codice(DataTable workTable, string proteina)
    {
        // With no filter and no sort, Select returns the rows in the order they were added, so row
        // i lines up with proteina[i].
        DataRow[] resultRows = workTable.Select(null, null,
        DataViewRowState.CurrentRows);
        int i;
        i = 0;
        foreach (DataRow row in resultRows)
        {
            row["Codice Atonico"] = Calcola(proteina[i]); 
            i++;
        }
    }

    /// <summary>
    /// Only the twenty uppercase letters listed are mapped; any other character, including
    /// lowercase, gives "NET".
    /// </summary>
    public string Calcola(char Amino)
    {
        if (Amino == 'A') return "Ala";
        else if (Amino == 'C') return "Cys";
        else if (Amino == 'D') return "Asp";
        else if (Amino == 'E') return "Glu";
        else if (Amino == 'F') return "Phe";
        else if (Amino == 'G') return "Gly";
        else if (Amino == 'H') return "His";
        else if (Amino == 'I') return "Ile";
        else if (Amino == 'L') return "Leu";
        else if (Amino == 'K') return "Lys";
        else if (Amino == 'M') return "Met";
        else if (Amino == 'N') return "Asn";
        else if (Amino == 'P') return "Pro";
        else if (Amino == 'Q') return "Gln";
        else if (Amino == 'R') return "Arg";
        else if (Amino == 'S') return "Ser";
        else if (Amino == 'T') return "Thr";
        else if (Amino == 'V') return "Val";
        else if (Amino == 'W') return "Trp";
        else if (Amino == 'Y') return "Tyr";
        else return "NET";

    }

    /********************************************/

    public void ValoriIdro(DataTable workTable)
    {

        DataRow[] resultRows = workTable.Select(null, null,
        DataViewRowState.CurrentRows);

        XmlDocument doc = new XmlDocument();
        // The relative path is resolved against the working directory. Bipolari loads the same
        // file again.
        doc.Load("ScalaKyteDoolittle.xml");
        XmlElement root = doc.DocumentElement;
        Console.WriteLine("Accesso al file ScalaKyteDoolittle");

        foreach (DataRow row in resultRows)
        { 
            foreach (XmlNode node in root.ChildNodes)
            {
                if (row["aa"].ToString() == node.Name)
                {
                    row["ValIdro"] = Convert.ToDouble(node.FirstChild.InnerText);
                }
            }
        }
    }

    public void ValoriIdroWind5(DataTable workTable, string proteina, string nome)
    {
        DataRow[] resultRows = workTable.Select(null, null,
            DataViewRowState.CurrentRows);

        // tmp copies ValIdro in row order so that the window can index neighbours directly.
        double[] tmp = new double[workTable.Rows.Count];
        // There is one mean for each full five-residue window, so the length is n-4. The table
        // needs at least four rows, or the array length is negative.
        double[] hp = new double[workTable.Rows.Count - 4];

        int i = 0;
        foreach (DataRow row in resultRows)
        {
            tmp[i] = Convert.ToDouble(row["ValIdro"]);
            i++;
        }

         double val1, val2, val3, val4, val5, a;

        val1 = 0;
        val2 = 0;
        // For n = 10, i runs from 0 to 7. Only i from 2 to 7 computes a window centred on residue
        // i, writing hp[0] to hp[5].
        for (i = 0; i < tmp.Length-2; i++)
        {
            if (i == 0)
                val1 = tmp[i];
            else if (i == 1)
                val2 = tmp[i];

            else if (i > 1)
            {
                val1 = tmp[i - 2];
                val2 = tmp[i - 1];
                val3 = tmp[i];
                val4 = tmp[i + 1];
                val5 = tmp[i + 2];
                //calcolo media finestra
                a = (val1 + val2 + val3 + val4 + val5) / 5;

                // Formatting and then parsing rounds to two decimals; for example, values 1, 2, 3,
                // 4 and 5 give 3.00. Hp is written on the row whose No. equals the centre i, so
                // the first two and last two rows keep Hp empty.
                hp[i - 2] = Convert.ToDouble(String.Format("{0:0.00}", a));
                foreach (DataRow row in resultRows)
                {
                    if (row["No."].ToString() == i.ToString())
                    {
                        row["Hp"] = Convert.ToDouble(String.Format("{0:0.00}", a));
                    }
                }

            }
        }

        /******************************************************/
            string[] strand = new string[hp.Length];
            // These arrays are sized to hp, one entry per window, and are handed to Patterns and
            // then to the three prediction routines.
            string[] helix = new string[hp.Length];
            string[] loop = new string[hp.Length];
            Patterns.Strand(hp, strand);
            Patterns.Helix(hp, helix);
            Patterns.Loop(hp, loop);

            /* Strutture Secondarie Metodi */
            string[] predizioneT = new string[proteina.Length];                      
            string[] predizioneTC = new string[proteina.Length];                  
            string[] predizioneTCP = new string[proteina.Length];

            // Every residue starts as "O" before the prediction routines receive the arrays.
            for(i = 0;i < predizioneT.Length;i++)
            {
                predizioneTC[i] = "O";
                predizioneT[i] = "O";
                predizioneTCP[i] = "O";
            }
             /***********************************************************/
            Console.WriteLine("Calcolo triple");
            Prediction.Start(workTable, strand, helix, loop, proteina,predizioneT);
             Console.WriteLine("Calcolo triple e coppie");
            Prediction2.Start(strand, helix, loop, proteina, predizioneTC);
             Console.WriteLine("Calcolo triple,coppie e pattern bipolari");
            Prediction3.Start( strand, helix, loop, proteina, predizioneTCP);

            // Pattern must run before the removals, because Polarità is added there. ValIdro can
            // be dropped only at this point, after tmp has been built from it.
            Pattern(workTable, proteina);
            workTable.Columns.Remove("ValIdro");
            workTable.Columns.Remove("Polarità");
            workTable.Columns.Remove("Codice Atonico");
            Stampa.DataBase(nome, proteina, strand, helix, loop, predizioneT, predizioneTC, predizioneTCP);

            Interfaccia C = new Interfaccia(workTable);
            C.Show();
       
    }

    //Metodo di stampa delle tabelle
    public void StampaTabella(DataTable workTable)
    {
            DataRow[] resultRows = workTable.Select(null, null,
                DataViewRowState.CurrentRows);

            // For an empty table, only a message is printed.
            if (resultRows.Length < 1)
            {
                Console.WriteLine("No Current Rows Found");
            }
            else
            {
                // The header row lists each column name and then RowState, matching the values
                // printed per row below.
                foreach (DataColumn column in workTable.Columns)
                {
                    Console.Write("\t{0}", column.ColumnName);
                }

                Console.WriteLine("\tRowState");
                foreach (DataRow row in resultRows)
                {
                    foreach (DataColumn column in workTable.Columns)
                    {
                        Console.Write("\t{0}", row[column]);
                    }

                    Console.WriteLine("\t" + row.RowState);
                }
            }

    }

    public void Pattern(DataTable workTable, string proteina)
    {
         // This holds one polarity string per residue position, filled from the XML file.
         string[] bipolaris = new string[proteina.Length];

         workTable.Columns.Add(("BPx"), typeof(System.String));
         workTable.Columns.Add(("Polarità"), typeof(System.String));
         workTable.Columns.Add(("BPc"), typeof(System.Double));
         workTable.Columns.Add(("BPh"), typeof(System.Double));
         workTable.Columns.Add(("BPs"), typeof(System.Double));

         // Bipolari must fill the array before Triade and Polarità read it, and probabilità
         // depends on the BPx values that Triade writes.
         Bipolari(bipolaris, proteina);
         Triade(workTable, proteina, bipolaris);
         Polarità(workTable, proteina, bipolaris);
         probabilità(workTable, bipolaris);
      
    }

    public void Bipolari(string[] polaris, string proteina)
    {
        int i;

        XmlDocument doc = new XmlDocument();
        doc.Load("ScalaKyteDoolittle.xml");
        XmlElement root = doc.DocumentElement;

        for (i = 0; i < proteina.Length; i++)
        {
            foreach (XmlNode node in root.ChildNodes)
            {
                // The last child's text is taken as the polarity. A position with no matching
                // element stays null.
                if (proteina[i].ToString() == node.Name)
                    polaris[i] = node.LastChild.InnerText;
            }
        }
    }

    public void Triade(DataTable workTable, string proteina, string[] polaris)
    {
        int i;
        DataRow[] resultRows = workTable.Select(null, null,
            DataViewRowState.CurrentRows);

        // The first and last residues lack a neighbour on one side, so their BPx stays null. For
        // example, polarities N, P and P at positions 0 to 2 give row 1 the value "NPP".
        for (i = 1; i < proteina.Length - 1; i++)
        {
            foreach (DataRow row in resultRows)
            {
                // The row is found by comparing No. as text, and every row is scanned for each
                // position.
                if (row["No."].ToString() == i.ToString())
                    row["BPx"] = polaris[i - 1] + polaris[i] + polaris[i + 1];
            }
        }
    }

    public void Polarità(DataTable workTable, string proteina, string[] polaris)
    {
        int i;
        DataRow[] resultRows = workTable.Select(null, null,
            DataViewRowState.CurrentRows);

        for (i = 0; i < proteina.Length; i++)
        {
            foreach (DataRow row in resultRows)
            {
                if (row["No."].ToString() == i.ToString())
                    row["Polarità"] = polaris[i];
            }
        }
    }
    public void probabilità(DataTable workTable, string[] polaris)
    {
        DataRow[] resultRows = workTable.Select(null, null,
            DataViewRowState.CurrentRows);

        foreach (DataRow row in resultRows)
        {
            // Equals returns false on a null cell, so rows with no triple, or with any text other
            // than the eight N/P combinations, keep their BP columns empty. The string literals
            // are converted to the columns' Double type when they are stored.
            if (row["BPx"].Equals("NNN"))
            {
                row["BPc"] = "0.114613181";
                row["BPh"] = "0.106561546";
                row["BPs"] = "0.332410739";
            }
            else if (row["BPx"].Equals("NNP"))
            {
                row["BPc"] = "0.156160458";
                row["BPh"] = "0.151322482";
                row["BPs"] = "0.170218655";
            }
            else if (row["BPx"].Equals("NPN"))
            {
                row["BPc"] = "0.108882521";
                row["BPh"] = "0.12207528";
                row["BPs"] = "0.154165513";
            }
            else if (row["BPx"].Equals("NPP"))
            {
                row["BPc"] = "0.138252149";
                row["BPh"] = "0.137589013";
                row["BPs"] = "0.046221976";
            }
            else if (row["BPx"].Equals("PNN"))
            {
                row["BPc"] = "0.101719198";
                row["BPh"] = "0.156917599";
                row["BPs"] = "0.161084971";
            }
            else if (row["BPx"].Equals("PNP"))
            {
                row["BPc"] = "0.131088825";
                row["BPh"] = "0.104272635";
                row["BPs"] = "0.082756712";
            }
            else if (row["BPx"].Equals("PPN"))
            {
                row["BPc"] = "0.130372493";
                row["BPh"] = "0.134282808";
                row["BPs"] = "0.038472184";
            }
            else if (row["BPx"].Equals("PPP"))
            {
                row["BPc"] = "0.118911175";
                row["BPh"] = "0.086978637";
                row["BPs"] = "0.01466925";
            }
        }
    }

}

}
