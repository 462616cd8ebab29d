/*
 * Refines a per-residue structure prediction held in Predic, whose entries are "Strand", "Helix",
 * "Loop" or "O" for undecided. It uses parallel flag arrays Strand, Helix and Loop (each entry a
 * letter or "O") and the residue string proteina. Start runs fixed passes over Predic: single-flag
 * runs are copied in, residue motifs force Loop, short runs are cleared, positions with two or
 * three flags set are scored, and leftover undecided stretches are scored last. Scores come from
 * MySQL tables of triples, pairs and critical triples, each scoring method opening its own
 * connection. Flag index i matches Predic and proteina position i + 2 throughout.
 */
using System;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;

namespace HCAM
{
    /// <summary>
    /// All members are static and the class has no fields. State passes from one method to the next
    /// only through the Predic array that each method receives and mutates in place.
    /// </summary>
    class Prediction2
    {
        /// <summary>
        /// Order matters because each pass reads Predic as the previous one left it. Blocchi and
        /// BlocchiVuoti only take positions that are still "O", so labels written earlier and kept
        /// by the cleanup are not scored again.
        /// </summary>
        public static void Start(string[] Strand, string[] Helix, string[] Loop,
                                 string proteina, string[] Predic)
        {
            //File per rimedi casi particolari
            Console.WriteLine("Prediction with triple and couple");
            // Orfani writes the positions whose flags are unambiguous, so they stop being "O"
            // before any scoring happens.
            Orfani(Strand, Helix, Loop, proteina, Predic);
            // Palindrome writes only "Loop", and it can overwrite labels that Orfani has just set.
            Palindrome(proteina, Predic, Loop);
            // The first cleanup clears short runs, which turns them back to "O" so that Blocchi
            // and BlocchiVuoti can score them.
            Pulitura(Predic);
            // The second cleanup below trims short runs that block scoring itself may have
            // produced.
            Blocchi(Strand, Helix, Loop, proteina, Predic);
            Pulitura(Predic);
            // BlocchiVuoti settles whatever stretches are still "O" after every earlier pass.
            BlocchiVuoti(proteina, Predic);
        }
        /// <summary>
        /// Copies unambiguous flag runs into Predic, shifted two positions right. A Strand or Loop
        /// run needs three consecutive positions where that is the only flag set, and a Helix run
        /// needs four. Overlapping windows chain together: pure-S flags at 0..4 match at k = 0, 1
        /// and 2, which writes Strand over Predic 2..6, the same five positions shifted by two.
        /// </summary>
        public static void Orfani(string[] Strand, string[] Helix, string[] Loop,
                                    string proteina, string[] Predic)
        {
            int k = 0;
            // The bound keeps the reads at k + 1 and k + 2 inside the flag arrays.
            for (k = 0; k < Strand.Length - 2; k++) //Controlla strand
            {
                // Only S set, with H and L both "O", counts as pure strand. Positions with two or
                // more flags set are left for Blocchi.
                if (Strand[k] == "S" && Helix[k] == "O" && Loop[k] == "O") //stato S
                {
                    if (Strand[k + 1] == "S" && Helix[k + 1] == "O" && Loop[k + 1] == "O")
                    {
                        if (Strand[k + 2] == "S" && Helix[k + 2] == "O" && Loop[k + 2] == "O")
                        {
                            // Flag k + i maps to Predic k + i + 2, so matching flags k..k+2 label
                            // Predic k+2..k+4.
                            Predic[k + 2] = Predic[k + 3] = Predic[k + 4] = "Strand";
                            // Logs the flag index k, not the Predic position.
                            Console.WriteLine("strand " + k);
                        }
                    }

                }
                else if (Strand[k] == "O" && Helix[k] == "O" && Loop[k] == "L") //stato L
                {
                    if (Strand[k + 1] == "O" && Helix[k + 1] == "O" && Loop[k + 1] == "L")
                    {
                        if (Strand[k + 2] == "O" && Helix[k + 2] == "O" && Loop[k + 2] == "L")
                        {
                            Predic[k + 2] = Predic[k + 3] = Predic[k + 4] = "Loop";
                            Console.WriteLine("loop " + k);
                        }
                    }
                }
            }
            k = 0;
            // Helix needs four consecutive pure-H positions, one more than Strand or Loop, so a
            // three-long pure-H run stays "O" here.
            for (k = 0; k < Strand.Length - 3; k++)  //Controlla Helix
            {
                if (Strand[k] == "O" && Helix[k] == "H" && Loop[k] == "O") //stato H
                {
                    if (Strand[k + 1] == "O" && Helix[k + 1] == "H" && Loop[k + 1] == "O")
                    {
                        if (Strand[k + 2] == "O" && Helix[k + 2] == "H" && Loop[k + 2] == "O")
                        {
                            if (Strand[k + 3] == "O" && Helix[k + 3] == "H" && Loop[k + 3] == "O")
                            {
                                // Writes four labels, k + 2 through k + 5, one for each matched
                                // flag.
                                Predic[k + 2] = Predic[k + 3] = Predic[k + 4] = Predic[k + 5] = "Helix";
                                Console.WriteLine("helix " + k);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Forces "Loop" on residue motifs read straight from proteina at sequence positions, with
        /// no flag offset. Four scans run in turn: adjacent pairs, three-residue patterns, A-P and
        /// G-A contexts gated by the Loop flags, and four-residue G..P and P..P spans. Every hit
        /// writes only "Loop", so overlapping hits agree and the scan order does not change the
        /// result. Console.Write echoes the first residue of each hit.
        /// </summary>
        public static void Palindrome(string proteina, string[] Predic, string[] Loop)
        {
            int k = 0;

            // Each pair is tested in both orders, except GG, which is its own reverse. For "AGGR",
            // k = 1 matches GG and labels 1 and 2; k = 2 matches GR and labels 2 and 3.
            for (k = 0; k < proteina.Length - 1; k++)   // GG RG GS GN GD PG PS PN PD
            {
                if (proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "G")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                // && binds tighter than ||, so this reads as (G then R) or (R then G). The same
                // holds for every two-way test below.
                if (proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "R" || proteina[k].ToString() == "R" && proteina[k + 1].ToString() == "G")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "S" || proteina[k].ToString() == "S" && proteina[k + 1].ToString() == "G")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "N" || proteina[k].ToString() == "N" && proteina[k + 1].ToString() == "G")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "D" || proteina[k].ToString() == "D" && proteina[k + 1].ToString() == "G")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "P" && proteina[k + 1].ToString() == "R" || proteina[k].ToString() == "R" && proteina[k + 1].ToString() == "P")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "P" && proteina[k + 1].ToString() == "S" || proteina[k].ToString() == "S" && proteina[k + 1].ToString() == "P")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "P" && proteina[k + 1].ToString() == "N" || proteina[k].ToString() == "N" && proteina[k + 1].ToString() == "P")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "P" && proteina[k + 1].ToString() == "D" || proteina[k].ToString() == "D" && proteina[k + 1].ToString() == "P")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "P" && proteina[k + 1].ToString() == "G" || proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "P")
                {
                    Predic[k] = Predic[k + 1] = "Loop";
                    Console.Write(proteina[k]);
                }
            }

            // Three-residue patterns: GPD and PGD in either direction, plus any residue flanked
            // G..G, P..P, G..P or P..G.
            for (k = 0; k < proteina.Length - 2; k++)   // GG RG GS GN GD PG PS PN PD - (A-o-A)
            {
                if ((proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "P" && proteina[k + 2].ToString() == "D") || (proteina[k].ToString() == "D" && proteina[k + 1].ToString() == "P" && proteina[k + 2].ToString() == "G"))
                {
                    Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                    Console.Write(proteina[k]);
                }
                if ((proteina[k].ToString() == "P" && proteina[k + 1].ToString() == "G" && proteina[k + 2].ToString() == "D") || (proteina[k].ToString() == "D" && proteina[k + 1].ToString() == "G" && proteina[k + 2].ToString() == "P"))
                {
                    Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                    Console.Write(proteina[k]);
                }
                // The middle residue is not checked, so "GAG" and "GWG" both label k..k+2 as Loop.
                if (proteina[k].ToString() == "G" && proteina[k + 2].ToString() == "G")
                {
                    Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "P" && proteina[k + 2].ToString() == "P")
                {
                    Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "G" && proteina[k + 2].ToString() == "P" || proteina[k].ToString() == "P" && proteina[k + 2].ToString() == "G")
                {
                    Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                    Console.Write(proteina[k]);
                }
            }

            // Four motifs are tested. The first is AP followed by one of E, H, S, G, N. The second
            // is one of E, H, S, G, N followed by PA. The third is GA followed by one of S, A, T,
            // D, R, G, E, K, F, H. The fourth is one of those ten residues followed by AG.
            for (k = 0; k < proteina.Length - 2; k++)   //APxxxxxx APE APH APS APG APN xAP xxAP AxxP
            {
                // Positions 0 and 1 take this branch, where Loop[k - 2] would be out of range, so
                // the motifs apply there with no flag check.
                if (k < 2 || k > Loop.Length)
                {
                    if (proteina[k].ToString() == "A" && proteina[k + 1].ToString() == "P")   // xAP
                    {
                        if (proteina[k + 2].ToString() == "E" || proteina[k + 2].ToString() == "H" || proteina[k + 2].ToString() == "S" || proteina[k + 2].ToString() == "G" || proteina[k + 2].ToString() == "N")
                        {
                            Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                            Console.Write(proteina[k]);
                        }
                    }

                    // Tests the residue at k against E, H, S, G, N with "PA" after it, for example
                    // "SPA".
                    if (proteina[k + 1].ToString() == "P" && proteina[k + 2].ToString() == "A")   //AP
                    {
                        if (proteina[k].ToString() == "E" || proteina[k].ToString() == "H" || proteina[k].ToString() == "S" || proteina[k].ToString() == "G" || proteina[k].ToString() == "N")
                        {
                            Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                            Console.Write(proteina[k]);
                        }
                    }

                    // Matches "GA" and then one of ten residues, for example "GAT".
                    if (proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "A") //AG
                    {
                        if (proteina[k + 2].ToString() == "S" || proteina[k + 2].ToString() == "A" || proteina[k + 2].ToString() == "T" || proteina[k + 2].ToString() == "D" || proteina[k + 2].ToString() == "R" || proteina[k + 2].ToString() == "G" || proteina[k + 2].ToString() == "E" || proteina[k + 2].ToString() == "K" || proteina[k + 2].ToString() == "F" || proteina[k + 2].ToString() == "H")
                        {
                            Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                            Console.Write(proteina[k]);
                        }
                    }

                    // Matches one of the same ten residues followed by "AG", for example "TAG".
                    if (proteina[k + 1].ToString() == "A" && proteina[k + 2].ToString() == "G") //xAG
                    {
                        if (proteina[k].ToString() == "S" || proteina[k].ToString() == "A" || proteina[k].ToString() == "T" || proteina[k].ToString() == "D" || proteina[k].ToString() == "R" || proteina[k].ToString() == "G" || proteina[k].ToString() == "E" || proteina[k].ToString() == "K" || proteina[k].ToString() == "F" || proteina[k].ToString() == "H")
                        {
                            Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                            Console.Write(proteina[k]);
                        }
                    }
                }
                else
                {
                    //problemi con confronto oo dato che Strandpredic[k] IN MEZZO ALLO STRAND è comunque S
                    if (proteina[k].ToString() == "A" && proteina[k + 1].ToString() == "P" && (Loop[k - 2] == "O" || Loop[k - 1] == "O" || Loop[k] == "O"))   // APxxxx APE APH APS APG APN 
                        if (proteina[k + 2].ToString() == "E" || proteina[k + 2].ToString() == "H" || proteina[k + 2].ToString() == "S" || proteina[k + 2].ToString() == "G" || proteina[k + 2].ToString() == "N")
                        {
                            // The Loop test above reads flags k-2..k, which belong to sequence
                            // positions k..k+2. So this write happens only when at least one of
                            // the three residues is not flagged L, and a stretch fully flagged L
                            // is left as it is.
                            Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                            Console.Write(proteina[k]);
                        }


                    // The same E, H, S, G, N then "PA" motif as the unflagged branch, now gated by
                    // the same Loop-flag test.
                    if (proteina[k + 1].ToString() == "P" && proteina[k + 2].ToString() == "A" && (Loop[k - 2] == "O" || Loop[k - 1] == "O" || Loop[k] == "O"))   // xxxxAP xAP xxAP
                        if (proteina[k].ToString() == "E" || proteina[k].ToString() == "H" || proteina[k].ToString() == "S" || proteina[k].ToString() == "G" || proteina[k].ToString() == "N")
                        {
                            Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                            Console.Write(proteina[k]);
                        }

                    // The GA-then-residue motif, gated the same way.
                    if (proteina[k].ToString() == "G" && proteina[k + 1].ToString() == "A" && (Loop[k - 2] == "O" || Loop[k - 1] == "O" || Loop[k] == "O")) // AG  
                        if (proteina[k + 2].ToString() == "S" || proteina[k + 2].ToString() == "A" || proteina[k + 2].ToString() == "T" || proteina[k + 2].ToString() == "D" || proteina[k + 2].ToString() == "R" || proteina[k + 2].ToString() == "G" || proteina[k + 2].ToString() == "E" || proteina[k + 2].ToString() == "K" || proteina[k + 2].ToString() == "F" || proteina[k + 2].ToString() == "H")
                        {
                            Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                            Console.Write(proteina[k]);
                        }

                    if (proteina[k + 1].ToString() == "A" && proteina[k + 2].ToString() == "G" && (Loop[k - 2] == "O" || Loop[k - 1] == "O" || Loop[k] == "O"))  //  xAG
                        if (proteina[k].ToString() == "S" || proteina[k].ToString() == "A" || proteina[k].ToString() == "T" || proteina[k].ToString() == "D" || proteina[k].ToString() == "R" || proteina[k].ToString() == "G" || proteina[k].ToString() == "E" || proteina[k].ToString() == "K" || proteina[k].ToString() == "F" || proteina[k].ToString() == "H")
                        {
                            Predic[k] = Predic[k + 1] = Predic[k + 2] = "Loop";
                            Console.Write(proteina[k]);
                        }
                }
            }

            // Four-residue spans G..P and P..P, with the middle two residues unchecked. For
            // example, "GKLP" labels k..k+3 as Loop.
            for (k = 0; k < proteina.Length - 3; k++)   // GxxP PxxP
            {
                if (proteina[k].ToString() == "G" && proteina[k + 3].ToString() == "P")
                {
                    Predic[k] = Predic[k + 1] = Predic[k + 2] = Predic[k + 3] = "Loop";
                    Console.Write(proteina[k]);
                }
                if (proteina[k].ToString() == "P" && proteina[k + 3].ToString() == "P")
                {
                    Predic[k] = Predic[k + 1] = Predic[k + 2] = Predic[k + 3] = "Loop";
                    Console.Write(proteina[k]);
                }
            }
        }
        /// <summary>
        /// Cleans Predic in four left-to-right passes. First, runs of exactly three Helix become
        /// "O". Second, runs of exactly two Strand or two Helix become "O". Third, single Strand,
        /// Helix or Loop positions become "O". Fourth, a lone "O" between two Loops is filled. Each
        /// pass starts at index 1 and stops early so the neighbours it reads exist, so a short run
        /// touching index 0 or the last index stays. Singles are cleared before gaps are filled, so
        /// "O Loop O Loop O" loses both Loops instead of becoming all Loop.
        /// </summary>
        public static void Pulitura(string[] Predic)
        {
            int i = 1;
            for (i = 1; i < (Predic.Length) - 3; i++)
            {
                // A non-Helix label is needed on both sides, so only runs of exactly three match
                // and four Helix in a row are kept. Example: O Helix Helix Helix O becomes five
                // "O".
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] == "Helix" && Predic[i + 2] == "Helix" && Predic[i + 3] != "Helix")  //Elimina i casi con 3 H di solo H
                {
                    Predic[i] = Predic[i + 1] = Predic[i + 2] = "O";
                    Console.WriteLine("Pulitura");
                }
            }

            i = 1;
            for (i = 1; i < (Predic.Length) - 2; i++)
            {
                // Matches exactly two Strand between non-Strand neighbours. A three-long Strand
                // run survives this pass and the next one.
                if (Predic[i - 1] != "Strand" && Predic[i] == "Strand" && Predic[i + 1] == "Strand" && Predic[i + 2] != "Strand")  //Elimina i casi con 2 S di solo S
                {
                    Predic[i] = Predic[i + 1] = "O";
                    Console.WriteLine("Pulitura");
                }
                // Three-long Helix runs were already cleared above, so this pass removes the
                // two-long ones.
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] == "Helix" && Predic[i + 2] != "Helix")  //Elimina i casi con 2 H di solo H
                {
                    Predic[i] = Predic[i + 1] = "O";
                    Console.WriteLine("Pulitura");
                }
            }

            i = 1;
            for (i = 1; i < (Predic.Length) - 1; i++)
            {
                // Labels are reset one at a time. Once the Strand test writes "O", the Helix and
                // Loop tests at the same i see "O" and do not fire.
                if (Predic[i - 1] != "Strand" && Predic[i] == "Strand" && Predic[i + 1] != "Strand")    //Elimina i casi con S isolati
                {
                    Predic[i] = "O";
                    Console.WriteLine("Pulitura");
                }
                // After this pass, every Helix run that remains is at least four long or touches
                // index 0 or the last index.
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] != "Helix")    //Elimina i casi con H isolati
                {
                    Predic[i] = "O";
                    Console.WriteLine("Pulitura");
                }
                if (Predic[i - 1] != "Loop" && Predic[i] == "Loop" && Predic[i + 1] != "Loop")    //Elimina i casi con L isolati
                {
                    Predic[i] = "O";
                    Console.WriteLine("Pulitura");
                }
            }

            i = 1;
            for (i = 1; i < (Predic.Length) - 1; i++)
            {
                // Fills a one-position gap only: "Loop O O Loop" stays, because each "O" has an
                // "O" neighbour. Filling goes left to right, so "Loop O Loop O Loop" becomes all
                // Loop.
                if (Predic[i - 1] == "Loop" && Predic[i + 1] == "Loop" && Predic[i] == "O")    //Completa i casi con L div-L
                {
                    Predic[i] = "Loop";
                    Console.WriteLine("Completamento automatico");
                }
            }
        }
        /// <summary>
        /// Predicts S-H and H-S for the protein based on PDB Triplets
        /// </summary>
        /// <param name="Strand">PDB Dssp of Strands</param>
        /// <param name="Helix">PDB Dssp of Helixes</param>
        /// <param name="Loop">PDB Dssp of Loops</param>
        /// <param name="Predic">Partial prediction of the structure to find S-H</param>
        public static void Blocchi(string[] Strand, string[] Helix, string[] Loop,
                                    string proteina, string[] Predic)
        {
            // inizio and fine hold the first and last flag index of the current block, or -1 when
            // there is none. combinazione records which flag pair an S-H-L block narrows into.
            int j, inizio = 0, fine = 0, combinazione = 0;
            // Each iteration tries four block kinds in turn at the current j. When one kind finds
            // a block, it moves j so the next kind starts where that block ended.
            for (j = 0; j < Strand.Length; j++)  //Ricerca blocchi S-H
            {
                // With both set to -1, fine - inizio is 0, so no scoring or step-back happens when
                // nothing matches.
                fine = inizio = -1;
                if (Strand[j] == "S" && Helix[j] == "H" && Loop[j] == "O")  //S-H
                {
                    // Extension keeps S and H but no longer checks L. It stops at the first
                    // position whose Predic entry, two ahead, is not "O", so only undecided
                    // positions join a block.
                    while (j < Strand.Length && Strand[j] == "S" && Helix[j] == "H" && Predic[j + 2] == "O")
                    {
                        if (inizio == -1) inizio = j;
                        j++;
                    }
                }
                if (inizio != -1)
                {
                    // j is one past the block here. Stepping back to the block's last flag lets
                    // the later checks and the loop's j++ carry on right after it.
                    fine = j - 1;
                    j--;
                    // The printed values are Predic positions, each flag index plus two.
                    Console.WriteLine("Blocco S-H parte" + (inizio + 2) + " finisce " + (fine + 2));
                }

                // fine - inizio >= 3 means at least four flags; shorter S-H blocks are not scored.
                // Example: flags 5..9 give PunteggioSH on positions 7..11.
                if (fine - inizio >= 3)
                {
                    Console.WriteLine("Blocco confrontabile molto");
                    PunteggioSH(inizio + 2, fine + 2, proteina, Predic, Loop);
                }
                // A block of exactly three steps j back once more, to its second-to-last flag, so
                // the remaining block kinds are tried from there.
                if (fine - inizio == 2) j--;


                fine = inizio = -1;
                // S-L blocks are scored from three flags (fine - inizio >= 2), one fewer than S-H
                // or H-L blocks need.
                if (Strand[j] == "S" && Helix[j] == "O" && Loop[j] == "L")  //S-L
                {
                    while (j < Strand.Length && Strand[j] == "S" && Loop[j] == "L" && Predic[j + 2] == "O")
                    {
                        if (inizio == -1) inizio = j;
                        j++;
                    }
                }
                if (inizio != -1)
                {
                    fine = j - 1;
                    j--;
                    Console.WriteLine("Blocco S-L parte" + (inizio + 2) + " finisce " + (fine + 2));
                }
                if (fine - inizio >= 2)
                {
                    Console.WriteLine("Blocco confrontabile molto");
                    PunteggioSL(inizio + 2, fine + 2, proteina, Predic, Helix);
                }
                // A three-flag S-L block is both scored and stepped back.
                if (fine - inizio == 2) j--;

                fine = inizio = -1;
                // H-L blocks need H and L set with S "O" at the start. Like S-H blocks, they are
                // scored from four flags.
                if (Strand[j] == "O" && Helix[j] == "H" && Loop[j] == "L")  //H-L
                {
                    while (j < Strand.Length && Helix[j] == "H" && Loop[j] == "L" && Predic[j + 2] == "O")
                    {
                        if (inizio == -1) inizio = j;
                        j++;
                    }
                }
                if (inizio != -1)
                {
                    fine = j - 1;
                    j--;
                    Console.WriteLine("Blocco H-L parte" + (inizio + 2) + " finisce " + (fine + 2));
                }
                if (fine - inizio >= 3)
                {
                    Console.WriteLine("Blocco confrontabile molto");
                    PunteggioHL(inizio + 2, fine + 2, proteina, Predic, Strand);
                }
                if (fine - inizio == 2) j--;

                fine = inizio = -1;
                combinazione = 0;
                // All three flags set starts a mixed block. The loop steps forward until the flags
                // drop to a pair, then follows that pair to its end.
                if (Strand[j] == "S" && Helix[j] == "H" && Loop[j] == "L" && Predic[j + 2] == "O")  //S-H-L
                {
                    while (combinazione == 0 && Predic[j + 2] == "O")
                    {
                        if (inizio == -1) inizio = j;
                        j++;
                        // Stops at the array end so no flag is read past it, and combinazione
                        // keeps the value it had.
                        if (j == Strand.Length) break;
                        // Helix "O" means the block goes on as S-L (combinazione 2). Strand "O"
                        // means H-L (1), and Loop "O" means S-H (3). While all three flags stay
                        // set, combinazione stays 0 and the outer while steps again.
                        if (Helix[j] == "O")
                        {
                            combinazione = 2;
                            while (j < Strand.Length && Strand[j] == "S" && Loop[j] == "L" && Predic[j + 2] == "O") j++;
                        }
                        else if (Strand[j] == "O")
                        {
                            combinazione = 1;
                            while (j < Strand.Length && Helix[j] == "H" && Loop[j] == "L" && Predic[j + 2] == "O") j++;
                        }
                        else if (Loop[j] == "O")
                        {
                            combinazione = 3;
                            while (j < Strand.Length && Strand[j] == "S" && Helix[j] == "H" && Predic[j + 2] == "O") j++;
                        }
                    }
                }
                if (inizio != -1)
                {
                    fine = j - 1;
                    j--;
                    Console.WriteLine("Blocco3 S-H-L parte" + (inizio + 2) + " finisce " + (fine + 2));
                }
                // A three-flag mixed block is scored only if it narrowed to S-L or never left the
                // all-three state, and in both cases it goes to PunteggioSL.
                if (fine - inizio == 2 && combinazione != 1 && combinazione != 3)
                {
                    PunteggioSL(inizio + 2, fine + 2, proteina, Predic, Helix);
                    Console.WriteLine("Blocco confrontabile molto");
                }
                // From four flags up, combinazione picks the scorer. A block that never narrowed
                // (0) is scored like S-H.
                if (fine - inizio >= 3)
                {

                    Console.WriteLine("Blocco confrontabile molto");
                    if (combinazione == 1)
                        PunteggioHL(inizio + 2, fine + 2, proteina, Predic, Strand);
                    else if (combinazione == 2)
                        PunteggioSL(inizio + 2, fine + 2, proteina, Predic, Helix);
                    else if (combinazione == 3)
                        PunteggioSH(inizio + 2, fine + 2, proteina, Predic, Loop);
                    else PunteggioSH(inizio + 2, fine + 2, proteina, Predic, Loop);
                }
            }
        }
        /// <summary>
        /// Settles an S-H block of Predic positions prima_pos..ultima_pos. A residue triple found
        /// in Triple_CritH, forward or reversed, forces Helix. Otherwise punt_Strand and punt_Helix
        /// are compared and the larger wins, with a tie leaving "O". The whole block is written,
        /// then each run of three or more positions whose Loop flag is set is rescored against
        /// Loop. Example: block 7..11 checks triples centred on 8, 9 and 10.
        /// </summary>
        public static void PunteggioSH(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Loop)
        {
            // Stays "O" unless a critical triple or a strict score difference picks a label.
            String scelta = "O";
            String triple, corr_triple, scelta_Loop;
            int k_loop, lh = 0, lp, n;
            int terzetta_critica = 0;
            double punt_S = 0, punt_H = 0, punt_L = 0;

            //Parte per tripla
            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            // Open errors are printed and rethrown, so a database failure aborts the whole
            // prediction. The using declaration disposes the connection when the method returns.
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd = conn.CreateCommand();

            // Only centres strictly inside the block are tried, so each triple's outer residues
            // lie within prima_pos..ultima_pos.
            for (n = prima_pos + 1; n < ultima_pos; n++)  //Cerco tripla critica
            {
                triple = proteina[n - 1].ToString() + proteina[n].ToString() + proteina[n + 1].ToString();
                corr_triple = proteina[n + 1].ToString() + proteina[n].ToString() + proteina[n - 1].ToString();
                // The table is queried again for each centre and its rows are compared in memory,
                // because the query text has no filter.
                cmd.CommandText = "SELECT * FROM Triple_CritH";
                MySqlDataReader rdr1 = cmd.ExecuteReader();
                // Read() runs before the flag test, so once terzetta_critica is set, every later
                // read loop ends after one row.
                while (rdr1.Read() && terzetta_critica == 0)
                {
                    // Column 0 is trimmed before the comparison. The reversed triple lets "KLM"
                    // match a stored "MLK".
                    if (rdr1[0].ToString().Trim() == triple || rdr1[0].ToString().Trim() == corr_triple)
                    {
                        scelta = "Helix";
                        terzetta_critica = 1;
                        n = lh + 1;
                        Console.WriteLine("Tripletta critica" + triple);
                    }
                }
                rdr1.Close();
            }
            conn.Close();

            // Scores are computed only when no critical triple was found. Each scoring call opens
            // its own connections.
            if (terzetta_critica == 0)
            {
                punt_S = punt_Strand(prima_pos, ultima_pos, proteina);
                punt_H = punt_Helix(prima_pos, ultima_pos, proteina);

                Console.WriteLine("Punt Strand:" + punt_S);
                Console.WriteLine("Punt helix:" + punt_H);
                // The comparisons are strict, so equal scores leave "O". That includes both scores
                // being 0 when no table row matched.
                if (punt_S > punt_H)
                    scelta = "Strand";
                else if (punt_H > punt_S)
                    scelta = "Helix";
            }
            Console.WriteLine("Scrivo:" + scelta);
            // The whole block, both ends included, gets the label, even when it is "O".
            for (lp = prima_pos; lp <= ultima_pos; lp++)
                Predic[lp] = scelta;

            //Blocco scelta test L
            scelta_Loop = scelta;
            // This second pass looks for sub-runs whose Loop flag is set. Loop[lp - 2] undoes the
            // two-step offset between Predic positions and flag indexes.
            for (lp = prima_pos; lp <= ultima_pos; lp++)
            {
                // k_loop = 0 means no sub-run has been found yet. Blocchi passes positions of 2 or
                // more, so 0 is never a real start.
                lh = k_loop = 0;
                scelta_Loop = scelta;
                // The sub-run extends while the Loop flag holds, and never past ultima_pos.
                while (lp <= ultima_pos && Loop[lp - 2] == "L")
                {
                    if (k_loop == 0) k_loop = lp;
                    lp++;
                }
                if (k_loop != 0)
                {
                    // lh becomes the sub-run's last position, and lp steps back to it.
                    lh = lp - 1;
                    lp--;
                }
                // Sub-runs of three or more positions (lh - k_loop >= 2) are rescored. One
                // position gives lh = k_loop, and no sub-run at all gives 0 - 0.
                if (lh - k_loop >= 2)
                {
                    Console.WriteLine("SottoGruppo L");
                    // When the block was left as "O", neither branch runs and the sub-run keeps
                    // "O".
                    if (scelta == "Strand")
                    {
                        punt_S = punt_Strand(k_loop, lh, proteina);
                        punt_L = punt_Loop(k_loop, lh, proteina);
                        Console.WriteLine("Punt Strand:" + punt_S);
                        Console.WriteLine("Punt Loop:" + punt_L);
                        // Loop must score strictly higher. Otherwise the sub-run is rewritten with
                        // the block's own label.
                        if (punt_L > punt_S)
                        {
                            scelta_Loop = "Loop";
                            Console.WriteLine("Scrivo Loop");
                        }
                        for (lp = k_loop; lp <= lh; lp++)
                            Predic[lp] = scelta_Loop;
                    }
                    else if (scelta == "Helix")
                    {
                        punt_H = punt_Helix(k_loop, lh, proteina);
                        punt_L = punt_Loop(k_loop, lh, proteina);
                        Console.WriteLine("Punt Helix:" + punt_H);
                        Console.WriteLine("Punt Loop:" + punt_L);
                        if (punt_L > punt_H)
                        {
                            scelta_Loop = "Loop";
                            Console.WriteLine("Scrivo Loop");
                        }
                        for (lp = k_loop; lp <= lh; lp++)
                            Predic[lp] = scelta_Loop;
                    }
                }
            }
        }
        /// <summary>
        /// Settles an S-L block. Strand and Loop scores pick the block label, and a tie leaves "O".
        /// Then each sub-run of four or more positions whose Helix flag is set is reconsidered. In
        /// a Strand block, a critical triple makes the sub-run Helix; without one, Helix must
        /// outscore Strand. In a Loop block, Helix must outscore Loop. The sub-run is rewritten
        /// either way, keeping the block label unless Helix wins.
        /// </summary>
        public static void PunteggioSL(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Helix)
        {
            String triple, corr_triple;
            String scelta = "O", scelta_S;
            int k_loop, lh, lp;
            int terzetta_critica = 0;
            double punt_S = 0, punt_L = 0, punt_H = 0;

            // There is no critical-triple check at block level here, unlike in PunteggioSH.
            punt_S = punt_Strand(prima_pos, ultima_pos, proteina);
            punt_L = punt_Loop(prima_pos, ultima_pos, proteina);

            Console.WriteLine("Punt Strand:" + punt_S);
            Console.WriteLine("Punt Loop:" + punt_L);
            if (punt_S > punt_L)
                scelta = "Strand";
            else if (punt_L > punt_S)
                scelta = "Loop";
            Console.WriteLine("Scrivo:" + scelta);
            for (lp = prima_pos; lp <= ultima_pos; lp++)
                Predic[lp] = scelta;

            scelta_S = scelta;
            for (lp = prima_pos; lp <= ultima_pos; lp++)
            {
                lh = k_loop = 0;
                scelta_S = scelta;
                // Reset for every sub-run so that a hit in an earlier sub-run does not carry over.
                terzetta_critica = 0;
                while (lp <= ultima_pos && Helix[lp - 2] == "H")
                {
                    if (k_loop == 0) k_loop = lp;
                    lp++;
                }
                if (k_loop != 0)
                {
                    lh = lp - 1;
                    lp--;
                }
                // Helix sub-runs need four positions (lh - k_loop >= 3), one more than the Loop
                // and Strand sub-runs in the other two scorers.
                if (lh - k_loop >= 3)
                {
                    Console.WriteLine("SottoGruppo H");
                    if (scelta == "Strand")
                    {
                        using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
                        // The connection is opened only for a Strand block that has a Helix
                        // sub-run, and it is disposed when this branch ends.
                        try
                        {
                            conn.Open();
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            throw;
                        }

                        MySqlCommand cmd = conn.CreateCommand();
                        for (lp = k_loop + 1; lp < lh; lp++)
                        {
                            triple = proteina[lp - 1].ToString() + proteina[lp].ToString() + proteina[lp + 1].ToString();
                            corr_triple = proteina[lp + 1].ToString() + proteina[lp].ToString() + proteina[lp - 1].ToString();
                            cmd.CommandText = "SELECT * FROM Triple_CritH";
                            MySqlDataReader rdr1 = cmd.ExecuteReader();
                            while (rdr1.Read() && terzetta_critica == 0)
                            {
                                if (rdr1[0].ToString().Trim() == triple || rdr1[0].ToString().Trim() == corr_triple)
                                {
                                    scelta_S = "Helix";
                                    terzetta_critica = 1;
                                    // Setting lp past lh ends the triple scan after the first hit.
                                    lp = lh + 1;
                                    Console.WriteLine("Tripletta critica" + triple);
                                }
                            }
                            rdr1.Close();
                        }
                        conn.Close();
                        // Scores are compared only when the sub-run had no critical triple.
                        if (terzetta_critica == 0)
                        {
                            punt_S = punt_Strand(k_loop, lh, proteina);
                            punt_H = punt_Helix(k_loop, lh, proteina);
                            Console.WriteLine("Punt Strand:" + punt_S);
                            Console.WriteLine("Punt Helix:" + punt_H);
                            if (punt_H > punt_S)
                            {
                                scelta_S = "Helix";
                                Console.WriteLine("Scrivo Helix");
                            }
                        }
                        for (lp = k_loop; lp <= lh; lp++)
                            Predic[lp] = scelta_S;
                    }
                    else if (scelta == "Loop")
                    {
                        punt_H = punt_Helix(k_loop, lh, proteina);
                        punt_L = punt_Loop(k_loop, lh, proteina);
                        Console.WriteLine("Punt Helix:" + punt_H);
                        Console.WriteLine("Punt Loop:" + punt_L);
                        if (punt_H > punt_L)
                        {
                            scelta_S = "Helix";
                            Console.WriteLine("Scrivo Helix");
                        }
                        for (lp = k_loop; lp <= lh; lp++)
                            Predic[lp] = scelta_S;
                    }
                }
            }
        }
        /// <summary>
        /// Settles an H-L block. Helix and Loop scores pick the block label, and a tie leaves "O".
        /// Then each sub-run of three or more positions whose Strand flag is set is reconsidered.
        /// In a Loop block, Strand must outscore Loop. In a Helix block, a critical triple keeps
        /// Helix; otherwise Strand must outscore Helix. The sub-run is rewritten either way.
        /// </summary>
        public static void PunteggioHL(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Strand)
        {
            String triple, corr_triple;
            String scelta = "O", scelta_H;
            int k_strand, lh, lp;
            int terzetta_critica = 0;
            double punt_S = 0, punt_L = 0, punt_H = 0;

            punt_H = punt_Helix(prima_pos, ultima_pos, proteina);
            punt_L = punt_Loop(prima_pos, ultima_pos, proteina);

            Console.WriteLine("Punt Helix:" + punt_H);
            Console.WriteLine("Punt Loop:" + punt_L);
            if (punt_L > punt_H)
                scelta = "Loop";
            else if (punt_H > punt_L)
                scelta = "Helix";
            Console.WriteLine("Scrivo:" + scelta);
            for (lp = prima_pos; lp <= ultima_pos; lp++)
                Predic[lp] = scelta;

            scelta_H = scelta;
            for (lp = prima_pos; lp <= ultima_pos; lp++)
            {
                lh = k_strand = 0;
                scelta_H = scelta;
                while (lp <= ultima_pos && Strand[lp - 2] == "S")
                {
                    if (k_strand == 0) k_strand = lp;
                    lp++;
                }
                if (k_strand != 0)
                {
                    lh = lp - 1;
                    lp--;
                }
                if (lh - k_strand >= 2)
                {
                    Console.WriteLine("SottoGruppo S");
                    if (scelta == "Loop")
                    {
                        punt_S = punt_Strand(k_strand, lh, proteina);
                        punt_L = punt_Loop(k_strand, lh, proteina);
                        Console.WriteLine("Punt Strand:" + punt_S);
                        Console.WriteLine("Punt Loop:" + punt_L);
                        if (punt_S > punt_L)
                        {
                            scelta_H = "Strand";
                            Console.WriteLine("Scrivo Strand");
                        }
                        for (lp = k_strand; lp <= lh; lp++)
                            Predic[lp] = scelta_H;
                    }
                    else if (scelta == "Helix")
                    {
                        using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
                        try
                        {
                            conn.Open();
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            throw;
                        }

                        MySqlCommand cmd = conn.CreateCommand();
                        // Only interior centres of the sub-run are scanned.
                        for (lp = k_strand + 1; lp < lh; lp++)
                        {
                            triple = proteina[lp - 1].ToString() + proteina[lp].ToString() + proteina[lp + 1].ToString();
                            corr_triple = proteina[lp + 1].ToString() + proteina[lp].ToString() + proteina[lp - 1].ToString();
                            cmd.CommandText = "SELECT * FROM Triple_CritH";
                            MySqlDataReader rdr1 = cmd.ExecuteReader();
                            // Reset before each query. A hit moves lp past ultima_pos, which is
                            // also past lh, so the scan ends with the flag still set.
                            terzetta_critica = 0;
                            while (rdr1.Read() && terzetta_critica == 0)
                            {
                                if (rdr1[0].ToString().Trim() == triple || rdr1[0].ToString().Trim() == corr_triple)
                                {
                                    scelta_H = "Helix";
                                    terzetta_critica = 1;
                                    lp = ultima_pos + 1;
                                    Console.WriteLine("Tripletta critica" + triple);
                                }
                            }
                            rdr1.Close();
                        }
                        conn.Close();
                        // Helix and Strand scores are compared only when no critical triple was
                        // found.
                        if (terzetta_critica == 0)
                        {
                            punt_H = punt_Helix(k_strand, lh, proteina);
                            punt_S = punt_Strand(k_strand, lh, proteina);
                            Console.WriteLine("Punt Helix: " + punt_H);
                            Console.WriteLine("Punt Strand: " + punt_S);
                            if (punt_S > punt_H)
                            {
                                scelta_H = "Strand";
                                Console.WriteLine("Scrivo Strand");
                            }
                        }
                        for (lp = k_strand; lp <= lh; lp++)
                            Predic[lp] = scelta_H;
                    }
                }
            }
        }
        /// <summary>
        /// Sums a strand score over the interior centres of prima_pos..ultima_pos, so n positions
        /// give n - 2 terms and fewer than three positions give 0. Each term is a triple score
        /// times the sum of two pair scores from punt_coppia_Strand. The triple score is the second
        /// column over 12555 from table Strand_ plus the centre residue, or 0 if the triple is
        /// absent. Example: centre L in "KLM" looks up "KLM" or "MLK" in Strand_L and the pairs
        /// "LK" and "LM".
        /// </summary>
        public static Double punt_Strand(int prima_pos, int ultima_pos, string proteina)
        {
            int lpv;    //La vale l
            String triple, rtriple;
            double punt = 0, tot = 0, punt_2a = 0, punt_3a = 0, ptotale = 0;

            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd = conn.CreateCommand();


            for (lpv = prima_pos + 1; lpv < ultima_pos; lpv++)   //Da 1 a fine - racchiude molte triple Sei
            {
                triple = proteina[lpv - 1].ToString() + proteina[lpv].ToString() + proteina[lpv + 1].ToString();
                rtriple = proteina[lpv + 1].ToString() + proteina[lpv].ToString() + proteina[lpv - 1].ToString();
                // The table name is built from the centre residue, so each centre may read a
                // different table. Every row is read.
                cmd.CommandText = "SELECT * FROM Strand_" + proteina[lpv];
                MySqlDataReader rdr1 = cmd.ExecuteReader();
                punt = 0;
                while (rdr1.Read())
                {
                    // There is no break and no trimming, so the last matching row wins and column
                    // 0 must match exactly.
                    if (rdr1[0].ToString() == triple || rdr1[0].ToString() == rtriple)   //PUNTEGGIO
                    {
                        punt = Convert.ToDouble(rdr1[1]) / 12555;
                    }
                }
                rdr1.Close();
                // Both pairs start with the centre residue, so punt_coppia_Strand reads the same
                // StrandCoppie_ table twice, opening a connection each time.
                punt_2a = punt_coppia_Strand(proteina[lpv].ToString() + proteina[lpv - 1].ToString());
                punt_3a = punt_coppia_Strand(proteina[lpv].ToString() + proteina[lpv + 1].ToString());
                // A triple with no entry gives punt 0, which zeroes this term whatever the pair
                // scores are.
                tot = ((punt_2a + punt_3a) * punt);
                ptotale = ptotale + tot;
            }
            conn.Close();
            return ptotale;
        }
        /// <summary>
        /// Scores the same way as punt_Strand, but over the Helix_ and HelixCoppie_ tables.
        /// </summary>
        public static Double punt_Helix(int prima_pos, int ultima_pos, string proteina)
        {
            int lpv;    //La vale l
            int trovato = 0;
            String triple, rtriple;
            double punt = 0, tot = 0, punt_2a = 0, punt_3a = 0, ptotale = 0;

            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd = conn.CreateCommand();


            for (lpv = prima_pos + 1; lpv < ultima_pos; lpv++)   //Da 1 a fine - racchiude molte triple Ehi
            {
                trovato = 0;
                triple = proteina[lpv - 1].ToString() + proteina[lpv].ToString() + proteina[lpv + 1].ToString();
                rtriple = proteina[lpv + 1].ToString() + proteina[lpv].ToString() + proteina[lpv - 1].ToString();
                cmd.CommandText = "SELECT * FROM Helix_" + proteina[lpv];
                MySqlDataReader rdr1 = cmd.ExecuteReader();
                punt = 0;
                // trovato stops the scan at the first matching row, where punt_Strand keeps the
                // last one.
                while (rdr1.Read() && trovato == 0)
                {
                    if (rdr1[0].ToString() == triple || rdr1[0].ToString() == rtriple)   //PUNTEGGIO
                    {
                        punt = Convert.ToDouble(rdr1[1]) / 12555;
                        trovato = 1;
                    }
                }
                rdr1.Close();
                punt_2a = punt_coppia_Helix(proteina[lpv].ToString() + proteina[lpv - 1].ToString());
                punt_3a = punt_coppia_Helix(proteina[lpv].ToString() + proteina[lpv + 1].ToString());
                tot = ((punt_2a + punt_3a) * punt);
                ptotale = ptotale + tot;
            }
            conn.Close();
            return ptotale;
        }
        /// <summary>
        /// Scores the same way as punt_Helix, stopping at the first match, but over the Loop_ and
        /// LoopCoppie_ tables.
        /// </summary>
        public static Double punt_Loop(int prima_pos, int ultima_pos, string proteina)
        {
            int lpv;    //La vale l
            int trovato = 0;
            String triple, rtriple;
            double punt = 0, tot = 0, punt_2a = 0, punt_3a = 0, ptotale = 0;

            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd = conn.CreateCommand();


            for (lpv = prima_pos + 1; lpv < ultima_pos; lpv++)   //Da 1 a fine - racchiude molte triple Ehi
            {
                trovato = 0;
                triple = proteina[lpv - 1].ToString() + proteina[lpv].ToString() + proteina[lpv + 1].ToString();
                rtriple = proteina[lpv + 1].ToString() + proteina[lpv].ToString() + proteina[lpv - 1].ToString();
                cmd.CommandText = "SELECT * FROM Loop_" + proteina[lpv];
                MySqlDataReader rdr1 = cmd.ExecuteReader();
                punt = 0;
                while (rdr1.Read() && trovato == 0)
                {
                    if (rdr1[0].ToString() == triple || rdr1[0].ToString() == rtriple)   //PUNTEGGIO
                    {
                        punt = Convert.ToDouble(rdr1[1]) / 12555;
                        trovato = 1;
                    }
                }
                rdr1.Close();
                punt_2a = punt_coppia_Loop(proteina[lpv].ToString() + proteina[lpv - 1].ToString());
                punt_3a = punt_coppia_Loop(proteina[lpv].ToString() + proteina[lpv + 1].ToString());
                tot = ((punt_2a + punt_3a) * punt);
                ptotale = ptotale + tot;
            }
            conn.Close();
            return ptotale;
        }
        /// <summary>
        /// Scores a two-residue string from table StrandCoppie_ plus its first residue. The result
        /// is the second column over 15396 for the row whose trimmed first column equals coppia,
        /// taking the last such row if there are several, or 0 if none matches.
        /// </summary>
        public static Double punt_coppia_Strand(String coppia)
        {
            double punt = 0;

            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd = conn.CreateCommand();

            // coppia[0] picks the table, so every pair starting with the same residue reads the
            // same table.
            cmd.CommandText = "SELECT * FROM StrandCoppie_" + coppia[0];
            MySqlDataReader rdr = cmd.ExecuteReader();

            punt = 0;
            while (rdr.Read())
            {
                if (rdr[0].ToString().Trim() == coppia)
                {
                    punt = Convert.ToDouble(rdr[1]) / 15396;
                }
            }
            rdr.Close();

            conn.Close();
            return punt;
        }
        /// <summary>
        /// Performs the same lookup as punt_coppia_Strand, against the HelixCoppie_ tables.
        /// </summary>
        public static Double punt_coppia_Helix(String coppia)
        {
            double punt = 0;

            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd = conn.CreateCommand();

            cmd.CommandText = "SELECT * FROM HelixCoppie_" + coppia[0];
            MySqlDataReader rdr = cmd.ExecuteReader();

            punt = 0;
            while (rdr.Read())
            {
                if (rdr[0].ToString().Trim() == coppia)
                {
                    punt = Convert.ToDouble(rdr[1]) / 15396;
                }
            }
            rdr.Close();
            conn.Close();
            return punt;
        }
        /// <summary>
        /// Performs the same lookup as punt_coppia_Strand, against the LoopCoppie_ tables.
        /// </summary>
        public static Double punt_coppia_Loop(String coppia)
        {
            double punt = 0;

            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd = conn.CreateCommand();

            cmd.CommandText = "SELECT * FROM LoopCoppie_" + coppia[0];
            MySqlDataReader rdr = cmd.ExecuteReader();

            punt = 0;
            while (rdr.Read())
            {
                if (rdr[0].ToString().Trim() == coppia)
                {
                    punt = Convert.ToDouble(rdr[1]) / 15396;
                }
            }
            rdr.Close();
            conn.Close();
            return punt;
        }

        /// <summary>
        /// Finds runs of "O" in Predic, using sequence positions with no flag offset. Each run of
        /// four or more positions is passed to PunteggioSHL, which may widen it and fills only
        /// positions still "O".
        /// </summary>
        public static void BlocchiVuoti(String proteina, String[] Predic)
        {
            int j;
            int h, k;

            for (j = 0; j < Predic.Length; j++)
            {
                // -1 marks no run. A run of one position gives k - h = 0.
                k = h = -1;
                while (j < Predic.Length && Predic[j] == "O")
                {
                    if (h == -1) h = j;
                    j++;
                }
                if (h != -1)
                {
                    k = j - 1;
                    // Steps back to the run's last index so that j++ resumes at the label right
                    // after it.
                    j--;
                    Console.WriteLine("Blocco vuoto parte" + h + " finisce " + k);
                }

                // Runs of three or fewer positions stay "O". Example: "O" at 10..13 gives k - h =
                // 3 and is scored.
                if (k - h >= 3)
                {
                    PunteggioSHL(h, k, proteina, Predic);
                }
            }
        }
        /// <summary>
        /// Labels an undecided window with one of three structures. A critical triple forces Helix.
        /// Otherwise Strand or Helix must beat the other and also Loop, and Loop wins only when it
        /// beats the larger of the two. If nothing is chosen and the window is shorter than Predic,
        /// the method calls itself on a wider window. It adds two positions on the right when the
        /// window starts at 0, two on the left when it ends at the last index, and one on each side
        /// otherwise. The window grows on each call, so the recursion ends.
        /// </summary>
        public static void PunteggioSHL(int prima_pos, int ultima_pos, string proteina, String[] Predic)
        {
            String triple, corr_triple;
            String scelta = "O";
            int lp;
            int terzetta_critica = 0;
            double punt_S = 0, punt_L = 0, punt_H = 0;

            //Parte per tripla
            using MySqlConnection conn = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try
            {
                conn.Open();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                throw;
            }

            MySqlCommand cmd = conn.CreateCommand();

            for (lp = prima_pos + 1; lp < ultima_pos; lp++)  //Cerco tripla critica
            {
                triple = proteina[lp - 1].ToString() + proteina[lp].ToString() + proteina[lp + 1].ToString();
                corr_triple = proteina[lp + 1].ToString() + proteina[lp].ToString() + proteina[lp - 1].ToString();
                cmd.CommandText = "SELECT * FROM Triple_CritH";
                MySqlDataReader rdr1 = cmd.ExecuteReader();
                // The for loop has no early exit. After a hit, the flag ends each later read loop,
                // but queries still run for the remaining centres.
                while (rdr1.Read() && terzetta_critica == 0)
                {
                    if (rdr1[0].ToString().Trim() == triple || rdr1[0].ToString().Trim() == corr_triple)
                    {
                        scelta = "Helix";
                        terzetta_critica = 1;
                        Console.WriteLine("Tripletta critica" + triple);
                    }
                }
                rdr1.Close();
            }
            conn.Close();

            if (terzetta_critica == 0)
            {
                punt_S = punt_Strand(prima_pos, ultima_pos, proteina);
                punt_H = punt_Helix(prima_pos, ultima_pos, proteina);
                punt_L = punt_Loop(prima_pos, ultima_pos, proteina);

                Console.WriteLine("Punt Strand:" + punt_S);
                Console.WriteLine("Punt Helix:" + punt_H);
                Console.WriteLine("Punt Loop:" + punt_L);
                // Trace: S 0.5, H 0.3, L 0.5 gives S > H but neither S > L nor L > S, so the
                // result is "O". When S equals H the result is "O" whatever L is.
                if (punt_S > punt_H)
                {
                    if (punt_S > punt_L)
                        scelta = "Strand";
                    else if (punt_L > punt_S)
                        scelta = "Loop";
                }
                else if (punt_H > punt_S)
                {
                    if (punt_H > punt_L)
                        scelta = "Helix";
                    else if (punt_L > punt_H)
                        scelta = "Loop";
                }
            }
            // Widening happens only for an undecided result and only while the window is shorter
            // than the whole array. A full-length window that still scores "O" reaches the else
            // branch, which writes "O".
            if (scelta == "O" && ultima_pos - prima_pos < Predic.Length - 1)
            {
                //COSI DA CERCARE IN PIÚ
                if (prima_pos == 0)
                {
                    // Clamped so the right end never passes the last index. With Length 10, window
                    // 0..8 becomes 0..9.
                    PunteggioSHL(prima_pos, Math.Min(ultima_pos + 2, Predic.Length - 1), proteina, Predic);
                }
                else if (ultima_pos == Predic.Length - 1)
                {
                    // Clamped at 0 on the left. With Length 10, window 1..9 becomes 0..9.
                    PunteggioSHL(Math.Max(prima_pos - 2, 0), ultima_pos, proteina, Predic);
                }
                else
                    PunteggioSHL(prima_pos - 1, ultima_pos + 1, proteina, Predic);
            }
            else
            {
                // Only positions still "O" are written, so a widened window keeps the labels its
                // neighbours already have.
                for (lp = prima_pos; lp <= ultima_pos; lp++)
                    if (Predic[lp] == "O") Predic[lp] = scelta;
                Console.WriteLine("Scrivo:" + scelta);
            }
        }
    }
}
