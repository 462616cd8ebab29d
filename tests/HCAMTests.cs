/*
 * Tests HCAM against the MySQL databases in its settings: the prediction driven through the
 * window, the Kyte-Doolittle scale file and values, the three hydrophobicity patterns, and the
 * cleanup, palindrome, block and subgroup steps of Prediction, Prediction2 and Prediction3,
 * several alongside BBSP.Prediction. Further tests cover empty blocks, unreachable databases and
 * the saved table layout. Each test starts in a new working directory, and those that need the
 * scale call Program.FileIdro first; database rows and settings a test changes are put back in
 * finally blocks.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using HCAM;
using MySql.Data.MySqlClient;
using Xunit;

namespace Tests
{
    public class HCAMTests
    {
        //Sequenza d'esempio del README (ubiquitina): i dati segnaposto di S0, H0 e L0 vi trovano un riscontro
        const string Ubiquitina = "MQIFVKTLTGKTITLEVEPSDTIENVKAKIQDKEGIPPDQQRLIFAGKQLEDGRTLSDYNIQKESTLHLVLRLRGG";
        readonly string Predizioni;

        /// <summary>
        /// NuovaCartella runs Ambiente's static constructor first, so the connection string read
        /// next is the one copied from the test configuration.
        /// </summary>
        public HCAMTests()
        {
            Ambiente.NuovaCartella();
            Predizioni = HCAM.Properties.Settings.Default.PredizioniConnectionString;
        }

        [Fact]
        public void Predizione_dalla_finestra_salvata_e_mostrata()
        {
            Input finestra = new Input();
            try
            {
                // PerformClick raises Click only on a control that can be selected, which needs
                // the window shown; the handler runs synchronously, so the table exists when
                // queried.
                finestra.Show();
                finestra.nome.Text = "TestUbiquitina";
                finestra.sequenza.Text = Ubiquitina;
                finestra.avvia.PerformClick();

                // The table takes the name typed in the window and holds one row per residue.
                var righe = Ambiente.Query(Predizioni,
                    "SELECT Amino, Strand, Helix, Loops, Prediz_T, Prediz_TC, Prediz_TCP FROM TestUbiquitina ORDER BY Indice");
                Assert.Equal(Ubiquitina, string.Concat(righe.Select(r => r[0])));
                // Skip(1) drops Amino, leaving Strand, Helix, Loops and the three predictions in
                // that order.
                foreach (int i in new[] { 41, 42, 43 })
                    Assert.Equal(new object[] { "S", "O", "O", "Strand", "Strand", "Strand" }, righe[i].Skip(1));
                foreach (int i in new[] { 64, 65, 66, 67 })
                    Assert.Equal(new object[] { "O", "H", "O", "Helix", "Helix", "Helix" }, righe[i].Skip(1));
                // Column 3 is Loops, so residue 47 carries the loop state L.
                Assert.Equal("L", righe[47][3]);
                //La coppia RG (73-74) è sempre Loop
                foreach (int i in new[] { 73, 74 })
                    Assert.Equal(new object[] { "Loop", "Loop", "Loop" }, righe[i].Skip(4));

                //La finestra dei risultati mostra la stessa predizione e la media mobile su cinque residui
                DataTable tabella = (DataTable)Application.OpenForms.OfType<Interfaccia>().Single().griglia.DataSource;
                Assert.Equal(righe.Select(r => r[4]), tabella.Rows.Cast<DataRow>().Select(r => r["Sec. Str."]));
                Assert.Equal(1.98, tabella.Rows[2]["Hp"]);   //(1.9 - 3.5 + 4.5 + 2.8 + 4.2) / 5
                Assert.Equal(-1.2, tabella.Rows[73]["Hp"]);  //(-4.5 + 3.8 - 4.5 - 0.4 - 0.4) / 5
                // Hp at row i averages residues i - 2 to i + 2, so the first two and last two
                // rows, lacking a full window, hold DBNull.
                foreach (int i in new[] { 0, 1, 74, 75 })
                    Assert.Equal(DBNull.Value, tabella.Rows[i]["Hp"]);
            }
            finally
            {
                // Closing every form even after a failed assertion keeps the Single lookup of
                // later runs valid; ToArray is needed because closing changes OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    f.Close();
            }
        }

        [Fact]
        public void Scala_Kyte_Doolittle_valori_e_polarita()
        {
            // FileIdro writes ScalaKyteDoolittle.xml into the working directory with one child
            // element per amino acid.
            Program.FileIdro();
            XmlDocument scala = new XmlDocument();
            scala.Load("ScalaKyteDoolittle.xml");
            Assert.Equal(20, scala.DocumentElement.ChildNodes.Count);

            Tabella tabella = new Tabella();
            // Only the three columns that FillSequenceRows and ValoriIdro use are created; each
            // residue of IAGPKRW becomes one row.
            DataTable t = new DataTable();
            t.Columns.Add("No.", typeof(int));
            t.Columns.Add("aa", typeof(char));
            t.Columns.Add("ValIdro", typeof(double));
            tabella.FillSequenceRows(t, "IAGPKRW");
            tabella.ValoriIdro(t);
            Assert.Equal(new[] { 4.5, 1.8, -0.4, -1.6, -3.9, -4.5, -0.9 }, t.Rows.Cast<DataRow>().Select(r => (double)r["ValIdro"]));

            string[] polari = new string[7];
            tabella.Bipolari(polari, "IAGPKRW");
            // Expected codes: P gets R, K and R get P, and the rest N.
            Assert.Equal(new[] { "N", "N", "N", "R", "P", "P", "N" }, polari);
        }

        static string Cerca(Action<double[], string[]> pattern, params double[] idro)
        {
            // The label array starts all null and string.Concat joins null as empty, so a result
            // of full length shows the pattern wrote every position.
            string[] sequenza = new string[idro.Length];
            pattern(idro, sequenza);
            return string.Concat(sequenza);
        }

        [Fact]
        public void Patterns_trovano_solo_il_proprio_profilo()
        {
            // Each profile is given to its own pattern here; the pattern marks the inner positions
            // and leaves O at both ends.
            double[] strand = { -2.24, -0.64, 0.62, 1.68, 2.5 };
            Assert.Equal("OSSSO", Cerca(Patterns.Strand, strand));
            Assert.Equal("OHHHHO", Cerca(Patterns.Helix, -2.48, -1.02, -0.88, 0.58, 1.58, 2.48));
            Assert.Equal("OLLLO", Cerca(Patterns.Loop, 0.96, -0.64, -0.44, -1.5, -0.5));

            // Each pattern must leave O everywhere on another pattern's profile and on a flat zero
            // one.
            Assert.Equal("OOOOO", Cerca(Patterns.Helix, strand));
            Assert.Equal("OOOOO", Cerca(Patterns.Loop, strand));
            Assert.Equal("OOOOO", Cerca(Patterns.Strand, 0, 0, 0, 0, 0));
        }

        [Fact]
        public void Pulitura_delle_tre_predizioni()
        {
            // The input is rebuilt each round because Pulitura edits the array in place.
            foreach (Action<string[]> pulitura in new Action<string[]>[] { Prediction.Pulitura, Prediction2.Pulitura, Prediction3.Pulitura })
            {
                string[] predic = "O Helix Helix Helix O Strand Strand O Loop O Loop Loop O Loop Loop O Helix Helix Helix Helix O".Split(' ');
                pulitura(predic);
                // Expected: the three-residue helix, the two-residue strand and the lone Loop
                // become O, the O between two Loop pairs fills to five Loops, and the four-residue
                // helix stays.
                Assert.Equal("O O O O O O O O O O Loop Loop Loop Loop Loop O Helix Helix Helix Helix O", string.Join(" ", predic));
            }
        }

        [Fact]
        public void Palindromi_delle_tre_predizioni()
        {
            const string proteina = "KKGGKKKKPKKPKKKGASKKK";
            foreach (Action<string, string[], string[]> palindrome in
                new Action<string, string[], string[]>[] { Prediction.Palindrome, Prediction2.Palindrome, Prediction3.Palindrome })
            {
                foreach (string loop in new[] { "O", "L" })
                {
                    string[] predic = Enumerable.Repeat("O", proteina.Length).ToArray();
                    // The loop states have length minus 4, as HCAM's state arrays; setting them
                    // all to L is what removes the GAS marking.
                    palindrome(proteina, predic, Enumerable.Repeat(loop, proteina.Length - 4).ToArray());
                    //GG, P..P e, solo fuori da un loop già trovato, GA seguito da S
                    string atteso = loop == "O" ? "..LL....LLLL...LLL..." : "..LL....LLLL.........";
                    Assert.Equal(atteso, string.Concat(predic.Select(p => p == "Loop" ? "L" : ".")));
                }
            }
            //La coppia GG nelle ultime due posizioni; APE con fuori da un loop solo la posizione di A
            foreach (Action<string, string[], string[]> palindrome in
                new Action<string, string[], string[]>[] { Prediction.Palindrome, Prediction2.Palindrome, Prediction3.Palindrome, BBSP.Prediction.Palindrome })
            {
                string[] predic = Enumerable.Repeat("O", 9).ToArray();
                // Nine residues with five states, the second of them O; GG sits at the last two
                // indices, so the pair check must reach the end of the sequence.
                palindrome("KKKAPEKGG", predic, Stati("LOLLL"));
                Assert.Equal("...LLL.LL", string.Concat(predic.Select(p => p == "Loop" ? "L" : ".")));
            }
        }

        static string[] Stati(string stati)
        {
            return stati.Select(c => c.ToString()).ToArray();
        }

        //Blocchi delle tre predizioni di HCAM e di quella che BBSP usa in HCAMod
        [Fact]
        public void Blocchi_fino_all_ultima_posizione()
        {
            Program.FileIdro();   //Prediction3 legge la polarità dalla scala
            //Blocco S-H con un sottogruppo L in coda, poi blocco S-H-L: entrambi arrivano all'ultima posizione; lo stesso S-H dalla posizione 0
            foreach (string stati in new[] { "OSSSSSSS OHHHHHHH OOOOOLLL", "OSSSSSSS OHHHHHHH OLLLLLLL", "SSSSSSSS HHHHHHHH OOOOOLLL" })
                foreach (var blocchi in new Action<string[], string[], string[], string, string[]>[] {
                    Prediction.Blocchi, Prediction2.Blocchi, Prediction3.Blocchi, BBSP.Prediction.Blocchi })
                {
                    string[] predic = Enumerable.Repeat("O", 12).ToArray();
                    // S, H and L states come from the three space-separated words, eight states
                    // for twelve residues.
                    string[] shl = stati.Split(' ');
                    blocchi(Stati(shl[0]), Stati(shl[1]), Stati(shl[2]), "MKTAYIAKQRQI", predic);
                    int inizio = shl[0].IndexOf('S');
                    // The checked range runs from residue 2 + inizio to residue 9, the residue of
                    // the last state: Skip(3).Take(7) covers 3 to 9 in the first two cases,
                    // Skip(2).Take(8) covers 2 to 9 in the third.
                    Assert.DoesNotContain("O", predic.Skip(2 + inizio).Take(8 - inizio));
                }
        }

        [Fact]
        public void Sottogruppi_ripartono_dalla_scelta_del_blocco()
        {
            Program.FileIdro();
            //Il primo e il terzo sottogruppo cambiano la scelta del blocco, il secondo no; in SL il primo ha la tripla critica KAK
            const string sottogruppi = "OxxxxOOxxxxOOxxxxOOO";
            const string SH_SL = "MFTWKAKLDNPQWYSCSCEMLTPD", HL = "RQFVHIDGMVDMINKWHAQPQTHP";
            var metodi = new Action<int, int, string, string[], string[]>[][] {
                new Action<int, int, string, string[], string[]>[] { Prediction.PunteggioSH, Prediction.PunteggioSL, Prediction.PunteggioHL },
                new Action<int, int, string, string[], string[]>[] { Prediction2.PunteggioSH, Prediction2.PunteggioSL, Prediction2.PunteggioHL },
                new Action<int, int, string, string[], string[]>[] { Prediction3.PunteggioSH, Prediction3.PunteggioSL, Prediction3.PunteggioHL },
                new Action<int, int, string, string[], string[]>[] { BBSP.Prediction.PunteggioSH, BBSP.Prediction.PunteggioSL, BBSP.Prediction.PunteggioHL } };
            foreach (var punteggio in metodi)
                for (int m = 0; m < 3; m++)
                {
                    string[] predic = Enumerable.Repeat("O", 24).ToArray();
                    // "LHS"[m] fills the subgroups with the state outside each pair: L for SH, H
                    // for SL, S for HL.
                    punteggio[m](2, 21, m < 2 ? SH_SL : HL, predic, Stati(sottogruppi.Replace('x', "LHS"[m])));
                    // Residues 3, 9 and 15 are the first of each subgroup, two after its state
                    // index; predic[2] holds the block's choice, so x=x means the first and third
                    // subgroups differ from it and the middle one matches.
                    Assert.Equal("x=x", string.Concat(new[] { 3, 9, 15 }.Select(p => predic[p] == predic[2] ? "=" : "x")));
                }

            //Un blocco SL che sceglie Loop: i sottogruppi H si confrontano con Loop (qui solo le triple: Prediction2 e 3 pesano anche le coppie)
            foreach (var punteggioSL in new Action<int, int, string, string[], string[]>[] { Prediction.PunteggioSL, BBSP.Prediction.PunteggioSL })
            {
                string[] predic = Enumerable.Repeat("O", 24).ToArray();
                punteggioSL(2, 21, "EPLTSAMYPLAGHMWFMQHKEPVN", predic, Stati(sottogruppi.Replace('x', 'H')));
                // This sequence makes the SL block pick Loop, so the H subgroups are weighed
                // against Loop.
                Assert.Equal("Loop", predic[2]);
                Assert.Equal("x=x", string.Concat(new[] { 3, 9, 15 }.Select(p => predic[p] == predic[2] ? "=" : "x")));
            }
        }

        [Fact]
        public void Blocco_vuoto_senza_punteggi_resta_nella_sequenza()
        {
            Program.FileIdro();
            //Senza conteggi per la tripla WWW i punteggi sono tutti zero: il blocco si allarga fino a tutta la sequenza
            string pattern = HCAM.Properties.Settings.Default.PatternConnectionString;
            // {0} is the current triple and {1} its replacement in the three weight tables, so the
            // same text hides WWW and restores it.
            const string nascondi = "UPDATE Strand_W SET triple = '{1}' WHERE triple = '{0}'; UPDATE Helix_W SET triple = '{1}' WHERE triple = '{0}'; " +
                "UPDATE Loop_W SET triple = '{1}' WHERE triple = '{0}'";
            Ambiente.Query(pattern, string.Format(nascondi, "WWW", "www"));
            try
            {
                foreach (Action<string, string[]> vuoti in new Action<string, string[]>[] { Prediction.BlocchiVuoti, Prediction2.BlocchiVuoti, Prediction3.BlocchiVuoti })
                {
                    string[] predic = Enumerable.Repeat("O", 6).ToArray();
                    vuoti("WWWWWW", predic);
                    // With all scores zero the block covers all six residues and leaves every one
                    // O.
                    Assert.All(predic, p => Assert.Equal("O", p));
                }
            }
            finally
            {
                // Restored in finally so a failed assertion does not leave the shared pattern
                // database changed.
                Ambiente.Query(pattern, string.Format(nascondi, "www", "WWW"));
            }
        }

        [Fact]
        public void Database_irraggiungibile_da_errore_di_connessione()
        {
            //Nessun server sulla porta 1: l'errore è quello della connessione, non di un comando su una connessione chiusa
            var hcam = HCAM.Properties.Settings.Default;
            var bbsp = BBSP.Properties.Settings.Default;
            string pattern = hcam.PatternConnectionString, predizioni = hcam.PredizioniConnectionString, patternBBSP = bbsp.PatternConnectionString;
            // Only a literal PORT=3306 in each string is rewritten; the indexer changes the
            // settings for the whole test process.
            hcam["PatternConnectionString"] = pattern.Replace("PORT=3306", "PORT=1");
            bbsp["PatternConnectionString"] = patternBBSP.Replace("PORT=3306", "PORT=1");
            hcam["PredizioniConnectionString"] = predizioni.Replace("PORT=3306", "PORT=1");
            try
            {
                // Each call must open its own connection and let the MySqlException from opening
                // it through.
                Assert.Throws<MySqlException>(() => Stampa.DataBase("TestStampa", "KLMNPQ", new string[2], new string[2], new string[2],
                    new string[6], new string[6], new string[6]));
                Assert.Throws<MySqlException>(() => Patterns.Strand(new double[5], new string[5]));
                Assert.Throws<MySqlException>(() => Prediction.PunteggioSH(2, 6, "KLMNPQRS", new string[8], Stati("OOOOOO")));
                Assert.Throws<MySqlException>(() => BBSP.Prediction.PunteggioSH(2, 6, "KLMNPQRS", new string[8], Stati("OOOOOO")));
            }
            finally
            {
                hcam["PatternConnectionString"] = pattern;
                bbsp["PatternConnectionString"] = patternBBSP;
                hcam["PredizioniConnectionString"] = predizioni;
            }
        }

        [Fact]
        public void Stampa_salva_senza_SHL_le_prime_e_le_ultime_due_righe()
        {
            string[] pred = { "Loop", "Loop", "Strand", "Helix", "O", "O" };
            Stampa.DataBase("TestStampa", "ACDEFGHI", new string[4], new string[4], new string[4], new string[8], new string[8], new string[8]);
            // The second call replaces the eight-residue table of the first, which the six-row
            // count below proves.
            Stampa.DataBase("TestStampa", "KLMNPQ", new[] { "S", "O" }, new[] { "O", "H" }, new[] { "L", "O" }, pred, pred, pred);

            //La tabella con lo stesso nome viene sostituita
            var righe = Ambiente.Query(Predizioni, "SELECT Indice, Amino, Strand, Helix, Loops, Prediz_T FROM TestStampa ORDER BY Indice");
            Assert.Equal(6, righe.Count);
            foreach (int i in new[] { 0, 1, 4, 5 })
                Assert.Equal(new object[] { DBNull.Value, DBNull.Value, DBNull.Value }, righe[i].Skip(2).Take(3));
            // SHL entry k lands in row k + 2: row 2 is M with S, O, L, and row 3 is N with O, H,
            // O.
            Assert.Equal(new object[] { 2, "M", "S", "O", "L", "Strand" }, righe[2]);
            Assert.Equal(new object[] { 3, "N", "O", "H", "O", "Helix" }, righe[3]);
        }
    }
}
