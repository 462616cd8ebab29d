/*
 * Tests BBSP's hit filter and HCAM comparison against the MySQL databases in the settings. The
 * constructor gives each test a new working directory with HCAM's scale file and resets Global
 * rows 901 and 902 and their legenda classes to known fragments. SalvaPredizione stores an HCAM
 * table named P plus FilterBBSP.proteina, built from BBSP's own prediction of chosen fragments so
 * agreement is known in advance.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BBSP;
using Xunit;

namespace Tests
{
    public class BBSPTests
    {
        //Protein di Tests.dll.config: la predizione di HCAM sta nella tabella P1TST
        const string Proteina = "MQIFVKTLTGKTITLEVEPSDTIENVKAKI";
        readonly string proteina;

        public BBSPTests()
        {
            // Calling Ambiente first runs its static constructor, so the settings are loaded
            // before ConnectionString is read.
            Ambiente.NuovaCartella();
            HCAM.Program.FileIdro();   //la scala che HCAM scrive nella stessa cartella di lavoro
            proteina = FilterBBSP.proteina;
            string sequenze = BBSP.Properties.Settings.Default.ConnectionString;
            // Deleting before inserting makes every test start from the same two rows, whatever
            // earlier runs left.
            Ambiente.Query(sequenze, "DELETE FROM Global WHERE ID IN (901, 902); DELETE FROM legenda WHERE Subclass IN ('T.1', 'T.2')");
            Ambiente.Query(sequenze, "INSERT INTO Global VALUES (901, 'GSHMKLVTIEGRDNAQKLLEEAG', 'T.1', '9ABC', 10), " +
                "(902, 'MSTNPKPQRKTKRNTNRRPQDVKFPGG', 'T.2', '9XYZ', 1); " +
                "INSERT INTO legenda VALUES ('T.1', 'Test alpha'), ('T.2', 'Test beta')");
        }

        //Predizione del frammento con BBSP.Prediction, come in HCAMod
        static string Predici(string frammento)
        {
            string predizione = "";
            HCAMod.SecondaryStruct(frammento, ref predizione);
            return predizione;
        }

        //Salva con HCAM la tabella P<Protein>: la predizione in lettere (H, L, S, O), poi O fino alla fine
        void SalvaPredizione(string lettere)
        {
            // Letters other than H, L or S map to O; for example "HL" padded to the 30-residue
            // protein gives Helix, Loop and 28 O.
            string[] pred = lettere.PadRight(Proteina.Length, 'O')
                .Select(c => c == 'H' ? "Helix" : c == 'L' ? "Loop" : c == 'S' ? "Strand" : "O").ToArray();
            // The strand, helix and loop states have 26 entries, length minus 4, since the first
            // and last two residues get none.
            string[] shl = Enumerable.Repeat("O", Proteina.Length - 4).ToArray();
            HCAM.Stampa.DataBase("P" + proteina, Proteina, shl, shl, shl, pred, pred, pred);
        }

        static string Intestazione()
        {
            // Thirteen header lines, matching the Skip(13) applied to the filter and text outputs.
            return string.Concat(Enumerable.Range(1, 13).Select(i => "intestazione " + i + "\n"));
        }

        [Fact]
        public void Filtra_tiene_il_miglior_hit_e_scrive_i_risultati()
        {
            // Residues 5 to 10 get the prediction of KLVTIE and 12 to 16 that of TNPKP, the
            // matched sequences reported for the hits at SPIS 5 and 12, so both score 100.
            SalvaPredizione("OOOOO" + Predici("KLVTIE") + "O" + Predici("TNPKP"));
            Directory.CreateDirectory(proteina);
            File.WriteAllText(Path.Combine(proteina, "PartialResults-S-" + proteina + ".txt"), Intestazione() +
                "SPIS:5 SMI:KTLTGK IDBB:901 PDB:9ABC SPMS:12 Len:6 Score:0.8 Matches: 3 4 \n" +
                "SPIS:12 SMI:ITLEV IDBB:902 PDB:9XYZ SPMS:3 Len:5 Score:1.2 Matches: 1 \n" +
                "SPIS:5 SMI:KTLTGK IDBB:901 PDB:9ABC SPMS:14 Len:6 Score:0.3 Matches: 5 \n");
            File.WriteAllText(Path.Combine(proteina, "PartialResults-C-" + proteina + ".txt"), Intestazione() +
                "SPIS:5 SMI:KTLTGK IDBB:901 PDB:9ABC SPMS:14 Len:6 Score:1.5 Matches: 8 \n" +
                "SPIS:5 SMI:KTLTGK IDBB:901 PDB:9ABC SPMS:14 Len:6 Score:0.9 Matches: 7 \n");

            //Chiude il messaggio finale
            Timer chiudi = new Timer();
            chiudi.Interval = 300;
            // The timer ticks only while a message loop runs, so it closes the message box shown
            // inside Filtra and lets the call return; ToArray copies the list because closing
            // forms changes it.
            chiudi.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); };
            chiudi.Start();
            FilterBBSP.Filtra();
            chiudi.Stop();

            // For each file, hits with the same SPIS and IDBB keep only the lowest score (0.3 over
            // 0.8, 0.9 over 1.5), and the S file's hits come before the C file's.
            Assert.Equal(new[] {
                "SPIS:5 SMI:KTLTGK IDBB:901 PDB:9ABC SPMS:14 Len:6 Score:0.3 Matches: 5 ",
                "SPIS:12 SMI:ITLEV IDBB:902 PDB:9XYZ SPMS:3 Len:5 Score:1.2 Matches: 1 ",
                "SPIS:5 SMI:KTLTGK IDBB:901 PDB:9ABC SPMS:14 Len:6 Score:0.9 Matches: 7 " },
                File.ReadAllLines(Path.Combine(proteina, "PartialResultsFilter-" + proteina + ".txt")).Skip(13));

            string[] txt = File.ReadAllLines(Path.Combine(proteina, "OutputGlobalResult-" + proteina + ".txt")).Skip(13).ToArray();
            Assert.Equal(new[] { "Input Sequence: KTLTGK", "Starting position of input sequence: 5",
                "Matched sequence/Prediction: KLVTIE", "PDB ID of matched sequence: 9ABC", "Starting position of matched sequence: 14",
                "Structural Class: Test alpha", "Normalised Score: 0.3", "HCAM Score: 100", "--------------------------------------------" },
                txt.Take(9));
            Assert.Equal("Normalised Score: 0.9", txt[15]);
            Assert.Equal(new[] { "Matched sequence/Prediction: TNPKP", "PDB ID of matched sequence: 9XYZ",
                "Starting position of matched sequence: 3", "Structural Class: Test beta", "Normalised Score: 1.2", "HCAM Score: 100" },
                txt.Skip(20).Take(6));

            // The CSV is ordered by starting position, so both SPIS 5 hits precede the SPIS 12
            // one.
            Assert.Equal(new[] { "SMI,SPIS,MSP,PDB,SPMS,SC,NSCORE,HCAMS",
                "KTLTGK,5,KLVTIE,9ABC,14,Test alpha,0.3,100",
                "KTLTGK,5,KLVTIE,9ABC,14,Test alpha,0.9,100",
                "ITLEV,12,TNPKP,9XYZ,3,Test beta,1.2,100" },
                File.ReadAllLines(Path.Combine(proteina, "OutputGlobalResult-" + proteina + ".csv")));
        }

        static Hits Hit(int inizio, int idbb, double score)
        {
            Hits h = new Hits();
            h.inizio = inizio;
            h.IdCL = idbb;
            h.Score = score;
            return h;
        }

        [Fact]
        public void OrdinaPos_per_posizione_poi_IDBB_poi_score()
        {
            Hits[] hits = { Hit(12, 3, 0.5), Hit(5, 9, 0.2), Hit(5, 2, 0.9), Hit(12, 3, 0.1), Hit(5, 2, 0.4), Hit(1, 7, 2.0) };
            // Sorting is in place by start, then IDBB, then ascending score, as the ties 5/2 and
            // 12/3 show.
            FilterBBSP.OrdinaPos(hits, 0, hits.Length);
            Assert.Equal("1/7/2 5/2/0.4 5/2/0.9 5/9/0.2 12/3/0.1 12/3/0.5",
                string.Join(" ", hits.Select(h => h.inizio + "/" + h.IdCL + "/" + h.Score)));
        }

        [Fact]
        public void Punteggio_HCAM_quota_di_residui_concordi_e_meno_uno_sotto_i_cinque()
        {
            //Frammento di 8 residui: le prime 3 posizioni salvate discordano dalla sua predizione
            string frammento = Predici("KLVTIEGR");
            // L becomes S and any other letter L, so the first three saved positions always
            // disagree with the fragment's own prediction.
            string discorde = string.Concat(frammento.Take(3).Select(c => c == 'L' ? 'S' : 'L')) + frammento.Substring(3);
            // Two leading O put the fragment at residues 2 to 9, where both hits start.
            SalvaPredizione("OO" + discorde);

            Hits lungo = Hit(2, 901, 1);
            lungo.sequenza = "FVKTLTGK";
            lungo.InizioCL = 14;
            Hits corto = Hit(2, 901, 1);
            corto.sequenza = "FVKT";
            Hits[] hits = { lungo, corto };
            HCAMod.Compare(hits, 2);

            // Five of eight residues agree; integer arithmetic gives 500 / 8 = 62.
            Assert.Equal(5 * 100 / 8, hits[0].ScoreHCAM);
            // With only four residues the score is -1 rather than a percentage.
            Assert.Equal(-1, hits[1].ScoreHCAM);
        }
    }
}
