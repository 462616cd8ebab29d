/*
 * Predicts a secondary-structure label for each residue of a protein string and writes it into a
 * DataTable. The labels are "Strand", "Helix", "Loop", or "O" for unassigned. Three per-position
 * state arrays say whether each position may be strand ("S"), helix ("H") or loop ("L"), with "O"
 * for no, and the code reads state index i as residue and Predic index i + 2. Start runs a fixed
 * pipeline on the shared Predic array: unambiguous runs, residue-pattern loops, cleanup, scoring
 * of positions that allow several classes, a second cleanup, then scoring of remaining gaps.
 * Scores come from MySQL tables keyed by residue triplets, and a Triple_CritH hit forces Helix;
 * since later steps mostly act only on entries still "O", call order decides the result.
 */
using System;
using MySql.Data.MySqlClient;
using System.Data;

namespace HCAM
{
    /// <summary>
    /// Holds only static methods; all state passes through the arguments of Start, and every step
    /// changes Predic in place.
    /// </summary>
    class Prediction
    {
        /// <summary>
        /// Expects Helix and Loop to be at least as long as Strand, and Predic to have at least
        /// Strand.Length + 2 and at least proteina.Length entries, because writes reach Predic[i +
        /// 4] for state index i + 2 and every residue index. Unassigned entries must equal "O",
        /// since Blocchi and BlocchiVuoti only act on those.
        /// </summary>
        public static void Start(DataTable workTable, string[] Strand, string[] Helix,string[] Loop,string proteina,string[] Predic)
        {
            int cont = 0;
            Console.WriteLine("Prediction with triple");
            // Palindrome runs after Orfani and overwrites whatever it matches, so residue-pattern
            // loops take precedence over run-based labels from the state arrays.
            Orfani(Strand, Helix, Loop, proteina, Predic);
            Palindrome(proteina, Predic, Loop);
            // First cleanup, so that short fragments from the two steps above do not block or
            // split the ambiguous runs that Blocchi looks for.
            Pulitura(Predic);
            // Blocchi only starts and extends runs where Predic is still "O", so it resolves only
            // the positions the earlier steps left open.
            Blocchi(Strand, Helix, Loop, proteina, Predic);
            // Second cleanup removes short fragments written by the block scorers before the
            // remaining gaps are filled.
            Pulitura(Predic);
            // Runs last and fills only runs of four or more "O" entries; shorter gaps stay "O" in
            // the output.
            BlocchiVuoti(proteina, Predic);
            // Rows are taken in the table's current order with no filter or sort, so row k is
            // paired with Predic[k].
            DataRow[] righe = workTable.Select(null, null, DataViewRowState.CurrentRows);
            cont = 0;

            foreach (DataRow riga in righe)
            {
                // Only a row whose "No." value prints as its zero-based position gets a label.
                // cont still advances on a mismatch, so a row out of sequence is left unchanged
                // and later rows keep their own positions.
                if (riga["No."].ToString() == cont.ToString())
                    riga["Sec. Str."] = Predic[cont];
                cont++;
            }

           

        }

        /// <summary>
        /// Labels runs where exactly one state array is set: three consecutive strand-only or
        /// loop-only positions, or four consecutive helix-only positions. Matches may overlap, so
        /// five strand-only positions at state indexes 0..4 match at i = 0, 1 and 2 and label
        /// Predic 2..6, all five entries.
        /// </summary>
        public static void Orfani(string[] Strand, string[] Helix,string[] Loop,string proteina,string[] Predic)
        {
            int i = 0;

            // The bound Length - 2 keeps Strand[i + 2] in range; the writes reach Predic[i + 4],
            // up to Predic[Strand.Length + 1].
            for (i = 0; i < Strand.Length - 2; i++)
            {
                if (Strand[i] == "S" && Helix[i] == "O" && Loop[i] == "O")
                   if (Strand[i + 1] == "S" && Helix[i + 1] == "O" && Loop[i + 1] == "O")
                        if (Strand[i + 2] == "S" && Helix[i + 2] == "O" && Loop[i + 2] == "O")
                        {

                            // State index i maps to Predic index i + 2, so the matched positions
                            // i..i+2 become Predic entries i+2..i+4.
                            Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = "Strand";
                            Console.WriteLine("strand " + i);
                        }

                // Same three-position rule for positions where only the loop state is set.
                if (Strand[i] == "O" && Helix[i] == "O" && Loop[i] == "L")
                    if (Strand[i + 1] == "O" && Helix[i + 1] == "O" && Loop[i + 1] == "L")
                        if (Strand[i + 2] == "O" && Helix[i + 2] == "O" && Loop[i + 2] == "L")
                        {

                            Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = "Loop";
                            Console.WriteLine("loop " + i);
                        }
            }

            // Helix needs four helix-only positions in a row, one more than strand and loop, and
            // writes four entries.
            for (i = 0; i < Strand.Length - 3; i++)
            {
                if (Strand[i] == "O" && Helix[i] == "H" && Loop[i] == "O")
                    if (Strand[i + 1] == "O" && Helix[i + 1] == "H" && Loop[i + 1] == "O")
                        if (Strand[i + 2] == "O" && Helix[i + 2] == "H" && Loop[i + 2] == "O")
                            if (Strand[i + 3] == "O" && Helix[i + 3] == "H" && Loop[i + 3] == "O")
                            {

                                Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = Predic[i + 5] = "Helix";
                                Console.WriteLine("helix " + i);
                            }
            }

        }


        /// <summary>
        /// Marks loops from residue letters alone and overwrites any earlier label: certain
        /// adjacent pairs, certain triplets, alanine patterns gated by the loop states, and G or P
        /// pairs three apart. Pair and triplet patterns are tested in both reading directions. Each
        /// hit also echoes its first residue to the console.
        /// </summary>
        public static void Palindrome(string proteina, string[] Predic, string[] Loop)
        {
            int i = 0;

            // Stops at Length - 1 so proteina[i + 1] exists. Pairs are GG, G or P next to one of
            // R, S, N, D, and G next to P; both residues become "Loop".
            for (i = 0; i < proteina.Length - 1; i++)
            {
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }

                // && binds tighter than ||, so each test reads as (G then R) or (R then G).
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "R" ||
                  proteina[i].ToString() == "R" && proteina[i + 1].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "S" ||
                  proteina[i].ToString() == "S" && proteina[i + 1].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "N" ||
                  proteina[i].ToString() == "N" && proteina[i + 1].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "D" ||
                  proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "R" ||
                  proteina[i].ToString() == "R" && proteina[i + 1].ToString() == "P")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "S" ||
                  proteina[i].ToString() == "S" && proteina[i + 1].ToString() == "P")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "N" ||
                  proteina[i].ToString() == "N" && proteina[i + 1].ToString() == "P")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "D" ||
                  proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "P")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "G" ||
                  proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "P")
                {
                    Predic[i] = Predic[i + 1] = "Loop";
                    Console.Write(proteina[i]);
                }
            }

            // Covers GPD, PGD and their reverses, plus any residue flanked by G...G, P...P, or G
            // and P in either order. All three positions become "Loop".
            for (i = 0; i < proteina.Length - 2; i++)
            {
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "D" ||
                    proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                    Console.Write(proteina[i]);

                }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "G" && proteina[i + 2].ToString() == "D" ||
                    proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "G" && proteina[i + 2].ToString() == "P")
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
                if (proteina[i].ToString() == "G" && proteina[i + 2].ToString() == "P" ||
                    proteina[i].ToString() == "P" && proteina[i + 2].ToString() == "G")
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                    Console.Write(proteina[i]);
                }
            }

            // For the first two positions, where Loop[i - 2] would be negative, and for positions
            // past Loop.Length, the alanine patterns apply unconditionally. Elsewhere they are
            // gated by the loop states.
            for (i = 0; i < proteina.Length - 2; i++)
                if (i < 2 || i > Loop.Length)
                {
                    // AP followed by E, H, S, G or N marks three loop residues.
                    if (proteina[i].ToString() == "A" && proteina[i + 1].ToString() == "P" &&
                        (proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "H" ||
                        proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "N"))
                    {
                        Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                        Console.Write(proteina[i]);
                    }
                    // Mirror of the previous pattern: E, H, S, G or N followed by PA.
                    if (proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "A" &&
                        (proteina[i].ToString() == "E" || proteina[i].ToString() == "H" ||
                         proteina[i].ToString() == "S" || proteina[i].ToString() == "G" || proteina[i].ToString() == "N"))
                    {
                        Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                        Console.Write(proteina[i]);
                    }
                    // GA followed by one of S, A, T, D, R, G, E, K, F, H marks three loop
                    // residues.
                    if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "A" &&
                        (proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "A" ||
                        proteina[i + 2].ToString() == "T" || proteina[i + 2].ToString() == "D" || proteina[i + 2].ToString() == "R" ||
                        proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "K" ||
                        proteina[i + 2].ToString() == "F" || proteina[i + 2].ToString() == "H"))
                    {
                        Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                        Console.Write(proteina[i]);
                    }
                    // Mirror of the previous pattern, ending in AG.
                    if (proteina[i + 1].ToString() == "A" && proteina[i + 2].ToString() == "G" &&
                        (proteina[i].ToString() == "S" || proteina[i].ToString() == "A" ||
                        proteina[i].ToString() == "T" || proteina[i].ToString() == "D" || proteina[i].ToString() == "R" ||
                        proteina[i].ToString() == "G" || proteina[i].ToString() == "E" || proteina[i].ToString() == "K" ||
                        proteina[i].ToString() == "F" || proteina[i].ToString() == "H"))
                    {
                        Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                        Console.Write(proteina[i]);
                    }
                }
                else
                {
                    // Same four patterns as above, gated by the state window. Loop[i - 2], Loop[i
                    // - 1] and Loop[i] are the loop states of residues i, i + 1 and i + 2, so a
                    // pattern applies only when at least one of its own residues is not marked
                    // loop-capable.
                    if (proteina[i].ToString() == "A" && proteina[i + 1].ToString() == "P" &&
                        (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O"))
                    {
                        if ((proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "H" ||
                        proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "N"))
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    }
                    if (proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "A" &&
                        (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O"))
                    {
                        if ((proteina[i].ToString() == "E" || proteina[i].ToString() == "H" ||
                         proteina[i].ToString() == "S" || proteina[i].ToString() == "G" || proteina[i].ToString() == "N"))
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    }
                    if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "A" &&
                        (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O"))
                    {
                        if ((proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "A" ||
                        proteina[i + 2].ToString() == "T" || proteina[i + 2].ToString() == "D" || proteina[i + 2].ToString() == "R" ||
                        proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "K" ||
                        proteina[i + 2].ToString() == "F" || proteina[i + 2].ToString() == "H"))
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    }
                    if (proteina[i + 1].ToString() == "A" && proteina[i + 2].ToString() == "G" &&
                        (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O"))
                    {
                        if ((proteina[i].ToString() == "S" || proteina[i].ToString() == "A" ||
                        proteina[i].ToString() == "T" || proteina[i].ToString() == "D" || proteina[i].ToString() == "R" ||
                        proteina[i].ToString() == "G" || proteina[i].ToString() == "E" || proteina[i].ToString() == "K" ||
                        proteina[i].ToString() == "F" || proteina[i].ToString() == "H"))
                        {
                            Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop";
                            Console.Write(proteina[i]);
                        }
                    }
                }
            // Residues three apart, G then P or P then P, mark all four positions from i to i + 3
            // as "Loop".
            for (i = 0; i < proteina.Length - 3; i++)
            {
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
            }
        }
        /// <summary>
        /// Resets fragments to "O": runs of exactly three or two helix, two strand, and single
        /// strand, helix or loop entries. A lone "O" between two loops then becomes "Loop". Indexes
        /// start at 1 and stop before the end, so runs touching the first or last entry are never
        /// cleared. Runs of two loops are kept because no pass removes them.
        /// </summary>
        public static void Pulitura(string[] Predic)
        {
            int i = 1;

            for (i = 1; i < Predic.Length - 3; i++)
            {
                // Exactly three helix entries with non-helix on both sides; a longer run fails the
                // Predic[i + 3] test and is kept.
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] == "Helix" && Predic[i + 2] == "Helix" && Predic[i + 3] != "Helix")
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "O";
                    Console.WriteLine("Cleaning");
                }
            }
            for (i = 1; i < Predic.Length - 2; i++)
            {
                // Exactly two strand or two helix entries bounded by other labels; a run of three
                // fails the Predic[i + 2] test here.
                if (Predic[i - 1] != "Strand" && Predic[i] == "Strand" && Predic[i + 1] == "Strand" && Predic[i + 2] != "Strand")
                {
                    Predic[i] = Predic[i + 1] = "O";
                    Console.WriteLine("Cleaning");
                }
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] == "Helix" && Predic[i + 2] != "Helix")
                {
                    Predic[i] = Predic[i + 1] = "O";
                    Console.WriteLine("Cleaning");
                }
            }
            // Single entries of any class are dropped; e.g. Loop, Helix, Loop first becomes Loop,
            // O, Loop here.
            for (i = 1; i < Predic.Length - 1; i++)
            {
                if (Predic[i - 1] != "Strand" && Predic[i] == "Strand" && Predic[i + 1] != "Strand")
                {
                    Predic[i] = "O";
                    Console.WriteLine("Cleaning");
                }
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] != "Helix")
                {
                    Predic[i] = "O";
                    Console.WriteLine("Cleaning");
                }
                if (Predic[i - 1] != "Loop" && Predic[i] == "Loop" && Predic[i + 1] != "Loop")
                {
                    Predic[i] = "O";
                    Console.WriteLine("Cleaning");
                }

            }
            // Runs last so gaps opened by the clearing passes can close; scanning left to right,
            // Loop,O,Loop,O,Loop becomes all Loop, but Loop,O,O,Loop is left alone.
            for (i = 1; i < Predic.Length - 1; i++)
            {
                if (Predic[i - 1] == "Loop" && Predic[i + 1] == "Loop" && Predic[i] == "O")
                {
                    Predic[i] = "Loop";
                    Console.WriteLine("Automatic Completion");
                }
            }
        }
        /// <summary>
        /// Scans the state arrays for runs of positions that allow more than one class, and sends
        /// each long-enough run to the scorer for those classes. At each index it tries
        /// strand-helix, strand-loop, helix-loop and strand-helix-loop runs in that order. Each try
        /// can move i to the end of its run, so the next try starts where the previous one stopped.
        /// A run starts and continues only while Predic[i + 2] is "O", so labelled positions end
        /// it. Bounds are shifted by 2 before scoring.
        /// </summary>
        public static void Blocchi(string[] Strand, string[] Helix, string[] Loop, string proteina, string[] Predic)
        {
            int i;
            int inizio_blocco = 0;
            int fine_blocco = 0;
            int combinazione = 0;

            for (i = 0; i < Strand.Length; i++)
            {
                // -1 means no run found; with both at -1 the length tests below see a difference
                // of 0 and do nothing.
                fine_blocco = inizio_blocco = -1;
                if (Strand[i] == "S" && Helix[i] == "H" && Loop[i] == "O")
                {
                    // Extension does not re-check Loop, so positions where all three classes are
                    // possible also join a strand-helix run once it has started.
                    while (i < Strand.Length && Strand[i] == "S" && Helix[i] == "H" && Predic[i + 2] == "O")
                    {
                        if (inizio_blocco == -1)
                            inizio_blocco = i;
                        i++;
                    }
                }
                // i ends one past the run; stepping back leaves it on the run's last position.
                if (inizio_blocco != -1)
                {
                    fine_blocco = i - 1;
                    i--;
                    Console.WriteLine("Block S-H start " + (inizio_blocco + 2) + " finish " + (fine_blocco + 2));
                }
                // Strand-helix runs need at least four positions (difference 3) to be scored;
                // shorter runs stay "O".
                if (fine_blocco - inizio_blocco >= 3)
                {
                    Console.WriteLine("Comparable block");
                    PunteggioSH(inizio_blocco + 2, fine_blocco + 2, proteina, Predic, Loop);
                }
                // For a run of exactly three positions, i steps back once more, so the next test
                // starts on that run's middle position.
                if (fine_blocco - inizio_blocco == 2)
                    i--;
                
                fine_blocco = inizio_blocco = -1;
                if (Strand[i] == "S" && Helix[i] == "O" && Loop[i] == "L")
                {
                    // Extension checks only Strand and Loop, so all-three positions can also join
                    // a strand-loop run.
                    while (i < Strand.Length && Strand[i] == "S" && Loop[i] == "L" && Predic[i + 2] == "O")
                    {
                        if (inizio_blocco == -1)
                            inizio_blocco = i;
                        i++;
                    }
                }
                if (inizio_blocco != -1)
                {
                    fine_blocco = i - 1;
                    i--;
                    Console.WriteLine("Block S-L start " + (inizio_blocco + 2) + " finish " + (fine_blocco + 2));
                }

                // Strand-loop runs are scored from three positions (difference 2), one fewer than
                // the other pairs.
                if (fine_blocco - inizio_blocco >= 2)
                {
                    Console.WriteLine("Comparable block");
                    PunteggioSL(inizio_blocco + 2, fine_blocco + 2, proteina, Predic, Helix);
                }
                // Unlike the strand-helix case, this step back also happens after a three-position
                // strand-loop run has been scored.
                if (fine_blocco - inizio_blocco == 2)
                    i--;
               
                fine_blocco = inizio_blocco = -1;
                if (Strand[i] == "O" && Helix[i] == "H" && Loop[i] == "L")
                {
                    // Extension checks only Helix and Loop, so all-three positions can join here
                    // too.
                    while (i < Strand.Length && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O")
                    {
                        if (inizio_blocco == -1)
                            inizio_blocco = i;
                        i++;
                    }
                }
                if (inizio_blocco != -1)
                {
                    fine_blocco = i - 1;
                    i--;
                    Console.WriteLine("Block H-L start " + (inizio_blocco + 2) + " finish " + (fine_blocco + 2));
                }
                // Helix-loop runs, like strand-helix runs, need four positions.
                if (fine_blocco - inizio_blocco >= 3)
                {
                    Console.WriteLine("Comparable block");
                    PunteggioHL(inizio_blocco + 2, fine_blocco + 2, proteina, Predic, Strand);
                }
                if (fine_blocco - inizio_blocco == 2)
                    i--;

                fine_blocco = inizio_blocco = -1;
                combinazione = 0;
                // An all-three run extends while every class stays possible. The first position
                // that drops a class sets combinazione, and the run continues as the remaining
                // two-class run: 2 for strand-loop (helix dropped), 1 for helix-loop (strand
                // dropped), 3 for strand-helix (loop dropped). If a position drops two classes,
                // the helix test comes first, so it is tagged 2 and the run ends there.
                if (Strand[i] == "S" && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O")
                {
                    while (combinazione == 0 && Predic[i + 2] == "O")
                    {
                        if (inizio_blocco == -1)
                            inizio_blocco = i;
                        i++;
                        // Stops the all-three run at the array end before Helix[i] and the other
                        // state arrays are read out of range.
                        if (i == Strand.Length)
                            break;
                        if (Helix[i] == "O")
                        {
                             combinazione = 2;
                            while (i < Strand.Length && Strand[i] == "S" && Loop[i] == "L" && Predic[i + 2] == "O")
                                i++;
                        }
                        else if (Strand[i] == "O")
                        {
                            combinazione = 1;
                            while (i < Strand.Length && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O")
                                i++;
                        }
                        else if (Loop[i] == "O")
                        {
                            combinazione = 3;
                            while (i < Strand.Length && Strand[i] == "S" && Helix[i] == "H" && Predic[i + 2] == "O")
                                i++;
                        }
                    }
                }

                if (inizio_blocco != -1)
                {
                    // The run covers the all-three part plus its two-class tail.
                    fine_blocco = i - 1;
                    i--;
                    Console.WriteLine("Block S-H-L start " + (inizio_blocco + 2) + " finish " + (fine_blocco + 2));
                }
                // A three-position run is scored as strand-loop unless its tail was helix-loop or
                // strand-helix.
                if (fine_blocco - inizio_blocco == 2 && combinazione != 1 && combinazione != 3)
                {
                    PunteggioSL(inizio_blocco + 2, fine_blocco + 2, proteina, Predic, Helix);
                    Console.WriteLine("Comparable block");
                }
                // Longer runs go to the scorer matching the two-class tail; a run that never lost
                // a class (combinazione 0) is scored as strand-helix.
                if (fine_blocco - inizio_blocco >= 3)
                {
                    Console.WriteLine("Comparable block");
                    if (combinazione == 1)
                        PunteggioHL(inizio_blocco + 2, fine_blocco + 2, proteina, Predic, Strand);
                    else if (combinazione == 2)
                        PunteggioSL(inizio_blocco + 2, fine_blocco + 2, proteina, Predic, Helix);
                    else if (combinazione == 3)
                        PunteggioSH(inizio_blocco + 2, fine_blocco + 2, proteina, Predic, Loop);
                    else PunteggioSH(inizio_blocco + 2, fine_blocco + 2, proteina, Predic, Loop);
                }
            }
        }

        /// <summary>
        /// Picks Strand or Helix for residues prima_pos..ultima_pos, then lets loop-capable
        /// sub-runs switch to Loop. A Triple_CritH match of any interior triplet, forward or
        /// reversed, forces Helix without scoring. Otherwise the higher of punt_Strand and
        /// punt_Helix wins, and a tie leaves "O". Callers pass indexes shifted by 2, so Loop[i - 2]
        /// stays in range.
        /// </summary>
        public static void PunteggioSH(int prima_pos, int ultima_pos,string proteina,string[] Predic,string[] Loop)
        {

            string scelta = "O";
            string scelta2;
            string triplethelix;
            string triplethelix2;
            int inizio = 0;
            int fine = 0;
            int i;
            int terzetta_critica = 0;
            double punteggioS = 0;
            double punteggioH = 0;
            double punteggioL = 0;

            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            // A failed open is logged and rethrown; nothing shown catches it, so it propagates out
            // of Start.
            try
            {
                conn.Open();
            }

            catch (System.Exception erroreDb)
            {
                Console.WriteLine(erroreDb.Message);
                throw;
            }
            MySqlCommand cmd;
            MySqlDataReader reader;
            cmd = conn.CreateCommand();

            // Only interior positions are centres, so every triplet lies inside the range.
            for (i = prima_pos + 1; i < ultima_pos; i++)
            {

                triplethelix = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                triplethelix2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();
                // The whole Triple_CritH table is read for each centre, and trimmed first-column
                // values are compared with the triplet and its reverse.
                cmd.CommandText = "SELECT * FROM Triple_CritH";
                reader = cmd.ExecuteReader();
                // Once a critical triplet is found, the flag stops row comparisons for this and
                // later centres, so the choice stays Helix.
                while (reader.Read() && terzetta_critica == 0)
                {
                    if (reader[0].ToString().Trim() == triplethelix ||
                        reader[0].ToString().Trim() == triplethelix2)
                    {
                        scelta = "Helix";
                        terzetta_critica = 1;
                        i = fine + 1;
                    }
                }
                // The reader must be closed before the next ExecuteReader, since a MySQL
                // connection allows one open reader at a time.
                reader.Close();

            }
            conn.Close();

            // Scores decide only when no critical triplet was found; equal scores keep "O".
            if (terzetta_critica == 0)
            {
                punteggioS = punt_Strand(prima_pos, ultima_pos, proteina);
                punteggioH = punt_Helix(prima_pos, ultima_pos, proteina);
                Console.WriteLine("Score Strand:" + punteggioS);
                Console.WriteLine("Score helix:" + punteggioH);
                if (punteggioS > punteggioH)
                    scelta = "Strand";
                else if (punteggioH > punteggioS)
                    scelta = "Helix";
            }

            Console.WriteLine("Paste:" + scelta);
            // The whole range is overwritten, with "O" if the scores tied.
            for (i = prima_pos; i <= ultima_pos; i++)
                Predic[i] = scelta;

            scelta2 = scelta;
            for (i = prima_pos; i <= ultima_pos; i++)
            {
                // 0 means no sub-run; it cannot be a real start because indexes here are at least
                // 2.
                fine = inizio = 0;
                scelta2 = scelta;
                // Loop[i - 2] is the loop state for residue i, undoing the +2 shift.
                while (i <= ultima_pos && Loop[i - 2] == "L")
                {
                    if (inizio == 0)
                        inizio = i;
                    i++;
                }
                if (inizio != 0)
                {
                    fine = i - 1;
                    i--;
                }
                // Sub-runs need three positions; when the block choice is "O", none is rescored.
                if (fine - inizio >= 2)
                {
                    Console.WriteLine("SubGroup L");
                    if (scelta == "Strand")
                    {
                       
                        punteggioS = punt_Strand(inizio, fine, proteina);
                        punteggioL = punt_Loop(inizio, fine, proteina);
                        Console.WriteLine("Score Strand:" + punteggioS);
                        Console.WriteLine("Score Loop:" + punteggioL);
                        // Loop must score strictly higher; otherwise the sub-run is rewritten with
                        // the block choice.
                        if (punteggioL > punteggioS)
                        {
                            scelta2 = "Loop";
                            Console.WriteLine("Paste Loop");
                        }

                        for (i = inizio; i <= fine; i++)
                            Predic[i] = scelta2;
                    }
                    else if (scelta == "Helix")
                    {
                        punteggioH = punt_Helix(inizio, fine, proteina);
                        punteggioL = punt_Loop(inizio, fine, proteina);
                        Console.WriteLine("Score Helix:" + punteggioH);
                        Console.WriteLine("Score Loop:" + punteggioL);
                        if (punteggioL > punteggioH)
                        {
                            scelta2 = "Loop";
                            Console.WriteLine("Paste Loop");
                        }
                        
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = scelta2;
                    }

                }
            }
        }
        /// <summary>
        /// Picks Strand or Loop for the range from punt_Strand and punt_Loop, with a tie keeping
        /// "O", and writes it over the range. It then looks for helix-capable sub-runs (Helix[i -
        /// 2] == "H") of four or more positions. In a Strand block such a sub-run becomes Helix if
        /// it holds a Triple_CritH triplet or its helix score beats its strand score. In a Loop
        /// block it becomes Helix only if its helix score beats its loop score.
        /// </summary>
        public static void PunteggioSL(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Helix)
        {

            string scelta = "O";
            string scelta2;
            string triplethelix;
            string triplethelix2;
            int inizio = 0;
            int fine = 0;
            int i;
            int terzetta_critica = 0;
            double punteggioS = 0;
            double punteggioH = 0;
            double punteggioL = 0;

            punteggioS = punt_Strand(prima_pos, ultima_pos, proteina);
            punteggioL = punt_Loop(prima_pos, ultima_pos, proteina);
            Console.WriteLine("Score Strand:" + punteggioS);
            Console.WriteLine("Score Loop:" + punteggioL);
            if (punteggioS > punteggioL)
                scelta = "Strand";
            else if (punteggioL > punteggioS)
                scelta = "Loop";

            Console.WriteLine("Paste:" + scelta);
            for (i = prima_pos; i <= ultima_pos; i++)
                Predic[i] = scelta;

            scelta2 = scelta;
            for (i = prima_pos; i <= ultima_pos; i++)
            {
                fine = inizio = 0;
                scelta2 = scelta;
                // Reset for each sub-run, so a critical triplet found in one sub-run does not
                // carry into the next.
                terzetta_critica = 0;
                while (i <= ultima_pos && Helix[i - 2] == "H")
                {
                    if (inizio == 0)
                        inizio = i;
                    i++;
                }
                if (inizio != 0)
                {
                    fine = i - 1;
                    i--;
                }
                // Helix sub-runs need four positions, one more than the sub-runs checked by the
                // other two block scorers.
                if (fine - inizio >= 3)
                {
                    Console.WriteLine("SubGroup H");
                    if (scelta == "Strand")
                    {
                        using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
                        // This connection is opened only for a helix-capable sub-run inside a
                        // Strand block, and is disposed when that block ends.
                        try
                        {
                            conn.Open();
                        }

                        catch (System.Exception erroreDb)
                        {
                            Console.WriteLine(erroreDb.Message);
                            throw;
                        }
                        MySqlCommand cmd;
                        MySqlDataReader reader;
                        cmd = conn.CreateCommand();
                        for (i = inizio + 1; i < fine; i++)
                        {

                            triplethelix = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                            triplethelix2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();
                            cmd.CommandText = "SELECT * FROM Triple_CritH";
                            reader = cmd.ExecuteReader();
                            while (reader.Read() && terzetta_critica == 0)
                            {
                                if (reader[0].ToString().Trim() == triplethelix ||
                                    reader[0].ToString().Trim() == triplethelix2)
                                {
                                    scelta2 = "Helix";
                                    terzetta_critica = 1;
                                    i = fine + 1;
                                }
                            }
                            reader.Close();

                        }
                        conn.Close();

                        // Without a critical triplet, helix needs a strictly higher score than
                        // strand to replace it.
                        if (terzetta_critica == 0)
                        {
                            punteggioS = punt_Strand(inizio, fine, proteina);
                            punteggioH = punt_Helix(inizio, fine, proteina);
                            Console.WriteLine("Score Strand:" + punteggioS);
                            Console.WriteLine("Score Helix:" + punteggioH);
                            if (punteggioH > punteggioS)
                            {
                                scelta2 = "Helix";
                                Console.WriteLine("Paste Helix");
                            }
                        }
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = scelta2;
                    }
                    else if (scelta == "Loop")
                    {
                        punteggioH = punt_Helix(inizio, fine, proteina);
                        punteggioL = punt_Loop(inizio, fine, proteina);
                        Console.WriteLine("Score Helix:" + punteggioH);
                        Console.WriteLine("Score Loop:" + punteggioL);
                        // In a Loop block, helix must beat loop strictly; otherwise the sub-run is
                        // rewritten as Loop.
                        if (punteggioH > punteggioL)
                        {
                            scelta2 = "Helix";
                            Console.WriteLine("Paste Helix");
                        }
                        
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = scelta2;
                    }

                }
            }
        }
        /// <summary>
        /// Applies the same scheme with Helix against Loop for the block, and strand-capable
        /// sub-runs (Strand[i - 2] == "S") of three or more positions. In a Loop block a sub-run
        /// becomes Strand if its strand score is strictly higher. In a Helix block it stays Helix
        /// when it holds a Triple_CritH triplet, and otherwise becomes Strand if its strand score
        /// beats its helix score.
        /// </summary>
        public static void PunteggioHL(int prima_pos, int ultima_pos,string proteina, string[] Predic, string[] Strand)
        {

            string scelta = "O";
            string scelta2;
            string triplethelix;
            string triplethelix2;
            int inizio = 0;
            int fine = 0;
            int i;
            int terzetta_critica = 0;
            double punteggioS = 0;
            double punteggioH = 0;
            double punteggioL = 0;

            punteggioH = punt_Helix(prima_pos, ultima_pos, proteina);
            punteggioL = punt_Loop(prima_pos, ultima_pos, proteina);
            Console.WriteLine("Score Helix:" + punteggioH);
            Console.WriteLine("Score Loop:" + punteggioL);
            if (punteggioL > punteggioH)
                scelta = "Loop";
            else if (punteggioH > punteggioL)
                scelta = "Helix";
            

            Console.WriteLine("Paste:" + scelta);
            for (i = prima_pos; i <= ultima_pos; i++)
                Predic[i] = scelta;
           
            scelta2 = scelta;
            for (i = prima_pos; i <= ultima_pos; i++)
            {
                fine = inizio = 0;
                scelta2 = scelta;
                while (i <= ultima_pos && Strand[i - 2] == "S")
                {
                    if (inizio == 0)
                        inizio = i;
                    i++;
                }
                if (inizio != 0)
                {
                    fine = i - 1;
                    i--;
                }

                if (fine - inizio >= 2)
                {
                    Console.WriteLine("SubGroup Strand");
                    if (scelta == "Loop")
                    {
                        punteggioS = punt_Strand(inizio, fine, proteina);
                        punteggioL = punt_Loop(inizio, fine, proteina);
                        Console.WriteLine("Score Strand:" + punteggioS);
                        Console.WriteLine("Score Loop:" + punteggioL);
                        if (punteggioS > punteggioL)
                        {
                            scelta2 = "Strand";
                            Console.WriteLine("Paste Strand");
                        }
                        
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = scelta2;
                    }
                    else if (scelta == "Helix")
                    {
                        using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
                        try
                        {
                            conn.Open();
                        }

                        catch (System.Exception erroreDb)
                        {
                            Console.WriteLine(erroreDb.Message);
                            throw;
                        }
                        MySqlCommand cmd;
                        MySqlDataReader reader;
                        cmd = conn.CreateCommand();
                        for (i = inizio + 1; i < fine; i++)
                        {

                            triplethelix = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                            triplethelix2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();
                            cmd.CommandText = "SELECT * FROM Triple_CritH";
                            reader = cmd.ExecuteReader();
                            // Reset for each centre; a match sets i past ultima_pos, which ends
                            // the scan with the flag still set.
                            terzetta_critica = 0;
                            while (reader.Read() && terzetta_critica == 0)
                            {
                                if (reader[0].ToString().Trim() == triplethelix ||
                                    reader[0].ToString().Trim() == triplethelix2)
                                {
                                    scelta2 = "Helix";
                                    terzetta_critica = 1;
                                    i = ultima_pos + 1;
                                }
                            }
                            reader.Close();

                        }
                        conn.Close();

                        if (terzetta_critica == 0)
                        {
                            punteggioH = punt_Helix(inizio, fine, proteina);
                            punteggioS = punt_Strand(inizio, fine, proteina);
                            Console.WriteLine("Score Helix: " + punteggioH);
                            Console.WriteLine("Score Strand: " + punteggioS);
                            if (punteggioS > punteggioH)
                            {
                                scelta2 = "Strand";
                                Console.WriteLine("Paste Strand");
                            }
                        }
                        for (i = inizio; i <= fine; i++)
                            Predic[i] = scelta2;
                    }
                }
            }
        }


        /// <summary>
        /// Sums strand scores over centres prima_pos + 1 .. ultima_pos - 1; for a range 5..9 the
        /// triplets are residues 5-7, 6-8 and 7-9. Each centre residue selects its own table,
        /// Strand_ followed by that letter. A matching row adds its second column divided by 12555,
        /// so a value of 2511 adds 0.2. A centre with no match adds 0, and a range of two or fewer
        /// positions returns 0.
        /// </summary>
        public static double punt_Strand(int prima_pos, int ultima_pos, string proteina)
        {
            int i;

            string terzetta;
            string terzetta_r;
            double punt = 0;
            double total = 0;
            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }

            catch (System.Exception erroreDb)
            {
                Console.WriteLine(erroreDb.Message);
                throw;
            }
            MySqlCommand cmd;
            MySqlDataReader reader;
            cmd = conn.CreateCommand();
            for (i = prima_pos + 1; i < ultima_pos; i++)
            {

                terzetta = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                terzetta_r = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();
                // Non-letter centres add nothing; the check comes before the letter is appended to
                // the table name.
                if (!char.IsLetter(proteina[i]))
                    continue;
                cmd.CommandText = "SELECT * FROM Strand_" + proteina[i];
                reader = cmd.ExecuteReader();              
                punt = 0;
                while (reader.Read() )
                {
                    // Exact comparison without Trim, unlike the Triple_CritH checks.
                    if (reader[0].ToString() == terzetta || reader[0].ToString() == terzetta_r)
                    {
                        // With several matching rows, the last one read sets punt, because this
                        // loop reads the table to the end.
                        punt = Convert.ToDouble(reader[1]) / 12555;
                    }
                }
                reader.Close();
                total += punt;
            }
            conn.Close();
            return total;
        }

        /// <summary>
        /// Same as punt_Strand but over the Helix_ tables, and the row scan stops at the first
        /// match.
        /// </summary>
        public static double punt_Helix(int prima_pos, int ultima_pos, string proteina)
        {
            int i;
            int trovato = 0;

            string terzetta;
            string terzetta_r;
            double punt = 0;
            double total = 0;
            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }

            catch (System.Exception erroreDb)
            {
                Console.WriteLine(erroreDb.Message);
                throw;
            }
            MySqlCommand cmd;
            MySqlDataReader reader;
            cmd = conn.CreateCommand();
            for (i = prima_pos + 1; i < ultima_pos; i++)
            {
                trovato = 0;

                terzetta = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                terzetta_r = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();
                if (!char.IsLetter(proteina[i]))
                    continue;
                cmd.CommandText = "SELECT * FROM Helix_" + proteina[i];
                reader = cmd.ExecuteReader();
                punt = 0;
                // trovato stops reading at the first matching row, so that row's value is the one
                // counted.
                while (reader.Read() && trovato == 0)
                {
                    if (reader[0].ToString() == terzetta || reader[0].ToString() == terzetta_r)
                    {
                        punt = Convert.ToDouble(reader[1]) / 12555;
                        trovato = 1;
                    }
                }
                reader.Close();
                total += punt;
            }
            conn.Close();
            return total;
        }

        /// <summary>
        /// Same as punt_Helix but over the Loop_ tables; the result sums first-match values divided
        /// by 12555.
        /// </summary>
        public static double punt_Loop(int prima_pos, int ultima_pos, string proteina)
        {
            int i;
            int trovato = 0;

            string terzetta;
            string terzetta_r;
            double punt = 0;
            double total = 0;
            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }

            catch (System.Exception erroreDb)
            {
                Console.WriteLine(erroreDb.Message);
                throw;
            }
            MySqlCommand cmd;
            MySqlDataReader reader;
            cmd = conn.CreateCommand();
            for (i = prima_pos + 1; i < ultima_pos; i++)
            {
                trovato = 0;

                terzetta = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                terzetta_r = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();
                if (!char.IsLetter(proteina[i]))
                    continue;
                cmd.CommandText = "SELECT * FROM Loop_" + proteina[i];
                reader = cmd.ExecuteReader();
                punt = 0;
                while (reader.Read() && trovato == 0)
                {
                    if (reader[0].ToString() == terzetta || reader[0].ToString() == terzetta_r)
                    {
                        punt = Convert.ToDouble(reader[1]) / 12555;
                        trovato = 1;
                    }
                }
                reader.Close();
                total += punt;
            }
            conn.Close();

            return total;

        }
        /// <summary>
        /// Finds each maximal run of "O" entries in Predic and sends runs of four or more to
        /// PunteggioSHL. Unlike Blocchi it works directly in Predic indexes, with no +2 shift and
        /// no state arrays.
        /// </summary>
        public static void BlocchiVuoti(string proteina, string[] Predic)
        {
            int i;
            int fine_vuoto = 0;
            int inizio_vuoto = 0;
            int inizio_blocco = 0;

            for (i = 0; i < Predic.Length; i++)
            {
                fine_vuoto = inizio_vuoto = -1;
                inizio_blocco = 0;
                while (i < Predic.Length && Predic[i] == "O")
                {
                    if (inizio_vuoto == -1)
                        inizio_vuoto = i;
                    // inizio_blocco counts the run length, not a start index.
                    inizio_blocco++;
                    i++;
                }
                if (inizio_vuoto != -1)
                {
                    fine_vuoto = i - 1;
                    // Stepping back lets the outer i++ land on the entry after the run.
                    i--;
                    Console.WriteLine("Empty block start " + inizio_vuoto + " finish " + fine_vuoto);
                }
                if (inizio_blocco >= 4)
                {
                    // The run bounds may be 0 or the last index, which PunteggioSHL handles when
                    // it widens a tied range.
                    PunteggioSHL(inizio_vuoto, fine_vuoto, proteina, Predic);
                }
            }
        }

        /// <summary>
        /// Picks one label for an unassigned run: any interior Triple_CritH hit forces Helix, and
        /// otherwise a three-way score comparison decides. Strand or Helix must beat both other
        /// scores outright, and Loop wins only if it beats the larger of the two. Equal strand and
        /// helix scores leave "O" whatever the loop score.
        /// </summary>
        public static void PunteggioSHL(int prima_pos, int ultima_pos, string proteina, string[] Predic)
        {

            string scelta = "O";
            string triplethelix;
            string triplethelix2;
            int terzetta_critica = 0;
            int i;
            double punteggioS = 0;
            double punteggioH = 0;
            double punteggioL = 0;

            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }

            catch (System.Exception erroreDb)
            {
                Console.WriteLine(erroreDb.Message);
                throw;
            }
            MySqlCommand cmd;
            MySqlDataReader reader;
            cmd = conn.CreateCommand();

            // Here a match does not move i; the flag alone stops the row comparisons for later
            // centres.
            for (i = prima_pos + 1; i < ultima_pos; i++)
            {

                triplethelix = proteina[i - 1].ToString() + proteina[i].ToString() + proteina[i + 1].ToString();
                triplethelix2 = proteina[i + 1].ToString() + proteina[i].ToString() + proteina[i - 1].ToString();
                cmd.CommandText = "SELECT * FROM Triple_CritH";
                reader = cmd.ExecuteReader();
                while (reader.Read() && terzetta_critica == 0)
                {
                    if (reader[0].ToString().Trim() == triplethelix ||
                        reader[0].ToString().Trim() == triplethelix2)
                    {
                        scelta = "Helix";
                        terzetta_critica = 1;
                    }
                }
                reader.Close();
            }
            conn.Close();
            if (terzetta_critica == 0)
            {
                punteggioS = punt_Strand(prima_pos, ultima_pos, proteina);
                punteggioH = punt_Helix(prima_pos, ultima_pos, proteina);
                punteggioL = punt_Loop(prima_pos, ultima_pos, proteina);
                Console.WriteLine("Score Strand:" + punteggioS);
                Console.WriteLine("Score Helix:" + punteggioH);
                Console.WriteLine("Score Loop:" + punteggioL);
                // For example, S 0.3, H 0.3, L 0.5 gives "O", and S 0.4, H 0.2, L 0.4 also gives
                // "O".
                if (punteggioS > punteggioH)
                {
                    if (punteggioS > punteggioL)
                        scelta = "Strand";
                    else if (punteggioL > punteggioS)
                        scelta = "Loop";
                }
                else if (punteggioH > punteggioS)
                {
                    if (punteggioH > punteggioL)
                        scelta = "Helix";
                    else if (punteggioL > punteggioH)
                        scelta = "Loop";
                }
            }

            // On a tie the range is widened and rescored: by 2 to the right at the start of
            // Predic, by 2 to the left at its end, otherwise by 1 on each side, clamped to the
            // array. Each call grows the range until it spans all of Predic, where the else branch
            // runs, so the recursion ends. With 10 entries, a tied run 0..3 is retried as 0..5,
            // 0..7, then 0..9.
            if (scelta == "O" && ultima_pos - prima_pos < Predic.Length - 1)
            {
                if (prima_pos == 0)
                    PunteggioSHL(prima_pos, Math.Min(ultima_pos + 2, Predic.Length - 1), proteina, Predic);

                else if (ultima_pos == Predic.Length - 1)
                    PunteggioSHL(Math.Max(prima_pos - 2, 0), ultima_pos, proteina, Predic);
                else
                    PunteggioSHL(prima_pos - 1, ultima_pos + 1, proteina, Predic);
            }
            else
            {
                // Only entries still "O" are written, so a widened range never overwrites
                // neighbours labelled earlier, though their residues still feed the scores.
                for (i = prima_pos; i <= ultima_pos; i++)
                    if (Predic[i] == "O")
                        Predic[i] = scelta;
                Console.WriteLine("Paste:" + scelta);
            }
        }
    }
}
