/*
 * Predicts a secondary-structure label for each residue of a protein string and writes it into the
 * caller's Predic array in place; the labels are "Strand", "Helix", "Loop", or "O" for unassigned.
 * Start runs a fixed pipeline. Orfani and Palindrome seed labels from single-type marker runs and
 * residue motifs, and Pulitura trims short runs. Blocchi then resolves stretches where two or
 * three marker arrays overlap, and BlocchiVuoti scores the stretches still "O". Scores combine
 * triple and pair tables read from a MySQL database with a per-residue code read from an XML file.
 * Throughout, marker index i of the Strand, Helix and Loop arrays is mapped to residue i+2.
 */
using System;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Xml;

namespace HCAM
{
    /// <summary>
    /// Keeps no fields: all state travels in the Predic array, which every stage reads and
    /// overwrites in place.
    /// </summary>
    class Prediction3
    {

        /// <summary>
        /// Order matters. Palindrome overwrites whatever Orfani set, and Blocchi and BlocchiVuoti
        /// only claim positions still holding "O", so the earlier labels take precedence. Running
        /// Pulitura before them frees the short runs it clears for re-decision. Predic must be at
        /// least two longer than Strand, and at least as long as proteina; Helix and Loop must be
        /// at least as long as Strand.
        /// </summary>
        public static void Start(string[] Strand, string[] Helix, string[] Loop, string proteina, string[] Predic)
        {

            Console.WriteLine("Prediction utilizzando le triple, coppie e probabilità bipolari");
            Orfani(Strand, Helix, Loop, proteina, Predic);
            Palindrome(proteina, Predic, Loop);
            Pulitura(Predic);
            Blocchi(Strand, Helix, Loop, proteina, Predic);
            Pulitura(Predic);
            // BlocchiVuoti runs last and no cleanup pass follows it, so whatever it writes is
            // final.
            BlocchiVuoti(proteina, Predic);
        }

        /// <summary>
        /// Labels runs where exactly one marker array is set and the other two read "O". Each
        /// window of three consecutive strand-only or loop-only markers labels three residues, and
        /// each window of four helix-only markers labels four. Windows overlap, so strand-only
        /// markers at 0..4 label residues 2..6. Index i+4 (i+5 for helix) is written, hence Predic
        /// must be two longer than Strand.
        /// </summary>
        public static void Orfani(string[] Strand, string[] Helix, string[] Loop, string proteina, string[] Predic)
        {
            int i;
            i = 0;

            //Single Strand e Single Loop
            while (i < Strand.Length - 2)
            {
                if (Strand[i] == "S" && Helix[i] == "O" && Loop[i] == "O")
                {
                    if (Strand[i + 1] == "S" && Helix[i + 1] == "O" && Loop[i + 1] == "O")
                    {
                        if (Strand[i + 2] == "S" && Helix[i + 2] == "O" && Loop[i + 2] == "O")
                        {
                            // The +2 turns marker indices i..i+2 into residue indices i+2..i+4.
                            Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = "Strand";
                            Console.WriteLine("strand " + i);
                        }
                    }
                }
                else if (Strand[i] == "O" && Helix[i] == "O" && Loop[i] == "L")
                {
                    if (Strand[i + 1] == "O" && Helix[i + 1] == "O" && Loop[i + 1] == "L")
                    {
                        if (Strand[i + 2] == "O" && Helix[i + 2] == "O" && Loop[i + 2] == "L")
                        {
                            Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = "Loop";
                            Console.WriteLine("loop " + i);
                        }
                    }
                }
                i++;
            }

            // The helix pass restarts from the first marker; the bound Length - 3 keeps i+3 inside
            // the marker arrays for the four-marker window.
            i = 0;

            //Single Helix
            while (i < Strand.Length - 3)
            {
                if (Strand[i] == "O" && Helix[i] == "H" && Loop[i] == "O")
                    if (Strand[i + 1] == "O" && Helix[i + 1] == "H" && Loop[i + 1] == "O")
                        if (Strand[i + 2] == "O" && Helix[i + 2] == "H" && Loop[i + 2] == "O")
                            if (Strand[i + 3] == "O" && Helix[i + 3] == "H" && Loop[i + 3] == "O")
                            {
                                Predic[i + 2] = Predic[i + 3] = Predic[i + 4] = Predic[i + 5] = "Helix";
                                Console.WriteLine("helix " + i);
                            }

                i++;
            }
            
        }


        /// <summary>
        /// Labels residues "Loop" from sequence motifs alone, in four passes: adjacent pairs,
        /// three-residue windows, motifs gated by the loop markers, and residues three apart. Every
        /// match overwrites the current label, including labels set by Orfani, and echoes one
        /// residue letter to the console. The loop bounds come from proteina, so Predic must be at
        /// least as long as the protein.
        /// </summary>
        public static void Palindrome(string proteina, string[] Predic, string[] Loop)
        {
            int i = 0;

            //Earlier
            while (i < proteina.Length - 1)
            {
                // GG, and G or P paired with R, S, N or D, plus the GP pair, label both residues
                // of the pair.
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "G") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }

                // Because && binds tighter than ||, each condition reads as (first order) ||
                // (reversed order), so "GR" and "RG" both match.
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "R" || proteina[i].ToString() == "R" && proteina[i + 1].ToString() == "G") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "S" || proteina[i].ToString() == "S" && proteina[i + 1].ToString() == "G") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "N" || proteina[i].ToString() == "N" && proteina[i + 1].ToString() == "G") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "D" || proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "G") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }

                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "R" || proteina[i].ToString() == "R" && proteina[i + 1].ToString() == "P") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "S" || proteina[i].ToString() == "S" && proteina[i + 1].ToString() == "P") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "N" || proteina[i].ToString() == "N" && proteina[i + 1].ToString() == "P") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "D" || proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "P") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "G" || proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "P") { Predic[i] = Predic[i + 1] = "Loop"; Console.Write(proteina[i]); }

                i++;
            }

            i = 0;

            //Followed by
            while (i < proteina.Length - 2)
            {

                // Literal triples GPD and PGD, and their reversals DPG and DGP, label all three
                // residues.
                if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "D" || proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "G") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "P" && proteina[i + 1].ToString() == "G" && proteina[i + 2].ToString() == "D" || proteina[i].ToString() == "D" && proteina[i + 1].ToString() == "G" && proteina[i + 2].ToString() == "P") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                // Only the two end residues are tested and the middle may be anything: for "GAG"
                // starting at residue 4, residues 4, 5 and 6 become Loop.
                if (proteina[i].ToString() == "G" && proteina[i + 2].ToString() == "G") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "P" && proteina[i + 2].ToString() == "P") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "G" && proteina[i + 2].ToString() == "P" || proteina[i].ToString() == "P" && proteina[i + 2].ToString() == "G") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                i++;
            }

            i = 0;

            //Preceded by
            while (i < proteina.Length - 2)
            {

                // For i ≥ 2 the loop markers of residues i..i+2 are Loop[i-2..i], and these rules
                // also require at least one of them to be "O". For i of 0 or 1 the else branch
                // applies the same motifs without that test.
                if (i >= 2 && i <= Loop.Length)
                {
                    // AP followed by E, H, S, G or N, and in the next rule the mirror: one of
                    // those residues followed by PA.
                    if (proteina[i].ToString() == "A" && proteina[i + 1].ToString() == "P")
                        if (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O")
                            if (proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "H" || proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "N") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                    if (proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "A")
                        if (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O")
                            if (proteina[i].ToString() == "E" || proteina[i].ToString() == "H" || proteina[i].ToString() == "S" || proteina[i].ToString() == "G" || proteina[i].ToString() == "N") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                    // GA followed by one of ten residues (S, A, T, D, R, G, E, K, F, H), and in
                    // the next rule one of the same ten followed by AG.
                    if (proteina[i].ToString() == "G")
                        if (proteina[i + 1].ToString() == "A")
                            if (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O")
                                if (proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "A" || proteina[i + 2].ToString() == "T" || proteina[i + 2].ToString() == "D" || proteina[i + 2].ToString() == "R" || proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "K" || proteina[i + 2].ToString() == "F" || proteina[i + 2].ToString() == "H") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                    if (proteina[i + 1].ToString() == "A")
                        if (proteina[i + 2].ToString() == "G")
                            if (Loop[i - 2] == "O" || Loop[i - 1] == "O" || Loop[i] == "O")
                                if (proteina[i].ToString() == "S" || proteina[i].ToString() == "A" || proteina[i].ToString() == "T" || proteina[i].ToString() == "D" || proteina[i].ToString() == "R" || proteina[i].ToString() == "G" || proteina[i].ToString() == "E" || proteina[i].ToString() == "K" || proteina[i].ToString() == "F" || proteina[i].ToString() == "H") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                }

                else
                {
                    // Same four motif rules as the branch above, minus the marker test, because
                    // Loop[i-2] would have a negative index here.
                    if (proteina[i].ToString() == "A" && proteina[i + 1].ToString() == "P")

                        if (proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "H" || proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "N") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                    if (proteina[i + 1].ToString() == "P" && proteina[i + 2].ToString() == "A")

                        if (proteina[i].ToString() == "E" || proteina[i].ToString() == "H" || proteina[i].ToString() == "S" || proteina[i].ToString() == "G" || proteina[i].ToString() == "N") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                    if (proteina[i].ToString() == "G" && proteina[i + 1].ToString() == "A")
                        if (proteina[i + 2].ToString() == "S" || proteina[i + 2].ToString() == "A" || proteina[i + 2].ToString() == "T" || proteina[i + 2].ToString() == "D" || proteina[i + 2].ToString() == "R" || proteina[i + 2].ToString() == "G" || proteina[i + 2].ToString() == "E" || proteina[i + 2].ToString() == "K" || proteina[i + 2].ToString() == "F" || proteina[i + 2].ToString() == "H") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }
                    if (proteina[i + 1].ToString() == "A" && proteina[i + 2].ToString() == "G")
                        if (proteina[i].ToString() == "S" || proteina[i].ToString() == "A" || proteina[i].ToString() == "T" || proteina[i].ToString() == "D" || proteina[i].ToString() == "R" || proteina[i].ToString() == "G" || proteina[i].ToString() == "E" || proteina[i].ToString() == "K" || proteina[i].ToString() == "F" || proteina[i].ToString() == "H") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "Loop"; Console.Write(proteina[i]); }

                }
                i++;
            }


            //Far From
            i = 0;
            // Residues three apart: G then P, or P then P, label the whole four-residue span; only
            // those two orders are tested.
            while (i < proteina.Length - 3)
            {

                if (proteina[i].ToString() == "G" && proteina[i + 3].ToString() == "P") { Predic[i] = Predic[i + 1] = Predic[i + 2] = Predic[i + 3] = "Loop"; Console.Write(proteina[i]); }
                if (proteina[i].ToString() == "P" && proteina[i + 3].ToString() == "P") { Predic[i] = Predic[i + 1] = Predic[i + 2] = Predic[i + 3] = "Loop"; Console.Write(proteina[i]); }


                i++;
            }


        }

        /// <summary>
        /// Four sequential passes over Predic, each starting at index 1 so that i-1 exists. Pass
        /// one clears runs of exactly three Helix to "O"; pass two clears runs of exactly two
        /// Strand or two Helix, and single Loops; pass three clears single Strand or Helix; pass
        /// four turns a lone "O" between two Loops into Loop. A run counts only when both
        /// neighbours exist and differ, so runs touching either array end are never cleared.
        /// </summary>
        public static void Pulitura(string[] Predic)
        {
            int i = 1;

            // 3 + i < Length keeps Predic[i+3] in range; the later passes use the bounds +2 and +1
            // for the same reason.
            while (3 + i < Predic.Length)
            {
                // For O, Helix, Helix, Helix, Strand at indices 4..8, i=5 matches and residues 5,
                // 6 and 7 become "O". A four-long helix run fails because Predic[i+3] is also
                // Helix.
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] == "Helix" && Predic[i + 2] == "Helix" && Predic[i + 3] != "Helix") { Predic[i] = Predic[i + 1] = Predic[i + 2] = "O"; Console.WriteLine("Pulitura"); }
            
            i++;
            }
           
            i = 1;

            while (2 + i < Predic.Length)
            {
              
               if (Predic[i - 1] != "Strand" && Predic[i] == "Strand" && Predic[i + 1] == "Strand" && Predic[i + 2] != "Strand") { Predic[i] = Predic[i + 1] = "O"; Console.WriteLine("Pulitura"); }
               if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] == "Helix" && Predic[i + 2] != "Helix") { Predic[i] = Predic[i + 1] = "O"; Console.WriteLine("Pulitura"); }
               // A single Loop cleared here has neighbours that are not Loop, so the fill pass
               // below cannot restore it.
               if (Predic[i - 1] != "Loop" && Predic[i] == "Loop" && Predic[i + 1] != "Loop") { Predic[i] = "O"; Console.WriteLine("Pulitura"); }
               
                 i++;
            }


            i = 1;

            while (1 + i < Predic.Length)
            {

                if (Predic[i - 1] != "Strand" && Predic[i] == "Strand" && Predic[i + 1] != "Strand") { Predic[i] = "O"; Console.WriteLine("Pulitura"); }
                if (Predic[i - 1] != "Helix" && Predic[i] == "Helix" && Predic[i + 1] != "Helix") { Predic[i] = "O"; Console.WriteLine("Pulitura"); }
           
                i++;
            }

            i = 1;

            while (1 + i < Predic.Length)
            {

                // Runs after the clearing passes, so it can fill gaps they leave. In Loop, Helix,
                // Loop the single Helix is cleared by the pass above and then becomes Loop here.
                // Filling needs both neighbours already Loop, so Loop, O, O, Loop stays unfilled.
                if (Predic[i - 1] == "Loop" && Predic[i + 1] == "Loop" && Predic[i] == "O") { Predic[i] = "Loop"; Console.WriteLine("Completamento automatico"); }
            i++;
            }
        }


        /// <summary>
        /// Groups consecutive marker positions where two or all three markers are set and the
        /// matching residue in Predic is still "O". Each group is converted to residue indices by
        /// adding 2 and passed to the scorer for that pairing. Every iteration tries four group
        /// kinds in turn: Strand-Helix, Strand-Loop, Helix-Loop, then all three. When a group ends,
        /// i steps back onto its last position, so the next stage and the for increment resume from
        /// there.
        /// </summary>
        public static void Blocchi(string[] Strand, string[] Helix, string[] Loop, string proteina, string[] Predic)
        {
            int i;

            int inizio = 0;
            int fine = 0;
            int combinazione=0;


            for (i = 0; i < Strand.Length; i++)
            {
                // -1 in both means no group was found; fine - inizio is then 0, which passes
                // neither the length test nor the == 2 test, so no scorer runs.
                fine = inizio = -1;

                //Helix-Strand
                if (Strand[i] == "S" && Helix[i] == "H" && Loop[i] == "O")
                {
                    // Only the first position needs Loop "O"; extension requires just Strand and
                    // Helix, so later positions may carry the loop marker too. Reading Predic[i+2]
                    // relies on Predic being two longer than the marker arrays.
                    while (i < Strand.Length && Strand[i] == "S" && Helix[i] == "H"  && Predic[i + 2] == "O")
                    {
                        if (inizio == -1) { inizio = i;}
                        i++;
                    }
                }
                // fine - inizio is the group length minus one, so a four-position group gives 3
                // and is the shortest that PunteggioSH receives.
                if (inizio != -1) { fine = i - 1; i--; Console.WriteLine("Block S-H start " + (inizio + 2) + " finish " + (fine + 2)); }

                if (fine - inizio >= 3) { Console.WriteLine("Comparable block"); PunteggioSH(inizio + 2, fine + 2, proteina, Predic, Loop); }
                // For a group of exactly three, i steps back one more, and the next stage begins
                // on the group's second-to-last position.
                if (fine - inizio == 2) { i--; }

                //Strand-Loop
                fine = inizio = -1;
                // Strand-Loop groups need only three positions (fine - inizio >= 2), one fewer
                // than the two pairings that involve Helix.
                if (Strand[i] == "S" && Helix[i] == "O" && Loop[i] == "L")
                {
                    while (i < Strand.Length && Strand[i] == "S" && Loop[i] == "L" && Predic[i + 2] == "O")
                    {
                        if (inizio == -1) { inizio = i; }
                        i++;
                    }
                }

                if (inizio != -1) { fine = i - 1; i--; Console.WriteLine("Block S-L start " + (inizio + 2) + " finish " + (fine + 2)); }

                if (fine - inizio >= 2) { Console.WriteLine("Comparable block"); PunteggioSL(inizio + 2, fine + 2, proteina, Predic, Helix); }
                if (fine - inizio == 2) { i--; }

                //Helix-L
                fine = inizio = -1;
                // As in the other pairings, the start needs the third marker "O", while extension
                // checks only Helix and Loop.
                if (Strand[i] == "O" && Helix[i] == "H" && Loop[i] == "L")
                {
                   
                    while (i < Strand.Length && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O")
                    {
                        if (inizio == -1) { inizio = i; }
                        i++;
                    }
                }


                if (inizio != -1) { fine = i - 1; i--; Console.WriteLine("Block H-L start " + (inizio + 2) + " finish " + (fine + 2)); }

                if (fine - inizio >= 3) { Console.WriteLine("Comparable block"); PunteggioHL(inizio + 2, fine + 2, proteina, Predic, Strand); }
                if (fine - inizio == 2) { i--; }

                //Helix-Strand-L
                fine = inizio = -1;
                // combinazione records which marker dropped out when an all-three group becomes a
                // pair. 0 means none did before the group ended; 1 means Strand did (Helix-Loop
                // continues); 2 means Helix did (Strand-Loop); 3 means Loop did (Strand-Helix).
                combinazione = 0;
                if (Strand[i] == "S" && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O")
                {
                    // Advances while all three markers stay set. At the first position where one
                    // is "O", combinazione is fixed and the matching inner loop absorbs the
                    // pair-marked positions that follow. The outer loop then ends because
                    // combinazione is non-zero, before Predic[i+2] is read at a possibly
                    // out-of-range i. The break stops the walk at the array end.
                    while (combinazione == 0 && Predic[i + 2] == "O")
                    {
                        if (inizio == -1) { inizio = i; }
                        i++;
                        if (i == Strand.Length) break;

                        if (Helix[i] == "O") { combinazione = 2; while (i < Strand.Length && Strand[i] == "S" && Loop[i] == "L" && Predic[i + 2] == "O") i++; }
                        else if (Strand[i] == "O") { combinazione = 1; while (i < Strand.Length && Helix[i] == "H" && Loop[i] == "L" && Predic[i + 2] == "O") i++; }
                        else if (Loop[i] == "O") { combinazione = 3; while (i < Strand.Length && Strand[i] == "S" && Helix[i] == "H"  && Predic[i + 2] == "O") i++; }
                    }
                }


                if (inizio != -1) { fine = i - 1; i--; Console.WriteLine("Block S-H-L start " + (inizio + 2) + " finish " + (fine + 2)); }

                // Three-position mixed groups are scored only as Strand-Loop, and only when no
                // marker dropped or Helix did. Longer groups go to the scorer matching
                // combinazione, with 0 and 3 both using PunteggioSH.
                if (fine - inizio == 2 && combinazione != 1 && combinazione != 3) { PunteggioSL(inizio + 2, fine + 2, proteina, Predic, Helix); Console.WriteLine("Comparable block"); }
                if (fine - inizio >= 3) { Console.WriteLine("Comparable block"); if (combinazione == 1) PunteggioHL(inizio + 2, fine + 2, proteina, Predic, Strand); else if (combinazione == 2) PunteggioSL(inizio + 2, fine + 2, proteina, Predic, Helix); else if (combinazione == 3) PunteggioSH(inizio + 2, fine + 2, proteina, Predic, Loop); else PunteggioSH(inizio + 2, fine + 2, proteina, Predic, Loop); }

  
            }
        }

        #region Blocco Helix-Strand

        /// <summary>
        /// Labels a Strand-Helix group spanning residues prima_pos..ultima_pos. If any interior
        /// triple or its reverse appears in Triple_CritH, the whole group becomes Helix. Otherwise
        /// it takes whichever of the Strand and Helix scores is strictly higher, staying "O" on a
        /// tie. Runs of at least three residues inside the group that carry the loop marker are
        /// then rescored, and become Loop only when Loop scores strictly higher.
        /// </summary>
        public static void PunteggioSH(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Loop)
        { 
        string risultato="O";
        string terzetta, terzetta_r;
        int terzetta_critica=0;
        int inizio_l=0, fine_l=0;
            int pos;

            double Punt_Strand = 0;
            double Punt_Helix = 0;
            double Punt_Loop=0;
     

            // Apro la connessione per le triple critiche
            using MySqlConnection myConnection1 = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            // A failed open is logged and rethrown, so the prediction stops; the using declaration
            // disposes the connection either way.
            try{myConnection1.Open();}catch (Exception e){Console.WriteLine(e.Message); throw;}
            MySqlCommand myCommand1 = myConnection1.CreateCommand();



            // Only interior positions centre a triple, so pos-1..pos+1 never reaches outside the
            // group.
            pos = prima_pos + 1;
            while (pos < ultima_pos)
            {
                terzetta = proteina[pos - 1].ToString() + proteina[pos].ToString() + proteina[pos + 1].ToString();
                terzetta_r = proteina[pos + 1].ToString() + proteina[pos].ToString() + proteina[pos - 1].ToString();

                // The whole critical-triple table is reread and compared in memory for every
                // position. Each reader is closed before the next ExecuteReader because a MySQL
                // connection cannot run another command while a reader is open.
                myCommand1.CommandText = "SELECT * FROM Triple_CritH";
                MySqlDataReader rdr = myCommand1.ExecuteReader();

                // Verifico se la tripletta è critica
                while (rdr.Read() && terzetta_critica == 0)
                {
                    // Stored triples are trimmed before comparison, and the reversed triple is
                    // also accepted, so "ABC" and "CBA" match the same row.
                    if (rdr[0].ToString().Trim() == terzetta || rdr[0].ToString().Trim() == terzetta_r)
                    { 
                        risultato = "Helix"; 
                        // The row loop tests this flag, so once it is set no further rows are
                        // compared, for this position or any later one.
                        terzetta_critica = 1; 
                        pos = fine_l + 1; 

                        Console.WriteLine("Tripletta critica" + terzetta);
                    }
                }

                rdr.Close();
                pos++;
            }

            // Chiudo la connessione
            myConnection1.Close();
            
            // Se la sequenza non è critica confronto Strand e Helix
            if (terzetta_critica == 0)
            {   
                // Both scorers sum over the same interior residues, prima_pos+1..ultima_pos-1, so
                // their totals are directly comparable.
                Punt_Strand = punt_Strand(prima_pos, ultima_pos, proteina);
                Punt_Helix = punt_Helix(prima_pos, ultima_pos, proteina);


                Console.WriteLine("Punt Strand:" + Punt_Strand);
                Console.WriteLine("Punt helix:" + Punt_Helix);

                // Ties leave risultato "O", which includes both totals being 0 when no triple is
                // found in the tables; the later Pulitura and BlocchiVuoti passes then treat those
                // positions as unassigned.
                if (Punt_Strand > Punt_Helix) risultato = "Strand";
                else if (Punt_Helix > Punt_Strand) risultato = "Helix";

            }


            Console.WriteLine("Scrivo:" + risultato);
            // The whole group is written first; the loop-marker scan below may then overwrite
            // sub-runs.
            for (pos = prima_pos; pos <= ultima_pos; pos++) Predic[pos] = risultato;
            string temp=risultato;

          
            //Loop
            for (pos = prima_pos; pos <= ultima_pos; pos++)
            {
                // 0 serves as "no run" because prima_pos comes from Blocchi as a marker index plus
                // 2, so a real run never starts at residue 0.
                fine_l=inizio_l=0;
                temp = risultato;
                // Loop[pos - 2] converts the residue index back to its marker index.
                while (pos <= ultima_pos && Loop[pos - 2] == "L")
                {
                    if (inizio_l == 0) inizio_l = pos;
                    pos++;
                }

                // Stepping pos back leaves it on the run's last residue, so the for increment
                // moves past the run.
                if (inizio_l != 0) { fine_l = pos - 1; pos--; }

                // Three residues is the shortest run rescored; for run 10..12 the scorers use only
                // residue 11 and its triple 10..12.
                if (fine_l - inizio_l >= 2)
                {
                    Console.WriteLine("SottoGruppo L");
                    if (risultato == "Strand")
                    {
                        Punt_Strand = punt_Strand(inizio_l, fine_l, proteina);
                        Punt_Loop = punt_Loop(inizio_l, fine_l, proteina);

                        Console.WriteLine("Punt Strand:" + Punt_Strand);
                        Console.WriteLine("Punt Loop:" + Punt_Loop);

                        // temp is reset to risultato for each run, so a run where Loop does not
                        // win strictly is rewritten with the group's label unchanged.
                        if (Punt_Loop > Punt_Strand) {temp = "Loop"; Console.WriteLine("Scrivo Loop"); }

                        
                        for (pos = inizio_l; pos <= fine_l; pos++) Predic[pos] = temp;
                    }
                    else
                    {

                        Punt_Helix = punt_Helix(inizio_l, fine_l, proteina);
                        Punt_Loop = punt_Loop(inizio_l, fine_l, proteina);

                        Console.WriteLine("Punt Helix:" + Punt_Helix);
                        Console.WriteLine("Punt Loop:" + Punt_Loop);
                        
                        if (Punt_Loop > Punt_Helix) { temp = "Loop"; Console.WriteLine("Scrivo Loop"); }

                        
                        for (pos = inizio_l; pos <= fine_l; pos++) Predic[pos] = temp;
                    }

                }

            }


        }
        #endregion

        #region Blocco Strand-L
        /// <summary>
        /// Labels a Strand-Loop group by the strictly higher of its Strand and Loop scores, or "O"
        /// on a tie. It then rescans the group for runs of at least four residues carrying the
        /// helix marker. In a Strand group such a run becomes Helix if it holds a critical triple
        /// or outscores Strand. In a Loop group it becomes Helix if it outscores Loop. In an "O"
        /// group it is left as written.
        /// </summary>
        public static void PunteggioSL(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Helix)

        {
            string risultato = "O";
            string terzetta , terzetta_r;
            int pos;
            int inizio_h = 0, fine_h = 0, terzetta_critica = 0;


            double Punt_Strand=0;
            double Punt_Helix = 0;
            double Punt_Loop;

             
        

            //Elaboro la coppia
            Punt_Strand = punt_Strand(prima_pos , ultima_pos, proteina);
            Punt_Loop = punt_Loop(prima_pos , ultima_pos, proteina);

            Console.WriteLine("Punt Strand:"+ Punt_Strand);
            Console.WriteLine("Punt Loop:"+ Punt_Loop);

            // An exact tie, such as both totals being 0, leaves the group "O".
            if (Punt_Strand > Punt_Loop) risultato = "Strand";
            else if (Punt_Loop > Punt_Strand) risultato = "Loop";

            Console.WriteLine("Scrivo:" + risultato);
            for (pos = prima_pos; pos <= ultima_pos; pos++) Predic[pos] = risultato;
            string temp=risultato ;


            //Helix
            for (pos = prima_pos; pos <= ultima_pos; pos++)
            {
               
                fine_h=inizio_h =0;
                temp = risultato;
                // The flag is reset per run, so a critical triple in one helix run does not make
                // later runs Helix.
                terzetta_critica = 0;
                // Helix[pos - 2] maps the residue to its marker; 0 works as "no run" because
                // groups start at residue 2 or later.
                while (pos <= ultima_pos && Helix[pos - 2] == "H")
                {
                    if (inizio_h == 0) inizio_h = pos;
                    pos++;
                }

                if (inizio_h != 0) { fine_h = pos - 1;  pos--; }

                // fine_h - inizio_h >= 3 means at least four residues, the same minimum Blocchi
                // uses for groups that involve Helix.
                if (fine_h - inizio_h >= 3)
                {
                    Console.WriteLine("SottoGruppo H");
                    if (risultato == "Strand")
                    {
                      
                      // Apro la connessione per le triple critiche
                        using MySqlConnection myConnection1 = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
                        try { myConnection1.Open(); }
                        catch (Exception e) { Console.WriteLine(e.Message); throw; }
                        MySqlCommand myCommand1 = myConnection1.CreateCommand();

                        // Elaboro le triple dell'elica. Se è stata riscontrata una tripletta critica l'oggetto diventa Elica.
                        for (pos = inizio_h + 1; pos < fine_h; pos++)
                        {
                            // Triples are centred on the run's interior residues
                            // inizio_h+1..fine_h-1, so a four-residue run checks two triples.
                            terzetta = proteina[pos - 1].ToString() + proteina[pos].ToString() + proteina[pos + 1].ToString();
                            terzetta_r = proteina[pos + 1].ToString() + proteina[pos].ToString() + proteina[pos - 1].ToString();

                            myCommand1.CommandText = "SELECT * FROM Triple_CritH";
                            MySqlDataReader rdr = myCommand1.ExecuteReader();

                        // Verifico se la tripletta è critica
                            while (rdr.Read() && terzetta_critica == 0)
                            {
                                if (rdr[0].ToString().Trim() == terzetta || rdr[0].ToString().Trim() == terzetta_r)
                                { 
                                    temp = "Helix"; 
                                    terzetta_critica = 1;
                                    // Moving pos past fine_h ends the triple loop after the first
                                    // hit; the relabel loop below starts pos again from inizio_h.
                                    pos = fine_h + 1; 
                                    Console.WriteLine("Tripletta critica" + terzetta);
                                }
                            }

                            rdr.Close();
                            
                        }

                        // Chiudo la connessione
                        myConnection1.Close();


                        // Se la sequenza non è critica verifico se è meglio Helix o Strand
                        if (terzetta_critica == 0)
                        {
                       
                            Punt_Strand = punt_Strand(inizio_h, fine_h, proteina);
                            Punt_Helix = punt_Helix(inizio_h, fine_h, proteina);

                            Console.WriteLine("Punt Strand:"+ Punt_Strand);
                            Console.WriteLine("Punt Helix:"+ Punt_Helix);

                            if (Punt_Helix > Punt_Strand) { temp = "Helix"; Console.WriteLine("Scrivo Helix"); }
                            
                        }


                        // The relabel covers the whole run, end residues included, even though
                        // only interior residues were scored.
                        for (pos = inizio_h; pos <= fine_h; pos++) Predic[pos] = temp;
                    }
                    else if (risultato == "Loop")
                    {
                        // In a Loop group no critical-triple check is made; Helix must strictly
                        // outscore Loop.
                        Punt_Helix = punt_Helix(inizio_h, fine_h, proteina);
                        Punt_Loop = punt_Loop(inizio_h, fine_h, proteina);

                        Console.WriteLine("Punt Helix:"+ Punt_Helix);
                        Console.WriteLine("Punt Loop:"+ Punt_Loop);

                        if (Punt_Helix > Punt_Loop) { temp = "Helix"; Console.WriteLine("Scrivo Helix"); }
                       
                        
                        for (pos = inizio_h; pos <= fine_h; pos++) Predic[pos] = temp;
                    }

                }

            }

        }
        #endregion

        #region Blocco Helix-L
        /// <summary>
        /// Labels a Helix-Loop group by the strictly higher of its Helix and Loop scores, or "O" on
        /// a tie. It then rescores runs of at least three residues carrying the strand marker. In a
        /// Loop group a run becomes Strand if Strand outscores Loop. In a Helix group a run stays
        /// Helix when it holds a critical triple, and otherwise becomes Strand if Strand outscores
        /// Helix. In an "O" group runs are untouched.
        /// </summary>
        public static void PunteggioHL(int prima_pos, int ultima_pos, string proteina, string[] Predic, string[] Strand)

         { 
            string risultato="O";
            string terzetta, terzetta_r;
            int pos;
            int inizio_s=0, fine_s=0, terzetta_critica=0;

            double Punt_Strand=0;
            double Punt_Helix=0;
            double Punt_Loop;

             
            //Elaboro la coppia
            Punt_Helix = punt_Helix(prima_pos, ultima_pos, proteina);
            Punt_Loop = punt_Loop(prima_pos, ultima_pos, proteina);

            Console.WriteLine("Punt Helix:"+ Punt_Helix);
            Console.WriteLine("Punt Loop:"+ Punt_Loop);

            if (Punt_Loop > Punt_Helix) risultato = "Loop";
            else if (Punt_Helix > Punt_Loop) risultato = "Helix";

            Console.WriteLine("Scrivo:" + risultato);
            for (pos = prima_pos; pos <= ultima_pos; pos++) Predic[pos] = risultato;
            string temp=risultato;
           

            //Strand
            for (pos = prima_pos; pos <= ultima_pos; pos++)
            {
                fine_s=inizio_s =0;
                temp = risultato;
                // Strand[pos - 2] maps the residue to its marker; prima_pos is at least 2, so 0
                // never marks a real run start.
                while (pos <= ultima_pos && Strand[pos - 2] == "S")
                {
                    if (inizio_s == 0) inizio_s = pos;
                    pos++;
                }

                if (inizio_s != 0) { fine_s = pos - 1; pos--; }

                // fine_s - inizio_s >= 2 means a run of three or more residues.
                if (fine_s - inizio_s >= 2)
                {
                    Console.WriteLine("SottoGruppo S");
                    if (risultato == "Loop")
                    {
                        Punt_Strand = punt_Strand(inizio_s, fine_s, proteina);
                        Punt_Loop = punt_Loop(inizio_s, fine_s, proteina);

                        Console.WriteLine("Punt Strand:"+ Punt_Strand);
                        Console.WriteLine("Punt Loop:"+ Punt_Loop);

                        // temp keeps the group's label unless Strand wins strictly, so a tie
                        // rewrites the run as Loop.
                        if (Punt_Strand > Punt_Loop) {temp = "Strand"; Console.WriteLine("Scrivo Strand"); }

                        
                        for (pos = inizio_s; pos <= fine_s; pos++) Predic[pos] = temp;
                    }
                    else if (risultato == "Helix")
                    {
                        // Apro la connessione per le triple critiche
                        using MySqlConnection myConnection1 = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
                        try { myConnection1.Open(); }
                            catch (Exception e) { Console.WriteLine(e.Message); throw; }
                        MySqlCommand myCommand1 = myConnection1.CreateCommand();

                        // Elaboro le triple dell'elica. Se è stata riscontrata una tripletta critica l'oggetto diventa Elica.
                        for (pos = inizio_s + 1; pos < fine_s; pos++)
                        {
                            terzetta = proteina[pos - 1].ToString() + proteina[pos].ToString() + proteina[pos + 1].ToString();
                            terzetta_r = proteina[pos + 1].ToString() + proteina[pos].ToString() + proteina[pos - 1].ToString();

                            myCommand1.CommandText = "SELECT * FROM Triple_CritH";
                            MySqlDataReader rdr = myCommand1.ExecuteReader();

                            terzetta_critica = 0;

                            // Verifico se la tripletta è critica
                            while (rdr.Read() && terzetta_critica == 0)
                            {
                                if (rdr[0].ToString().Trim() == terzetta || rdr[0].ToString().Trim() == terzetta_r)
                                { 
                                    // temp already equals "Helix" in this branch, so a hit only
                                    // locks the run as Helix by skipping the Strand-versus-Helix
                                    // comparison.
                                    temp = "Helix"; 
                                    terzetta_critica = 1; 
                                    // Setting pos beyond ultima_pos exits the triple loop before
                                    // the per-position reset, so the flag still reads 1 below.
                                    pos = ultima_pos + 1; 

                                    Console.WriteLine("Tripletta critica" + terzetta);
                                }
                            }

                            rdr.Close();
                          
                        }

                        // Chiudo la connessione
                        myConnection1.Close();

                        // Se la sequenza NON è critica verifico se è meglio Helix o Strand
                        if (terzetta_critica == 0)
                        {

                            Punt_Helix = punt_Helix(inizio_s, fine_s, proteina);
                            Punt_Strand = punt_Strand(inizio_s, fine_s, proteina);

                            Console.WriteLine("Punt Helix: "+ Punt_Helix);
                            Console.WriteLine("Punt Strand: "+ Punt_Strand);

                            if (Punt_Strand > Punt_Helix) { temp = "Strand"; Console.WriteLine("Scrivo Strand"); }

                        }
                         
                        // pos is reassigned from inizio_s, so the run is relabelled in full
                        // whichever way the decision went.
                        for (pos = inizio_s; pos <= fine_s; pos++) Predic[pos] = temp;
                    }

                }

            }

         }   
        #endregion

        #region Calcolo Punteggio Gruppi S, L, H

        /// <summary>
        /// Sums a score over interior residues prima_pos+1..ultima_pos-1; each term is (left pair
        /// score + right pair score) × triple score × pattern factor. The triple score is the
        /// second column of the row in Strand_&lt;centre residue&gt; whose first column equals the
        /// triple or its reverse, divided by 12555. With no match the score is 0, which zeroes the
        /// term. For prima_pos 5 and ultima_pos 8, residues 6 and 7 are scored with triples 5..7
        /// and 6..8.
        /// </summary>
        public static double punt_Strand(int prima_pos, int ultima_pos, string proteina)
        {
            int pos;
            string terzetta, terzetta_r;
            double punteggio_strand = 0;

            double punteggio_amino = 0;
            double punt_ammc = 0;
            double punt_ammc_succ = 0;

            double Pattern = 1;


            // Apro la connessione
            using MySqlConnection myConnection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            // Each call opens its own connection, and every scored residue opens two more through
            // the pair lookups.
            try { myConnection.Open(); }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
            MySqlCommand myCommand = myConnection.CreateCommand();

            for (pos = prima_pos + 1; pos < ultima_pos; pos++)
            {
                terzetta = proteina[pos - 1].ToString() + proteina[pos].ToString() + proteina[pos + 1].ToString();
                terzetta_r = proteina[pos + 1].ToString() + proteina[pos].ToString() + proteina[pos - 1].ToString();


                // The table name is built from the centre residue character, so every residue
                // letter that occurs needs a Strand_ table.
                myCommand.CommandText = "SELECT * FROM Strand_" + proteina[pos].ToString();
                MySqlDataReader rdr2 = myCommand.ExecuteReader();

                punteggio_amino = 0;
                while (rdr2.Read())

                {
                    // Cerco priorità nella triplet e calcolo il punteggio dell'amminoacido
                    if (rdr2[0].ToString() == terzetta || rdr2[0].ToString() == terzetta_r)
                    {
                        // There is no break, so when several rows match the triple or its reverse,
                        // the last one read sets the score; punt_Helix and punt_Loop keep the
                        // first.
                        punteggio_amino = Convert.ToDouble(rdr2[1]) / 12555;
                    }
                }

                rdr2.Close();

                // Considero le coppie. Quella centrale 
                punt_ammc = punt_coppia_Strand(proteina[pos].ToString() + proteina[pos - 1].ToString());
                //Quella a destra
                punt_ammc_succ = punt_coppia_Strand(proteina[pos].ToString() + proteina[pos + 1].ToString());

                Pattern = Calcolo_Pattern("S", terzetta);

                // Pairs are written centre residue first: for Q, R, S centred on R they are "RQ"
                // and "RS", so both look in R's pair table. Because all three scorers divide by
                // the same two constants, those divisions scale every total alike and do not
                // change which type wins.
                double punteggio = ((punt_ammc + punt_ammc_succ) * punteggio_amino) * Pattern;
                punteggio_strand += punteggio;


            }
            // Chiudo la connessione
            myConnection.Close();


            return punteggio_strand;
        }


        /// <summary>
        /// Same sum as punt_Strand, using the Helix_&lt;residue&gt; and HelixCoppie_ tables and the
        /// "H" pattern factors.
        /// </summary>
        public static double punt_Helix(int prima_pos, int ultima_pos, string proteina)
        {
            int pos, trovato=0;
            string terzetta, terzetta_r;
            double punteggio_helix = 0;

            double punteggio_amino = 0;
            double punt_ammc = 0;
            double punt_ammc_succ = 0;

            double Pattern = 1;


            // Apro la connessione

            using MySqlConnection myConnection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try { myConnection.Open(); }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
            MySqlCommand myCommand = myConnection.CreateCommand();

            for (pos = prima_pos + 1; pos < ultima_pos; pos++)
            {
                trovato = 0;
                terzetta = proteina[pos - 1].ToString() + proteina[pos].ToString() + proteina[pos + 1].ToString();
                terzetta_r = proteina[pos + 1].ToString() + proteina[pos].ToString() + proteina[pos - 1].ToString();



                myCommand.CommandText = "SELECT * FROM Helix_" + proteina[pos].ToString();
                MySqlDataReader rdr1 = myCommand.ExecuteReader();

                punteggio_amino = 0;
                // trovato stops the row scan at the first matching triple, leaving the rest of the
                // result set unread before Close.
                while (rdr1.Read() && trovato == 0)
                {

                    // Cerco priorità nella triplet e calcolo il punteggio dell'amminoacido
                    if (rdr1[0].ToString() == terzetta || rdr1[0].ToString() == terzetta_r)
                    {
                        punteggio_amino = Convert.ToDouble(rdr1[1]) / 12555;
                        trovato = 1;
                    }
                }

                rdr1.Close();


                // Considero le coppie. Quella centrale 
                punt_ammc = punt_coppia_Helix(proteina[pos].ToString() + proteina[pos - 1].ToString());
                //Quella a destra
                punt_ammc_succ = punt_coppia_Helix(proteina[pos].ToString() + proteina[pos + 1].ToString());
                Pattern = Calcolo_Pattern("H", terzetta);

                double punteggio = ((punt_ammc + punt_ammc_succ) * punteggio_amino) * Pattern;

                punteggio_helix += punteggio;


            }

            // Chiudo la connessione
            myConnection.Close();


            return punteggio_helix;
        }



        /// <summary>
        /// Same sum as punt_Strand, using the Loop_&lt;residue&gt; and LoopCoppie_ tables and the
        /// loop pattern factors; like punt_Helix, it keeps the first matching triple row.
        /// </summary>
        public static double punt_Loop(int prima_pos, int ultima_pos, string proteina)
        {
            int pos, trovato = 0;
            string terzetta, terzetta_r;
            double punteggio_loop = 0;

            double punteggio_amino = 0;
            double punt_ammc = 0;
            double punt_ammc_succ = 0;

            double Pattern = 1;


            // Apro la connessione
            using MySqlConnection myConnection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try { myConnection.Open(); }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
            MySqlCommand myCommand = myConnection.CreateCommand();

            for (pos = prima_pos + 1; pos < ultima_pos; pos++)
            {
                trovato = 0;
                terzetta = proteina[pos - 1].ToString() + proteina[pos].ToString() + proteina[pos + 1].ToString();
                terzetta_r = proteina[pos + 1].ToString() + proteina[pos].ToString() + proteina[pos - 1].ToString();



                myCommand.CommandText = "SELECT * FROM Loop_" + proteina[pos].ToString();
                MySqlDataReader rdr1 = myCommand.ExecuteReader();

                punteggio_amino = 0;
                while (rdr1.Read() && trovato == 0)
                {
                    // Cerco priorità nella triplet e calcolo il punteggio dell'amminoacido
                    if (rdr1[0].ToString() == terzetta || rdr1[0].ToString() == terzetta_r)
                    {
                        punteggio_amino = Convert.ToDouble(rdr1[1]) / 12555;
                        trovato = 1;
                    }
                }

                rdr1.Close();


                // Considero le coppie. Quella centrale 
                punt_ammc = punt_coppia_Loop(proteina[pos].ToString() + proteina[pos - 1].ToString());
                //Quella a destra
                punt_ammc_succ = punt_coppia_Loop(proteina[pos].ToString() + proteina[pos + 1].ToString());

                Pattern = Calcolo_Pattern("L", terzetta);

                double punteggio = ((punt_ammc + punt_ammc_succ) * punteggio_amino) * Pattern;
                punteggio_loop += punteggio;
            }

            // Chiudo la connessione
            myConnection.Close();


            return punteggio_loop;
        }

        /// <summary>
        /// Returns the second column divided by 15396 for the row in StrandCoppie_&lt;first
        /// letter&gt; whose trimmed first column equals the two-letter pair. The last matching row
        /// wins, and an unmatched pair scores 0. Each call creates and opens its own connection.
        /// </summary>
        public static double punt_coppia_Strand(string coppia)
        {
            double punteggio_coppia_strand = 0;

            // Apro la connessione
            using MySqlConnection myConnection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try { myConnection.Open(); }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
            MySqlCommand myCommand = myConnection.CreateCommand();

            myCommand.CommandText = "SELECT * FROM StrandCoppie_" + coppia[0].ToString();
            MySqlDataReader rdr = myCommand.ExecuteReader();


            while (rdr.Read())
            {
                if (rdr[0].ToString().Trim() == coppia)
                {
                    punteggio_coppia_strand = Convert.ToDouble(rdr[1]) / 15396;
                }
            }

            rdr.Close();

            // Chiudo la connessione
            myConnection.Close();

            return punteggio_coppia_strand;
        }




        /// <summary>
        /// Same lookup in HelixCoppie_&lt;first letter&gt;; each pair is also echoed to the
        /// console.
        /// </summary>
        public static double punt_coppia_Helix(string coppia)
        {
            double punteggio_coppia_strand = 0;

            Console.WriteLine("Lavoro su coppie" + coppia);

            // Apro la connessione
            using MySqlConnection myConnection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try { myConnection.Open(); }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
            MySqlCommand myCommand = myConnection.CreateCommand();

            myCommand.CommandText = "SELECT * FROM HelixCoppie_" + coppia[0].ToString();
            MySqlDataReader rdr = myCommand.ExecuteReader();


            while (rdr.Read())
            {
                if (rdr[0].ToString().Trim() == coppia)
                {
                    punteggio_coppia_strand = Convert.ToDouble(rdr[1]) / 15396;
                }
            }

            rdr.Close();

            // Chiudo la connessione
            myConnection.Close();


            return punteggio_coppia_strand;
        }




        /// <summary>
        /// Same lookup in LoopCoppie_&lt;first letter&gt;, without console output.
        /// </summary>
        public static double punt_coppia_Loop(string coppia)
        {
            double punteggio_coppia_strand = 0;

            // Apro la connessione
            using MySqlConnection myConnection = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try { myConnection.Open(); }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
            MySqlCommand myCommand = myConnection.CreateCommand();

            myCommand.CommandText = "SELECT * FROM LoopCoppie_" + coppia[0].ToString();
            MySqlDataReader rdr = myCommand.ExecuteReader();


            while (rdr.Read())
            {
                if (rdr[0].ToString().Trim() == coppia)
                {
                    punteggio_coppia_strand = Convert.ToDouble(rdr[1]) / 15396;
                }
            }

            rdr.Close();

            // Chiudo la connessione
            myConnection.Close();


            return punteggio_coppia_strand;
        }

        /// <summary>
        /// Turns a residue triple into a multiplier. Each residue is mapped to the text of the last
        /// child of the root child named after it, and the three codes are concatenated and looked
        /// up in the table for tipo: "S", "H", or anything else for loop. Only the eight
        /// three-letter strings of N and P have a factor; anything else returns 1, for example when
        /// a residue has no element. The XML file is reloaded from the working directory on every
        /// call.
        /// </summary>
        public static double Calcolo_Pattern(string tipo, string tripla)
        {
            int pos;
            string punteggio_pattern = "";


            XmlDocument myXml = new XmlDocument();
            // A null XmlResolver keeps the loader from fetching external resources the file might
            // reference, such as a DTD.
            myXml.XmlResolver = null;
            myXml.Load("ScalaKyteDoolittle.xml");

            XmlElement rootNode = myXml.DocumentElement;
            // Every child is checked for each residue, so duplicate element names or
            // multi-character codes give a string that matches no case and a factor of 1.
            for (pos = 0; pos < tripla.Length; pos++)
            {
                foreach (XmlNode child in rootNode.ChildNodes)
                {
                    if (tripla[pos].ToString() == child.Name) punteggio_pattern += child.LastChild.InnerText;

                }
            }


            // If the file yields N, P and N for the three residues, the string is "NPN", which
            // returns 0.154165513 for Strand, 0.12207528 for Helix and 0.108882521 for loop.
            if (tipo == "S")
            {
                switch (punteggio_pattern)
                {
                    case "NNN":
                        return Convert.ToDouble("0.332410739");
                    case "NNP":
                        return Convert.ToDouble("0.170218655");
                    case "NPN":
                        return Convert.ToDouble("0.154165513");
                    case "NPP":
                        return Convert.ToDouble("0.046221976");
                    case "PNN":
                        return Convert.ToDouble("0.161084971");
                    case "PNP":
                        return Convert.ToDouble("0.082756712");
                    case "PPN":
                        return Convert.ToDouble("0.038472184");
                    case "PPP":
                        return Convert.ToDouble("0.01466925");
                    default:
                        return Convert.ToDouble("1");
                }
            }


            if (tipo == "H")
            {
                switch (punteggio_pattern)
                {
                    case "NNN":
                        return Convert.ToDouble("0.106561546");
                    case "NNP":
                        return Convert.ToDouble("0.151322482");
                    case "NPN":
                        return Convert.ToDouble("0.12207528");
                    case "NPP":
                        return Convert.ToDouble("0.137589013");
                    case "PNN":
                        return Convert.ToDouble("0.156917599");
                    case "PNP":
                        return Convert.ToDouble("0.104272635");
                    case "PPN":
                        return Convert.ToDouble("0.134282808");
                    case "PPP":
                        return Convert.ToDouble("0.086978637");
                    default:
                        return Convert.ToDouble("1");
                }
            }

            //loop
            switch (punteggio_pattern)
            {
                case "NNN":
                    return Convert.ToDouble("0.114613181");
                case "NNP":
                    return Convert.ToDouble("0.156160458");
                case "NPN":
                    return Convert.ToDouble("0.108882521");
                case "NPP":
                    return Convert.ToDouble("0.138252149");
                case "PNN":
                    return Convert.ToDouble("0.101719198");
                case "PNP":
                    return Convert.ToDouble("0.131088825");
                case "PPN":
                    return Convert.ToDouble("0.130372493");
                case "PPP":
                    return Convert.ToDouble("0.118911175");
                default:
                    return Convert.ToDouble("1");
            }

        }






        /// <summary>
        /// Finds each run of positions still "O" after the earlier stages and lets PunteggioSHL
        /// choose a label for runs of four or more. It works on residue indices directly, with no
        /// marker offset. For Helix, O, O, O, O, Loop at 0..5, the run 1..4 has contatore 4 and
        /// PunteggioSHL(1, 4) runs. PunteggioSHL may widen its window and fill "O" positions beyond
        /// the run, which this scan then finds labelled.
        /// </summary>
        public static void BlocchiVuoti(string proteina, string[] Predic)
        {
            int i;
                      
            int inizio=0;
            int fine=0;
            int contatore;



            for (i = 0; i < Predic.Length; i++)
            {
                fine= inizio = -1;
                contatore = 0;

                // i < Predic.Length is tested first, so a run reaching the array end stops without
                // reading past it.
                while (i < Predic.Length && Predic[i] == "O")
                {
                    if (inizio == -1) inizio = i;
                    contatore++;
                    i++;
                }

                // Stepping i back onto the run's last index lets the for increment resume right
                // after the run.
                if (inizio != -1) { fine = i - 1; i--;Console.WriteLine("Empty block start "+ inizio + " finish "+ fine );}

                // contatore equals fine - inizio + 1; runs of one to three "O" stay unassigned.
                if (contatore >= 4) PunteggioSHL(inizio, fine, proteina, Predic);
            }
        }
        #endregion       
        #region Punteggio triple miste

        /// <summary>
        /// Picks one label for an unassigned window. A critical triple anywhere inside makes it
        /// Helix. Otherwise the strictly highest of the three scores wins, but when the Strand and
        /// Helix scores are equal the result stays "O" whatever the Loop score. An unresolved
        /// window is widened and retried recursively. Once resolved, or once it spans all of
        /// Predic, the result is written only where "O" remains.
        /// </summary>
        public static void PunteggioSHL(int prima_pos, int ultima_pos, string proteina, string[] Predic)
        {
            string risultato = "O";
            string terzetta_s, terzetta_h;
            int terzetta_critica=0;
            int pos;

            double Punt_Strand = 0;
            double Punt_Helix = 0;
            double Punt_Loop = 0;


            // Apro la connessione per le triple critiche
            using MySqlConnection myConnection1 = new MySqlConnection(Properties.Settings.Default.PatternConnectionString);
            try { myConnection1.Open(); }
            catch (Exception e) { Console.WriteLine(e.Message); throw; }
            MySqlCommand myCommand1 = myConnection1.CreateCommand();


            pos = prima_pos + 1;

            while (pos < ultima_pos)
            {
                terzetta_s = proteina[pos - 1].ToString() + proteina[pos].ToString() + proteina[pos + 1].ToString();
                // terzetta_h holds the reversed triple, and it is accepted just like the reversed
                // triples in the other critical checks.
                terzetta_h = proteina[pos + 1].ToString() + proteina[pos].ToString() + proteina[pos - 1].ToString();

                myCommand1.CommandText = "SELECT * FROM Triple_CritH";
                MySqlDataReader rdr = myCommand1.ExecuteReader();

                 // pos keeps advancing after a hit; the flag only stops further comparisons.
                 while (rdr.Read() && terzetta_critica == 0) 
                {
                    if (rdr[0].ToString().Trim() == terzetta_s || rdr[0].ToString().Trim() == terzetta_h)
                    { 
                        risultato = "Helix"; 
                        terzetta_critica = 1; 
                        Console.WriteLine("Tripletta critica" + terzetta_s);
                    }
                }

                rdr.Close();
            pos++;
            }

            // Chiudo la connessione
            myConnection1.Close();

            if (terzetta_critica == 0)
            {

            // Elaboro il punteggio per la Sequenza S
            Punt_Strand = punt_Strand(prima_pos, ultima_pos, proteina);
            Punt_Helix = punt_Helix(prima_pos, ultima_pos, proteina);
            Punt_Loop = punt_Loop(prima_pos, ultima_pos, proteina);

           
            Console.WriteLine("Punt Strand:"+ Punt_Strand);
            Console.WriteLine("Punt Helix:"+ Punt_Helix);
            Console.WriteLine("Punt Loop:"+ Punt_Loop);
           

            // With Strand 0.4, Helix 0.2 and Loop 0.4, Strand and Loop tie, so the result stays
            // "O". With Strand = Helix = 0.3, neither branch runs and the result is "O" even if
            // Loop is 0.9.
            if (Punt_Strand > Punt_Helix)
            {
                if (Punt_Strand > Punt_Loop) risultato = "Strand"; 
                else if (Punt_Loop > Punt_Strand) risultato = "Loop";
            }
            else if (Punt_Helix > Punt_Strand)
            {
                if (Punt_Helix > Punt_Loop) risultato = "Helix"; 
                else if (Punt_Loop > Punt_Helix) risultato = "Loop";
            }
            }

            // Se il punteggio non viene risolto, ma si tratta di un blocco sconosciuto it utilizzo le sequenze vicine per 
            // cercare di risolvere le "S"
            if (risultato == "O" && ultima_pos - prima_pos < Predic.Length - 1)
            {
                // A window touching the start grows two to the right, one touching the end grows
                // two to the left, and any other grows one on each side, clamped to the array. The
                // window strictly grows, so the recursion ends at the latest when it covers
                // Predic. In a 20-long array, window 0..4 retries as 0..6, then 0..8.
                if(prima_pos==0) PunteggioSHL(prima_pos, Math.Min(ultima_pos+2, Predic.Length-1), proteina, Predic);
                else if(ultima_pos==Predic.Length-1) PunteggioSHL(Math.Max(prima_pos-2, 0), ultima_pos, proteina, Predic);
                else PunteggioSHL(prima_pos-1, ultima_pos+1, proteina, Predic);
            }
            else
            {
                // Labelled positions inside a widened window keep their labels; a window that
                // spans everything and is still "O" writes "O" over "O", changing nothing.
                for (pos=prima_pos; pos <= ultima_pos; pos++) if (Predic[pos] == "O") Predic[pos] = risultato;
                Console.WriteLine("Scrivo:" + risultato);
            }
        }
        #endregion


    
    
    }
}
