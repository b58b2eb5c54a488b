/*
 * Converts a hypnogram text file holding one numeric sleep-stage code per line into an XML marking
 * document with one mark element per line. Each mark lasts 30 seconds and starts where the
 * previous one ended, so the third line starts at 00:01:00.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Hypnogram2Marking
{
    class Program
    {
        static void Main(string[] args)
        {
            // Running with no arguments throws here, before the existence check.
            string path = args[0];
            if(!File.Exists(path))
            {
                Console.WriteLine("Soubor neexistuje!");
            }
            else
            {
                // Only codes 1 to 5 have names, so any other code makes the lookup below throw.
                Dictionary<int, string> stageNames = new Dictionary<int, string>()
                {
                    {1, "NREM3" },
                    {2, "NREM2" },
                    {3, "NREM1" },
                    {4, "REM" },
                    {5, "WAKE" }
                };
                XmlDocument doc = new XmlDocument();
                var dec = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
                doc.AppendChild(dec);
                var root = doc.CreateElement("marking");
                doc.AppendChild(root);
                TimeSpan start = new TimeSpan(0);
                using (StreamReader sr = new StreamReader(path))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        // A blank or non-numeric line makes int.Parse throw, which stops the run
                        // before any output file is written.
                        int stageCode = int.Parse(line);
                        var node = doc.CreateElement("mark");

                        XmlAttribute name = doc.CreateAttribute("name");
                        name.Value = stageNames[stageCode];
                        if (node.Attributes != null) node.Attributes.Append(name);

                        XmlAttribute startAttribute = doc.CreateAttribute("start");
                        // TimeSpan.ToString gives hh:mm:ss and adds a day prefix once the total
                        // passes 24 hours.
                        startAttribute.Value = start.ToString();
                        if (node.Attributes != null) node.Attributes.Append(startAttribute);

                        XmlAttribute duration = doc.CreateAttribute("duration");
                        duration.Value = new TimeSpan(0, 0, 0, 30).ToString();
                        if (node.Attributes != null) node.Attributes.Append(duration);

                        root.AppendChild(node);

                        start += new TimeSpan(0, 0, 0, 30);
                    }
                }
                FileInfo info = new FileInfo(path);
                // Only the file name is kept, so the output goes to the current directory; for
                // example, night.txt becomes night.marking.xml.
                string fileName = Path.ChangeExtension(info.Name, ".marking.xml");

                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Indent = true;
                // Disposing the XmlWriter then also closes the StreamWriter it wraps.
                settings.CloseOutput = true;
                using (XmlWriter writer = XmlWriter.Create(new StreamWriter(fileName), settings))
                {
                    doc.Save(writer);
                }
            }
        }
    }
}
