/*
 * Predicts a secondary-structure label (Strand, Helix, Loop, or O for unassigned) for each residue
 * of a protein sequence and writes the labels into a DataTable. Start runs fixed passes over one
 * shared Predic array. Orfani seeds labels from runs of single-class flags, Palindrome stamps Loop
 * over residue motifs, and Pulitura trims short runs. Blocchi then scores mixed-flag blocks,
 * Pulitura trims again, and BlocchiVuoti fills long unassigned gaps. The Strand, Helix and Loop
 * flag arrays sit two places behind Predic and the sequence, so flag index j describes residue j +
 * 2, and each scoring method opens its own MySQL connection to read triplet tables.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using MySql;

namespace BBSP
{
    /// <summary>
    /// Holds only static methods; all state passes through the arrays given to Start, and Predic is
    /// changed in place by each pass.
    /// </summary>
    class Prediction
    {
        /// <summary>
        /// Predic must hold at least two more entries than Strand, since Orfani and Blocchi write
        /// and read up to index Strand.Length + 1. Entries that later passes should treat as free
        /// must hold O, because Blocchi, Pulitura and BlocchiVuoti look for O to find untouched
        /// residues.
        /// </summary>
        public static void Start(DataTable workTable, string[] Strand, string[] Helix, string[] Loop, string proteina, string[] Predic)
        {

            Console.WriteLine("Prediction with triple");

            // Seeding comes first: only stretches where exactly one flag class is set get labels
            // here.
            Orfani(Strand,Helix,Loop,proteina,Predic);

            // Motif labels are written over whatever Orfani set, so a pair such as GG ends as Loop
            // even inside a seeded helix.
            Palindrome(proteina, Predic, Loop);

            // Cleaning before Blocchi turns short runs back to O, which makes those residues
            // available to block scoring, since Blocchi only extends over O entries.
            Pulitura(Predic);

            Blocchi(Strand, Helix, Loop, proteina, Predic);
 
            // A second cleaning trims short runs left by block scoring before the gap filler looks
            // for O runs.
            Pulitura(Predic);

            // Runs last, so it only sees residues that no earlier pass labelled or that cleaning
            // reset.
            BlocchiVuoti(proteina, Predic);

            // Rows are taken in the table's current order, and n is the row's position. A label is
            // copied only when the row's No. column, as text, equals that position, so a table
            // numbered 0, 1, 2 in order gets every label, while a row whose No. is 1 at position 0
            // is skipped.
            DataRow[] rows = workTable.Select("", "", DataViewRowState.CurrentRows);
            int n = 0;
            foreach (DataRow row in rows)
            {
                if (row["No."].ToString() == n.ToString())
                    row["Sec. Str."] = Predic[n];
                n++;
            }
        }

        /// <summary>
        /// Labels residues from flag stretches that carry a single class. Each window of three
        /// pure-strand flags (S, O, O) at i..i+2 writes Strand to Predic[i+2..i+4], the residues
        /// those flags describe, and pure-loop windows (O, O, L) write Loop the same way. Four
        /// pure-helix flags (O, H, O) write Helix to Predic[i+2..i+5]. Overlapping windows add up,
        /// so five strand flags at 10..14 label residues 12 to 16.
        /// </summary>
        public static void Orfani(string[] Strand, string[] Helix, string[] Loop, string proteina, string[] Predic)
        {
            int i;
            #region STRAND / LOOP
            // The bound Strand.Length - 2 keeps i + 2 inside the flag arrays; the Predic writes
            // reach i + 4, at most Strand.Length + 1.
            for (i = 0; i < Strand.Length - 2; i++)
            {
                if ((Strand[i] == "S" && Helix[i] == "O") && Loop[i] == "O")
                {
                    if ((Strand[i + 1] == "S" && Helix[i + 1] == "O") && Loop[i + 1] == "O")
                    {
                        if ((Strand[i + 2] == "S" && Helix[i + 2] == "O") && Loop[i + 2] == "O")
                        {
                            Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = "Strand";
                            Console.WriteLine("strand " + i);
                        }
                    }
                }
                else if ((Strand[i] == "O" && Helix[i] == "O") && Loop[i] == "L")
                {
                    if ((Strand[i + 1] == "O" && Helix[i + 1] == "O") && Loop[i + 1] == "L")
                    {
                        if ((Strand[i + 2] == "O" && Helix[i + 2] == "O") && Loop[i + 2] == "L")
                        {
                            Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = "Loop";
                            Console.WriteLine("loop " + i);
                        }
                    }
                }
            }
            // Helix needs four pure flags rather than three, and this sweep runs after the strand
            // and loop sweep, so where the written spans overlap, Helix replaces their labels.
            for (i = 0; i < Strand.Length - 3; i++)
            {
                if ((Strand[i] == "O" && Helix[i] == "H") && Loop[i] == "O")
                {
                    if ((Strand[i + 1] == "O" && Helix[i + 1] == "H") && Loop[i + 1] == "O")
                    {
                        if ((Strand[i + 2] == "O" && Helix[i + 2] == "H") && Loop[i + 2] == "O")
                        {
                            if ((Strand[i + 3] == "O" && Helix[i + 3] == "H") && Loop[i + 3] == "O")
                            {
                                Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = Predic[i + 5] = "Helix";
                                Console.WriteLine("helix " + i);
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Stamps Loop over every residue of short sequence motifs. These are adjacent pairs of G
        /// or P with R, S, N or D in either order, plus GG and GP/PG; three-residue patterns with G
        /// or P at both ends, or GPD, PGD and their reverses; selected A-containing triplets; and
        /// four-residue windows that start with G or P and end in P. It indexes Predic and proteina
        /// directly, with no flag offset, overwrites existing labels and echoes the residue at i
        /// for each match.
        /// </summary>
        public static void Palindrome(string proteina, string[] Predic, string[] Loop)
        {
            int i;
            #region Palindrome
            // The bound Length - 1 keeps proteina[i + 1] in range, and each later sweep shortens
            // its bound by the width of its window. The tests are independent ifs, so one position
            // can match several and be written more than once with the same value.
            for (i = 0; i < proteina.Length-1; i++)
            {
                #region GG
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "R") ||
                    (proteina[i].ToString() == "R" && proteina[i + 1].ToString() == "G"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "S") ||
                    (proteina[i].ToString() == "S" && proteina[i + 1].ToString() == "G"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "N") ||
                     (proteina[i].ToString() == "N" && proteina[i + 1].ToString() == "G"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "D") ||
                    (proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "G"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                #endregion

                #region PP
                if ((proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "R") ||
                    (proteina[i].ToString() == "R" && proteina[i + 1].ToString() == "P"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "S") ||
                    (proteina[i].ToString() == "S" && proteina[i + 1].ToString() == "P"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "N") ||
                    (proteina[i].ToString() == "N" && proteina[i + 1].ToString() == "P"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "D") ||
                    (proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "P"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "G") ||
                    (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "P"))
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                #endregion
            }


            // The middle residue is ignored in the G?G, P?P and G?P/P?G tests, so GAG or PLG marks
            // all three residues as Loop.
            for (i = 0; i < proteina.Length - 2; i++)
            {

                #region GPD-DPG = GG-PP
                if ((proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "D") ||
                    (proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "G"))
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                    Console.Write(proteina[i]);
                }

                if ((proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "G" && proteina[i + 2].ToString() == "D") ||
                    (proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "G" && proteina[i + 2].ToString() == "P"))
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "G" && proteina[i + 2].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "P" && proteina[i + 2].ToString() == "P")
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                    Console.Write(proteina[i]);
                }
                if ((proteina[i].ToString() == "G" && proteina[i + 2].ToString() == "P") ||
                     (proteina[i].ToString() == "P" && proteina[i + 2].ToString() == "G"))
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                    Console.Write(proteina[i]);
                }
                #endregion
            }


            // AP followed by E, H, S, G or N; the mirrored forms ending in PA; and GA followed by
            // one of ten residues, or one of those residues followed by AG.
            for (i = 0; i < proteina.Length - 2; i++)
            {
                #region Altri
                // Below i = 2, Loop[i - 2] would be a negative index, so the flag test is skipped
                // there, as it is for i beyond Loop.Length. Elsewhere a motif counts only when at
                // least one of Loop[i - 2], Loop[i - 1] and Loop[i], the flags for residues i to i
                // + 2, is O.
                if (i < 2 || i > Loop.Length)
                {
                    if (proteina[i].ToString() == "A" && proteina[i + 1].ToString() == "P")
                        if (proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "H" ||
                            proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "N")
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    if (proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "A")
                        if (proteina[i].ToString() == "E" || proteina[i].ToString() == "H" ||
                            proteina[i].ToString() == "S" || proteina[i].ToString() == "G" || proteina[i].ToString() == "N")
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }

                    if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "A")
                        if (proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "A" ||
                            proteina[i + 2].ToString() == "T" || proteina[i + 2].ToString() == "D" ||
                            proteina[i + 2].ToString() == "R" || proteina[i + 2].ToString() == "G" ||
                            proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "K" ||
                            proteina[i + 2].ToString() == "F" || proteina[i + 2].ToString() == "H")
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    if (proteina[i + 1].ToString() == "A" && proteina[i + 2].ToString() == "G")
                        if (proteina[i].ToString() == "S" || proteina[i].ToString() == "A" ||
                            proteina[i].ToString() == "T" || proteina[i].ToString() == "D" ||
                            proteina[i].ToString() == "R" || proteina[i].ToString() == "G" ||
                            proteina[i].ToString() == "E" || proteina[i].ToString() == "K" ||
                            proteina[i].ToString() == "F" || proteina[i].ToString() == "H")
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                }
                else
                {
                    // The same four motifs as the branch above, each with the flag condition added
                    // to its first test.
                    if (proteina[i].ToString() == "A" && proteina[i + 1].ToString() == "P" &&
                        (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O"))
                        if (proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "H" ||
                            proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "N")
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    if (proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "A" &&
                        (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O"))
                        if (proteina[i].ToString() == "E" || proteina[i].ToString() == "H" ||
                            proteina[i].ToString() == "S" || proteina[i].ToString() == "G" || proteina[i].ToString() == "N")
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "A" &&
                        (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O"))
                        if (proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "A" ||
                            proteina[i + 2].ToString() == "T" || proteina[i + 2].ToString() == "D" ||
                            proteina[i + 2].ToString() == "R" || proteina[i + 2].ToString() == "G" || 
                            proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "K" ||
                            proteina[i + 2].ToString() == "F" || proteina[i + 2].ToString() == "H")
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    if (proteina[i + 1].ToString() == "A" && proteina[i + 2].ToString() == "G" &&
                        (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O"))
                        if (proteina[i].ToString() == "S" || proteina[i].ToString() == "A" ||
                            proteina[i].ToString() == "T" || proteina[i].ToString() == "D" ||
                            proteina[i].ToString() == "R" || proteina[i].ToString() == "G" ||
                            proteina[i].ToString() == "E" || proteina[i].ToString() == "K" ||
                            proteina[i].ToString() == "F" || proteina[i].ToString() == "H")
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                }
                #endregion
            }

            // Only the ends of a four-residue window are tested: G..P or P..P over i to i + 3
            // marks all four, e.g. GAAP or PKLP.
            for (i = 0; i < proteina.Length - 3; i++)
            {
                #region GPP-PPG
                if (proteina[i].ToString() == "G" && proteina[i + 3].ToString() == "P")
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = Predic[i + 3] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "P" && proteina[i + 3].ToString() == "P")
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = Predic[i + 3] = "Loop";
                    Console.Write(proteina[i]);
                }
                #endregion
            }
            #endregion
        }

        /// <summary>
        /// Removes runs too short to keep and closes one-residue gaps between loops, in place and
        /// in four ordered sweeps. Exactly three Helix are reset to O first, then exactly two
        /// Strand or two Helix, then any single Strand, Helix or Loop; last, a lone O between two
        /// Loop entries becomes Loop. Each sweep starts at index 1 and stops before the end, so a
        /// run touching the first or last entry is never reset. Away from the ends, surviving runs
        /// are at least four Helix, three Strand or two Loop.
        /// </summary>
        public static void Pulitura(string[] Predic)
        {
            int i;
            #region pulitura

            for (i = 1; i < Predic.Length - 3; i++)
            {
                // Non-Helix before i, Helix at i to i + 2 and non-Helix at i + 3 define a run of
                // exactly three; longer runs fail the i + 3 test.
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] == "Helix")
                    if (Predic[i + 2] == "Helix" && Predic[i + 3] != "Helix")
                    {
                        Predic[i + 2] = Predic[i + 1] = Predic[i] = "O";
                        Console.WriteLine("Cleaning");
                    }
            }

            // The three-helix sweep has already run, so only runs of exactly two are caught here.
            // For example O Strand Strand O at 0..3 becomes all O, while three Strand entries are
            // kept.
            for (i = 1; i < Predic.Length - 2; i++)
            {
                if (Predic[i - 1] != "Strand" && Predic[i] == "Strand" && Predic[i + 1] == "Strand")
                    if (Predic[i + 2] != "Strand")
                    {
                        Predic[i + 1] = Predic[i] = "O";
                        Console.WriteLine("Cleaning");
                    }


                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] == "Helix")
                    if (Predic[i + 2] != "Helix")
                    {
                        Predic[i + 1] = Predic[i] = "O";
                        Console.WriteLine("Cleaning");
                    }


            }


            // Single entries of any label are reset, including a lone Loop.
            for (i = 1; i < Predic.Length - 1; i++)
            {
                if (Predic[i - 1] != "Strand" && Predic[i] == "Strand")
                    if (Predic[i + 1] != "Strand")
                    {
                        Predic[i] = "O";
                        Console.WriteLine("Cleaning");
                    }


                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix")
                    if (Predic[i + 1] != "Helix")
                    {
                        Predic[i] = "O";
                        Console.WriteLine("Cleaning");
                    }
                if (Predic[i - 1] != "Loop" && Predic[i] == "Loop")
                    if (Predic[i + 1] != "Loop")
                    {
                        Predic[i] = "O";
                        Console.WriteLine("Cleaning");
                    }

            }

            // This runs after the single-Loop sweep, so an O between two isolated single Loops is
            // not filled, since both were just reset, but Loop Loop O Loop Loop becomes five
            // Loops.
            for (i = 1; i < Predic.Length - 1; i++)
            {
                if (Predic[i - 1] == "Loop" && Predic[i + 1] == "Loop")
                    if (Predic[i] == "O")
                    {
                        Predic[i] = "Loop";
                        Console.WriteLine("Automatic Completion");
                    }
            }

            #endregion
        }
        
        /// <summary>
        /// Walks the flag arrays and groups consecutive positions whose flags mix two or three
        /// classes and whose residue, Predic[i + 2], is still O. Each long enough block goes to a
        /// scoring method, with its bounds shifted by 2 into residue positions. At each position it
        /// tries S-H, S-L, H-L and S-H-L blocks in that order; each test sees i as the previous one
        /// left it, and the final i++ moves past the last consumed position.
        /// </summary>
        public static void Blocchi(string[] Strand, string[] Helix, string[] Loop, string proteina, string[] Predic)
        {
            int i;
            int prima = 0;
            int ultima = 0;
            int controllo = 0;
            i = 0;

            while (i <= Strand.Length - 1)
            {
                // -1 marks that no block has started. When the extension loop never runs because
                // the residue is already labelled, both stay -1, their difference is 0 and nothing
                // is scored.
                ultima = prima = -1;

                #region SH

                if (Strand[i] == "S" && Helix[i] == "H" && Loop[i] == "O")
                {
                    // Extension checks only Strand and Helix, so a position that also carries L
                    // can join an S-H block; it stops at the first residue already labelled.
                    while (i < Strand.Length && Strand[i] == "S" && Helix[i] == "H" && Predic[i + 2] == "O")
                    {
                        if (prima == -1)
                            prima = i;
                        i++;
                    }
                    if (prima != -1)
                    { 
                        // ultima is the block's last position, and i is left on it so the next
                        // test starts there.
                        ultima = i - 1;
                        i--;
                        Console.WriteLine("Block S-H start " + (prima+2) + " finish " + (ultima+2));
                    }
                    // At least four positions are needed: flags 10 to 13 give 13 - 10 = 3, and
                    // PunteggioSH scores residues 12 to 15.
                    if (ultima - prima >= 3)
                    {
                        Console.WriteLine("Comparable block");
                        PunteggioSH(prima + 2, ultima + 2, proteina, Predic, Loop);
                    }
                    // A three-position S-H block is not scored; i steps back one more, so the
                    // following tests start on the block's second-to-last position.
                    if ((ultima - prima) == 2)
                        i -= 1;
                    

                }
                #endregion

                #region SL
                ultima = prima = -1;
                // A strand-loop block; extension ignores Helix. Three positions already qualify
                // here, one fewer than for S-H and H-L, and such a block is both scored and
                // followed by the extra step back.
                if (Strand[i] == "S" && Helix[i] == "O" && Loop[i] == "L")
                {
                    while (i < Strand.Length && Strand[i] == "S"  && Loop[i] == "L" && Predic[i + 2] == "O")
                    {
                        if (prima == -1)
                            prima = i;
                        i++;
                    }
                    if (prima != -1)
                    {
                        ultima = i - 1;
                        i -= 1;
                        Console.WriteLine("Block S-L start " + (prima + 2) + " finish " + (ultima + 2));
                    }
                    if (ultima - prima >= 2)
                    {
                        Console.WriteLine("Comparable block");
                        PunteggioSL(prima + 2, ultima + 2, proteina, Predic, Helix);
                    }

                    if ((ultima - prima) == 2)
                        i -= 1;

                }
                #endregion

                #region HL
                ultima = prima = -1;
                // A helix-loop block; extension ignores Strand, and at least four positions are
                // needed for scoring.
                if (Strand[i] == "O" && Helix[i] == "H" && Loop[i] == "L")
                {
                    while (i < Strand.Length && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O")
                    {
                        if (prima == -1)
                            prima = i;
                        i++;
                    }
                    if (prima != -1)
                    {
                        ultima = i - 1;
                        i -= 1;
                        Console.WriteLine("Block H-L start " + (prima + 2) + " finish " + (ultima + 2));
                    }
                    if (ultima - prima >= 3)
                    {
                        Console.WriteLine("Comparable block");
                        PunteggioHL(prima + 2, ultima + 2, proteina, Predic, Strand);
                    }
                    if ((ultima - prima) == 2)
                        i -= 1;
                }
                #endregion


                #region SHL

                ultima = prima = -1;
                controllo = 0;
                // Starts only on a position with all three flags and an unlabelled residue.
                if (Strand[i] == "S" && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O")
                {
                    // Consumes positions that carry all three flags. At the first position where
                    // one flag drops, controllo records which pair continues (1 helix-loop, 2
                    // strand-loop, 3 strand-helix), and the matching inner loop consumes that
                    // tail, which also ends this loop. A position with no flags set counts as 2
                    // with an empty tail.
                    while (controllo == 0 && Predic[i + 2] == "O")
                    {
                        if (prima == -1)
                            prima = i;
                        i++;
                        // Stops at the end of the flag arrays before any flag is read at i.
                        if (i == Strand.Length)
                            break;
                        if (Helix[i] == "O")
                        {
                            controllo = 2;
                            while (i < Strand.Length && Strand[i] == "S" && Loop[i] == "L" && Predic[i + 2] == "O")
                                i++;
                        }
                        else if (Strand[i] == "O")
                        {
                            controllo = 1;
                            while (i < Strand.Length && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O")
                                i++;
                        }
                        else if (Loop[i] == "O")
                        {
                            controllo = 3;
                            while (i < Strand.Length && Strand[i] == "S" && Helix[i] == "H" && Predic[i + 2] == "O")
                                i++;
                        }

                    }
                    if (prima != -1)
                    {
                        ultima = i - 1;
                        i -= 1;
                        Console.WriteLine("Block S-H-L start " + (prima + 2) + " finish " + (ultima + 2));
                    }

                    // A three-position block is scored as strand-loop unless its tail was
                    // helix-loop or strand-helix; in those cases it is left unscored.
                    if ((ultima - prima) == 2 && controllo != 1 && controllo != 3)
                    {
                        PunteggioSL(prima + 2, ultima + 2, proteina, Predic, Helix);
                        Console.WriteLine("Comparable block");
                    }

                    if (ultima - prima >= 3)
                    {
                        Console.WriteLine("Comparable block");

                        // Four or more positions are scored by the pair that formed the tail; a
                        // block whose flags never changed (controllo 0) is scored as strand-helix.
                        if (controllo == 1)
                            PunteggioHL(prima + 2, ultima + 2, proteina, Predic, Strand);
                        else if (controllo == 2)
                            PunteggioSL(prima + 2, ultima + 2, proteina, Predic, Helix);
                        else if (controllo == 3)
                            PunteggioSH(prima + 2, ultima + 2, proteina, Predic, Loop);
                        else
                            PunteggioSH(prima + 2, ultima + 2, proteina, Predic, Loop);
                    }
                }
                #endregion
                // Moves past the position that the last test left i on.
                i++;
            }
        }

        /// <summary>
        /// Chooses Strand or Helix for residues prima_pos to ultima_pos, inclusive and in residue
        /// positions, writes the choice into Predic, then re-examines Loop-flagged sub-runs inside
        /// the block. A residue triple found in Triple_CritH forces Helix; otherwise the higher of
        /// punt_Helix and punt_Strand wins, and a tie writes O across the block.
        /// </summary>
        public static void PunteggioSH(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Loop)
        {
            string struttura = "O";
            string tripla,tripla2;
            int inizio = 0;
            int fine = 0;
            int i;
            int condizione = 0;

            double pSP = 0;
            double pH = 0;
            double pL = 0;


            // A failure to open is printed and rethrown, so the exception leaves Start and Predic
            // keeps what earlier passes wrote.
            MySqlConnection Connection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                Connection.Open();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
                throw;
            }

            MySqlCommand myCommand = Connection.CreateCommand();

            #region SH Other Mix Method Full
            // Each interior residue i is the centre of the window i - 1, i, i + 1, and both the
            // triple and its reverse are compared; for block residues 12 to 15, windows centre on
            // 13 and 14. The whole table is read and compared on the client for every window.
            for (i = prima_pos + 1; i < ultima_pos; i++)
            {
                tripla = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                tripla2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();


                myCommand.CommandText = "SELECT * FROM Triple_CritH";
                MySqlDataReader reader = myCommand.ExecuteReader();
                // condizione is never reset in this method, so once any window matches, later
                // windows read at most one row and the block stays Helix.
                while (reader.Read() && condizione == 0)
                {
                    if (reader[0].ToString().Trim() == tripla || reader[0].ToString().Trim() == tripla2)
                    {
                        struttura = "Helix";
                        condizione = 1;
                        i = fine + 1;
                    }
                }
                // The reader must be closed before the next ExecuteReader, because a MySQL
                // connection allows only one open reader at a time.
                reader.Close();
            }
            #endregion
            // Closed before scoring; punt_Helix and punt_Strand open connections of their own.
            Connection.Close();

            #region Mix Method
            // Consulted only when no triple matched; equal scores leave struttura as O, which is
            // still written over the block.
            if (condizione == 0)
            {
                pH = punt_Helix(prima_pos, ultima_pos, proteina);
                pSP = punt_Strand(prima_pos, ultima_pos, proteina);
                Console.WriteLine("Score Strand:" + pSP);
                Console.WriteLine("Score helix:" + pH);
                if (pSP > pH)
                    struttura = "Strand";
                else if (pH > pSP)
                    struttura = "Helix";

            }
            #endregion

            Console.WriteLine("Paste:" + struttura);
            for (i = prima_pos; i <= ultima_pos; i++)
                Predic[i] = struttura;

            #region Gestione del Loop all'interno del blocco

            tripla = struttura;
            // Finds runs of residues whose Loop flag, Loop[i - 2] with the two-place offset, is L;
            // a run of three or more is rescored against Loop and the winner overwrites that run.
            // inizio 0 doubles as no run found, which holds because block residues start at 2 or
            // later.
            for (i = prima_pos; i <= ultima_pos; i++)
            {
                inizio = fine = 0;
                tripla = struttura;

                while (i <= ultima_pos && Loop[i - 2] == "L")
                {
                    if (inizio == 0)
                        inizio = i;
                    i++;
                }
                if (inizio != 0)
                { fine = i - 1; i -= 1; }
                // fine - inizio >= 2 means at least three residues, e.g. 13 to 15.
                if (fine - inizio >= 2)
                {
                    Console.WriteLine("SubGroup L");
                    #region Strand/Loop
                    if (struttura == "Strand")
                    {
                        pSP = punt_Strand(inizio, fine, proteina);
                        pL = punt_Loop(inizio, fine, proteina);
                        Console.WriteLine("Score Strand:" + pSP);
                        Console.WriteLine("Score Loop:" + pL);
                        // Ties keep the block's label in tripla.
                        if (pL > pSP)
                        {
                            tripla = "Loop";
                            Console.WriteLine("Paste Loop");
                        }
                        // This leaves i at fine + 1, and the outer i++ moves past it; that residue
                        // ended the run without an L flag, so no run start is missed.
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = tripla;
                    }
                    #endregion
                    #region Helix/Loop
                    else if (struttura == "Helix")
                    {
                        pH = punt_Helix(inizio, fine, proteina);
                        pL = punt_Loop(inizio, fine, proteina);
                        Console.WriteLine("Score Helix:" + pH);
                        Console.WriteLine("Score Loop:" + pL);
                        if (pL > pH)
                        {
                            tripla = "Loop";
                            Console.WriteLine("Paste Loop");
                        }
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = tripla;
                    }
                    #endregion
                }
            }
            #endregion
        }

        /// <summary>
        /// Chooses Strand or Loop for the whole block from punt_Strand and punt_Loop, with a tie
        /// writing O. It then looks for runs of at least four residues whose Helix flag, Helix[i -
        /// 2], is H. In a Strand block such a run becomes Helix if any interior triple is in
        /// Triple_CritH or if its helix score beats its strand score. In a Loop block it becomes
        /// Helix only when its helix score beats its loop score.
        /// </summary>
        public static void PunteggioSL(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Helix)
        {
            string struttura = "O";
            string tripla, terna, terna2;
            int inizio = 0;
            int fine = 0;
            int i;
            int condizione = 0;
            int conta;

            double pSP = 0;
            double pH = 0;
            double pL = 0;

            #region Mix Method First
            pSP = punt_Strand(prima_pos, ultima_pos, proteina);
            pL = punt_Loop(prima_pos, ultima_pos, proteina);
            Console.WriteLine("Score Strand:" + pSP);
            Console.WriteLine("Score Loop:" + pL);
            if (pSP > pL)
                struttura = "Strand";
            else if (pL > pSP)
                struttura = "Loop";
            #endregion
            Console.WriteLine("Paste:" + struttura);

            for (i = prima_pos; i <= ultima_pos; i++)
                Predic[i] = struttura;
            tripla = struttura;
            for (i = prima_pos; i <= ultima_pos; i++)
            {
                inizio = fine = 0;
                tripla = struttura;
                // Reset for each run, so a triple match in one run does not carry into the next.
                condizione = 0;

                while (i <= ultima_pos && Helix[i - 2] == "H")
                {
                    if (inizio == 0)
                        inizio = i;
                    i++;
                }
                if (inizio != 0)
                { fine = i - 1; i -= 1; }
                // fine - inizio >= 3 means at least four residues, e.g. 14 to 17.
                if (fine - inizio >= 3)
                {
                    Console.WriteLine("SubGroup H");
                    #region Strand/Helix
                    if (struttura == "Strand")
                    {
                        #region Other Method
                        // A connection is opened only for a helix run inside a Strand block, and
                        // once per such run.
                        MySqlConnection Connection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
                        try
                        {
                            Connection.Open();
                        }
                        catch (Exception err)
                        {
                            Console.WriteLine(err.Message);
                            throw;
                        }

                        MySqlCommand myCommand = Connection.CreateCommand();
                        for (conta = inizio + 1; conta < fine; conta++)
                        {
                            terna = proteina[conta - 1].ToString() + proteina[conta].ToString() + proteina[conta + 1].ToString();
                            terna2 = proteina[conta + 1].ToString() + proteina[conta].ToString() + proteina[conta - 1].ToString();


                            myCommand.CommandText = "SELECT * FROM Triple_CritH";
                            MySqlDataReader reader = myCommand.ExecuteReader();
                            while (reader.Read() && condizione == 0)
                            {
                                if (reader[0].ToString().Trim() == terna || reader[0].ToString().Trim() == terna2)
                                {
                                    tripla = "Helix";
                                    condizione = 1;
                                    // Moving conta past fine ends the window loop after the first
                                    // match.
                                    conta = fine + 1;
                                }
                            }
                            reader.Close();
                        }
                        Connection.Close();
                        #endregion
                        // The score comparison runs only without a triple match; ties keep Strand.
                        if (condizione == 0)
                        {
                            pSP = punt_Strand(inizio, fine, proteina);
                            pH = punt_Helix(inizio, fine, proteina);
                            Console.WriteLine("Score Strand:" + pSP);
                            Console.WriteLine("Score Helix:" + pH);
                            if (pH > pSP)
                            {
                                tripla = "Helix";
                                Console.WriteLine("Paste Helix");
                            }
                        }
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = tripla;
                    }
                    #endregion
                    #region Helix/Loop
                    else if (struttura == "Loop")
                    {
                        // No triple lookup is made inside a Loop block; ties keep Loop.
                        pH = punt_Helix(inizio, fine, proteina);
                        pL = punt_Loop(inizio, fine, proteina);
                        Console.WriteLine("Score Helix:" + pH);
                        Console.WriteLine("Score Loop:" + pL);
                        if (pH > pL)
                        {
                            tripla = "Helix";
                            Console.WriteLine("Paste Helix");
                        }
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = tripla;
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Chooses Helix or Loop for the block, then handles runs of at least three residues whose
        /// Strand flag, Strand[i - 2], is S. In a Loop block the run becomes Strand when its strand
        /// score beats its loop score. In a Helix block it stays Helix if any interior triple is in
        /// Triple_CritH, and otherwise becomes Strand when strand outscores helix.
        /// </summary>
        public static void PunteggioHL(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Strand)
        {
            string struttura = "O";
            string tripla, terna, terna2;
            int inizio = 0;
            int fine = 0;
            int i;
            int condizione = 0;
            int conta;

            double pH = 0;
            double pSP = 0;
            double pL = 0;

            #region Mix Method First
            pH = punt_Helix(prima_pos, ultima_pos, proteina);
            pL = punt_Loop(prima_pos, ultima_pos, proteina);
            Console.WriteLine("Score Helix:" + pH);
            Console.WriteLine("Score Loop:" + pL);
            if (pL > pH)
                struttura = "Loop";
            else if (pH > pL)
                struttura = "Helix";
            #endregion
            Console.WriteLine("Paste:" + struttura);

            for (i = prima_pos; i <= ultima_pos; i++)
                Predic[i] = struttura;
            tripla = struttura;
            for (i = prima_pos; i <= ultima_pos; i++)
            {
                inizio = fine = 0;
                tripla = struttura;

                while (i <= ultima_pos && Strand[i - 2] == "S")
                {
                    if (inizio == 0)
                        inizio = i;
                    i++;
                }
                if (inizio != 0)
                { fine = i - 1; i -= 1; }
                if (fine - inizio >= 2)
                {
                    Console.WriteLine("SubGroup Strand");
                    #region Helix/Strand
                    if (struttura == "Loop")
                    {
                        pSP = punt_Strand(inizio, fine, proteina);
                        pL = punt_Loop(inizio, fine, proteina);
                        Console.WriteLine("Score Strand:" + pSP);
                        Console.WriteLine("Score Loop:" + pL);
                        if (pSP > pL)
                        {
                            tripla = "Strand";
                            Console.WriteLine("Paste Strand");
                        }
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = tripla;
                    }
                    #endregion
                    #region Helix/Helix
                    else if (struttura == "Helix")
                    {

                        #region Other Method
                        MySqlConnection Connection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
                        try
                        {
                            Connection.Open();
                        }
                        catch (Exception err)
                        {
                            Console.WriteLine(err.Message);
                            throw;
                        }

                        MySqlCommand myCommand = Connection.CreateCommand();
                        for (conta = inizio + 1; conta < fine; conta++)
                        {
                            terna = proteina[conta - 1].ToString() + proteina[conta].ToString() + proteina[conta + 1].ToString();
                            terna2 = proteina[conta + 1].ToString() + proteina[conta].ToString() + proteina[conta - 1].ToString();


                            myCommand.CommandText = "SELECT * FROM Triple_CritH";
                            MySqlDataReader reader = myCommand.ExecuteReader();
                            // Reset for each window; a match moves conta past ultima_pos, which
                            // leaves the window loop with condizione still 1, so condizione is 1
                            // afterwards only if some window matched.
                            condizione = 0;
                            while (reader.Read() && condizione == 0)
                            {
                                if (reader[0].ToString().Trim() == terna || reader[0].ToString().Trim() == terna2)
                                {
                                    tripla = "Helix";
                                    condizione = 1;
                                    conta = ultima_pos + 1;
                                }
                            }
                            reader.Close();
                        }
                        Connection.Close();
                        #endregion
                        if (condizione == 0)
                        {
                            pH = punt_Helix(inizio, fine, proteina);
                            pSP = punt_Strand(inizio, fine, proteina);
                            Console.WriteLine("Score Helix: " + pH);
                            Console.WriteLine("Score Strand: " + pSP);
                            if (pSP > pH)
                            {
                                tripla = "Strand";
                                Console.WriteLine("Paste Strand");
                            }
                        }
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = tripla;
                    }
                    #endregion
                }
            }
        }

        /// <summary>
        /// Sums a strand score over the interior windows of a residue range. For each centre
        /// residue i from prima_pos + 1 to ultima_pos - 1, it reads the table named Strand_ plus
        /// that residue's letter and adds the second column divided by 12555 for the row whose
        /// first column equals the triple or its reverse. A window with no row adds 0, and a range
        /// of fewer than three residues returns 0.
        /// </summary>
        public static double punt_Strand(int prima_pos, int ultima_pos, string proteina)
        {
            int i;
            string tripla, tripla2;
            double pS = 0;
            double app = 0;

            #region CHF - Chous Fasman Method
            MySqlConnection Connection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                Connection.Open();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
                throw;
            }

            MySqlCommand myCommand = Connection.CreateCommand();

            for (i = prima_pos + 1; i < ultima_pos; i++)
            {
                tripla = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                tripla2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();


                    // The table is chosen by the centre residue, so triple ABC and its reverse CBA
                    // are looked up in Strand_B.
                    myCommand.CommandText = "SELECT * FROM Strand_" + proteina[i].ToString();
                MySqlDataReader reader = myCommand.ExecuteReader();
                app = 0;
                // Unlike punt_Helix and punt_Loop, this keeps reading after a match, so the last
                // matching row sets the window's value.
                while (reader.Read())
                {
                    if (reader[0].ToString() == tripla || reader[0].ToString() == tripla2)
                    {
                        app = Convert.ToDouble(reader[1]) / 12555;
                    }
                }
                reader.Close();
                pS += app;
            }

            Connection.Close();
            #endregion
            return pS;

        }

        /// <summary>
        /// The same summation as punt_Strand over the Helix_ tables, except that conta stops the
        /// row scan at the first match for each window.
        /// </summary>
        public static double punt_Helix(int prima_pos, int ultima_pos, string proteina)
        {
            int i;
            int conta = 0;
            string tripla, tripla2;
            double pH = 0;
            double app = 0;

            #region CHF - Chous Fasman Method
            MySqlConnection Connection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                Connection.Open();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
                throw;
            }

            MySqlCommand myCommand = Connection.CreateCommand();

            for (i = prima_pos + 1; i < ultima_pos; i++)
            {
                conta = 0;
                tripla = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                tripla2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();


                myCommand.CommandText = "SELECT * FROM Helix_" + proteina[i].ToString();
                MySqlDataReader reader = myCommand.ExecuteReader();
                app = 0;
                while (reader.Read() && conta == 0)
                {
                    if (reader[0].ToString() == tripla || reader[0].ToString() == tripla2)
                    {
                        app = Convert.ToDouble(reader[1]) / 12555;
                        conta = 1;
                    }
                }
                reader.Close();
                pH += app;
            }

            Connection.Close();
            #endregion
            return pH;
        }

        /// <summary>
        /// The same summation as punt_Helix over the Loop_ tables, stopping at the first matching
        /// row for each window.
        /// </summary>
        public static double punt_Loop(int prima_pos, int ultima_pos, string proteina)
        {
            int i;
            int conta = 0;
            string tripla, tripla2;
            double pL = 0;
            double app = 0;

            #region CHF - Chous Fasman Method
            MySqlConnection Connection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                Connection.Open();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
                throw;
            }

            MySqlCommand myCommand = Connection.CreateCommand();

            for (i = prima_pos + 1; i < ultima_pos; i++)
            {
                conta = 0;
                tripla = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                tripla2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();


                myCommand.CommandText = "SELECT * FROM Loop_" + proteina[i].ToString();
                MySqlDataReader reader = myCommand.ExecuteReader();
                app = 0;
                while (reader.Read() && conta == 0)
                {
                    if (reader[0].ToString() == tripla || reader[0].ToString() == tripla2)
                    {
                        app = Convert.ToDouble(reader[1]) / 12555;
                        conta = 1;
                    }
                }
                reader.Close();
                pL += app;
            }

            Connection.Close();
            #endregion
            return pL;
        }

        /// <summary>
        /// Finds runs of O in Predic, indexed by residue with no flag offset, and passes each run
        /// of four or more to PunteggioSHL; O at 20 to 23 gives prima_pos 20, ultima_pos 23 and
        /// conta 4.
        /// </summary>
        public static void BlocchiVuoti(string proteina, string[] Predic)
        {
            #region MixMethod

            int i;
            int conta = 0;
            int prima_pos = 0;
            int ultima_pos = 0;
            for (i = 0; i < Predic.Length; i++)
            {
                ultima_pos = prima_pos = -1;
                conta = 0;

                while (i < Predic.Length && Predic[i] == "O")
                {
                    if (prima_pos == -1)
                        prima_pos = i;
                    conta += 1;
                    i++;
                }
                if (prima_pos != -1)
                {
                    ultima_pos = i - 1;
                    // i is left on the run's last O, so the for loop's i++ moves to the entry
                    // after it.
                    i -= 1;
                    Console.WriteLine("Empty block start " + prima_pos + " finish " + ultima_pos);
                }

                // conta equals ultima_pos - prima_pos + 1, or 0 when no run starts here; runs of
                // one to three O stay unassigned.
                if (conta >= 4)
                {
                    PunteggioSHL(prima_pos, ultima_pos, proteina, Predic);
                }
                #endregion
            }
        }

        /// <summary>
        /// Gives one label to an unassigned run: Helix if any interior triple is in Triple_CritH,
        /// otherwise the strict winner of the strand, helix and loop scores. Only entries still O
        /// are overwritten, and when no label wins, the run is left unchanged.
        /// </summary>
        public static void PunteggioSHL(int prima_pos, int ultima_pos, string proteina, string[] Predic)
        {
            string struttura = "O";
            string tripla, tripla2;
            int i;
            int condizione = 0;

            double pH = 0;
            double pSP = 0;
            double pL = 0;

            Console.WriteLine("Arrivo con " + proteina + " che inizia a " + prima_pos);

            #region SHL Other Method

            MySqlConnection Connection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                Connection.Open();
            }
            catch (Exception err)
            {
                Console.WriteLine(err.Message);
                throw;
            }

            MySqlCommand myCommand = Connection.CreateCommand();

            for (i = prima_pos + 1; i < ultima_pos; i++)
            {
                tripla = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                tripla2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();


                myCommand.CommandText = "SELECT * FROM Triple_CritH";
                Console.WriteLine("TRIPLA " + tripla);
                MySqlDataReader reader = myCommand.ExecuteReader();
                // condizione is not reset between windows, so after a match the remaining windows
                // read one row each and change nothing.
                while (reader.Read() && condizione == 0)
                {
                    if (reader[0].ToString().Trim() == tripla || reader[0].ToString().Trim() == tripla2)
                    {
                        struttura = "Helix";
                        condizione = 1;
                    }
                }
                reader.Close();
            }
            Connection.Close();
            #endregion

            #region SHL Mix Method

            if (condizione == 0)
            {
                pSP = punt_Strand(prima_pos, ultima_pos, proteina);
                pH = punt_Helix(prima_pos, ultima_pos, proteina);
                pL = punt_Loop(prima_pos, ultima_pos, proteina);
                Console.WriteLine("Score Strand:" + pSP);
                Console.WriteLine("Score Helix:" + pH);
                Console.WriteLine("Score Loop:" + pL);
                // Strand is compared with helix first, and loop only challenges that winner. With
                // strand 0.2, helix 0.2 and loop 0.5, neither branch runs and struttura stays O.
                // With strand 0.4, helix 0.1 and loop 0.4, strand and loop tie, and it also stays
                // O.
                if (pSP > pH)
                {
                    if (pSP > pL)
                        struttura = "Strand";
                    else if (pL > pSP)
                        struttura = "Loop";
                }
                else if (pH > pSP)
                {
                    if (pH > pL)
                        struttura = "Helix";
                    else if (pL > pH)
                        struttura = "Loop";
                }
                #endregion
            }
            // O means no winner, so the empty branch writes nothing.
            if (struttura == "O")
            {
            }
            else
            {
                // In a run passed by BlocchiVuoti every entry is O, so the whole run receives the
                // label.
                for (i = prima_pos; i <= ultima_pos; i++)
                    if (Predic[i] == "O")
                        Predic[i] = struttura;
                Console.WriteLine("Paste:" + struttura);
            }
        }
    }
}
