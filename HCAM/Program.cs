/*
 * Builds an XML file of amino-acid hydropathy data and starts the graphical application with its
 * console hidden. Main hides the console by finding it through its own title, then runs the Input
 * form. FileIdro drives the XML build in a fixed order: Crea makes the file with an empty root,
 * Sequenza adds one element per amino-acid letter, then Valori adds a Valore child and Polarità a
 * Polarità child to each letter. Every step reloads ScalaKyteDoolittle.xml from disk and writes it
 * back, so that file is the only state they share and each step builds on the previous one's
 * output.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.InteropServices;

namespace HCAM {
    class Program {

        /// <summary>
        /// Returns IntPtr.Zero when no top-level window matches, which setConsoleWindowVisibility
        /// checks for.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        /// <summary>
        /// Punto di ingresso principale dell'applicazione.
        /// </summary>
        [STAThread]
        static void Main(string[] args) {

             // The title is set before hiding because the console window is then looked up by this
             // exact text.
             Console.Title = "Secondary Structure Prediction";
            setConsoleWindowVisibility(false, Console.Title);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Input());
        }

        /* Show or Hide the Console */
        public static void setConsoleWindowVisibility(bool visible, string title) {
            // With a null class name, only the window title is compared.
            IntPtr hWnd = FindWindow(null, title);

            // When no window has the title, nothing is shown or hidden and no error is raised.
            if (hWnd != IntPtr.Zero) {
                if (!visible)
                    //Hide the window                
                    ShowWindow(hWnd, 0); // 0 = SW_HIDE
                else
                    //Show window again                
                    ShowWindow(hWnd, 1); //1 = SW_SHOWNORMAL
            }
        }

        /// <summary>
        /// The order matters: Crea overwrites any earlier file, and Valori and Polarità only add
        /// children to letter elements that Sequenza has already written.
        /// </summary>
        public static void FileIdro() {

            //Definisco il file XML che conterrà la Kyte-Doolittle Scale
            Crea();
            //Aggiungo al file Sequenza
            char[] listAaUnif = { 'A', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'L', 'K', 'M', 'N', 'P', 'Q', 'R', 'S', 'T', 'V', 'W', 'Y' };

            // Each call reloads and rewrites the whole file, so the 20 letters cost 20 read-write
            // cycles.
            for (int x = 0; x < listAaUnif.Length; x++)
                Sequenza(listAaUnif[x]);

            //Aggiungo al file Valore
            Valori();

            //Aggiungo al file Polarità
            Polarità();

        }

        public static void Crea()
        {
            XmlWriterSettings settinsWriter = new XmlWriterSettings();
            settinsWriter.Indent = true;
            //Creo il file XML
            XmlWriter writer = XmlWriter.Create("ScalaKyteDoolittle.xml", settinsWriter);

            // The root is left open and ended by Close, which gives an empty root element after
            // the XML declaration that XmlWriter writes by default.
            writer.WriteStartElement("Idrofobicità");
            writer.Flush();
            writer.Close();

        }

        public static void Sequenza(char amino) {
            XmlDocument xmlDoc = new XmlDocument();
            // A null resolver keeps Load from fetching any external resource the file refers to.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load("ScalaKyteDoolittle.xml");

            //Aggiornamento nodo Declaration
            XmlDeclaration decl = (XmlDeclaration)xmlDoc.FirstChild;
            // The cast assumes the first node is the declaration written by Crea; a file without
            // one makes this cast throw.
            decl.Encoding = "UTF-8";

            /* Creazione del nuovo elemento Sequenza*/
            XmlElement sequenza = xmlDoc.CreateElement(amino.ToString());
            sequenza.AppendChild(xmlDoc.CreateWhitespace("\r\n"));

            // Appending to the document element keeps the letters in call order, so the file
            // follows the order of listAaUnif.
            xmlDoc.DocumentElement.AppendChild(sequenza);

            xmlDoc.PreserveWhitespace = true;
            // This writer is created without the Indent setting used in Crea.
            XmlWriter writer = XmlWriter.Create("ScalaKyteDoolittle.xml");
            xmlDoc.WriteTo(writer);

            writer.Close();
        }


        public static void Valori() {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load("ScalaKyteDoolittle.xml");

            XmlElement root = xmlDoc.DocumentElement;

            // Children are added to each letter element, not to the root, so enumerating
            // root.ChildNodes is not disturbed.
            foreach (XmlNode node in root.ChildNodes) {
                
                /* Creazione dell'elemento Valore */
            XmlNode newElem = xmlDoc.CreateNode(XmlNodeType.Element, "Valore", "");
            
                if(node.Name.Equals("A"))
                    newElem.InnerText = "1.8";
                else if (node.Name.Equals("C"))
                    newElem.InnerText = "2.5";
                else if (node.Name.Equals("D"))
                    newElem.InnerText = "-3.5";
                else if (node.Name.Equals("E"))
                    newElem.InnerText = "-3.5";
                else if (node.Name.Equals("F"))
                    newElem.InnerText = "2.8";
                else if (node.Name.Equals("G"))
                    newElem.InnerText = "-0.4";
                else if (node.Name.Equals("H"))
                    newElem.InnerText = "-3.2";
                else if (node.Name.Equals("I"))
                    newElem.InnerText = "4.5";
                else if (node.Name.Equals("L"))
                    newElem.InnerText = "3.8";
                else if (node.Name.Equals("K"))
                    newElem.InnerText = "-3.9";
                else if (node.Name.Equals("M"))
                    newElem.InnerText = "1.9";
                else if (node.Name.Equals("N"))
                    newElem.InnerText = "-3.5";
                else if (node.Name.Equals("P"))
                    newElem.InnerText = "-1.6";
                else if (node.Name.Equals("Q"))
                    newElem.InnerText = "-3.5";
                else if (node.Name.Equals("R"))
                    newElem.InnerText = "-4.5";
                else if (node.Name.Equals("S"))
                    newElem.InnerText = "-0.8";
                else if (node.Name.Equals("T"))
                    newElem.InnerText = "-0.7";
                else if (node.Name.Equals("V"))
                    newElem.InnerText = "4.2";
                else if (node.Name.Equals("W"))
                    newElem.InnerText = "-0.9";
                else if (node.Name.Equals("Y"))
                    newElem.InnerText = "-1.3";

            node.AppendChild(newElem);

            xmlDoc.PreserveWhitespace = true;
            // The file is rewritten inside the loop, once per letter, so it holds every Valore
            // only after the last iteration.
            XmlWriter writer = XmlWriter.Create("ScalaKyteDoolittle.xml");
            xmlDoc.WriteTo(writer);
            writer.Close();
        }
        }


        public static void Polarità() {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            xmlDoc.Load("ScalaKyteDoolittle.xml");

            XmlElement root = xmlDoc.DocumentElement;

            foreach (XmlNode node in root.ChildNodes) {
                /* Creazione dell'elemento Polarità */
                XmlNode newElem = xmlDoc.CreateNode(XmlNodeType.Element, "Polarità", "");

                // Nine letters get "N", P alone gets "R", and every other name, including any
                // unlisted one, gets "P"; for example, K gives "P".
                if (node.Name.Equals("F") || node.Name.Equals("L") || node.Name.Equals("I") || node.Name.Equals("M") || node.Name.Equals("V") || node.Name.Equals("W") || node.Name.Equals("C") || node.Name.Equals("A") || node.Name.Equals("G"))
                    newElem.InnerText = "N";
                else if (node.Name.Equals("P"))
                    newElem.InnerText = "R";
                else
                    newElem.InnerText = "P";

                node.AppendChild(newElem);

                xmlDoc.PreserveWhitespace = true;
                // As in Valori, the file is saved once per letter element.
                XmlWriter writer = XmlWriter.Create("ScalaKyteDoolittle.xml");
                xmlDoc.WriteTo(writer);
            
                writer.Close();
            }
        }
    }
}
