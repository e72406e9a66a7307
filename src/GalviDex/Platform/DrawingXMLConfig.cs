/*
 * Loads an XML options file from the folder given to the constructor and keeps it in memory as an
 * XPathDocument. Load must run first: it parses the file and wraps the first cutting-measurement
 * option node it finds. GetOptions then records the function and field names and turns each child
 * of the matching view element into option objects. Save depends on both calls. It reads
 * ConfigFileName from disk again, writes the cutting-measurement value and replaces the view that
 * the last GetOptions call selected, so a view loaded from another file name is still saved into
 * ConfigFileName.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;

namespace GalviDex.Platform
{
    /// <summary>
    /// Keeps one parsed document and the current function/field selection, which GetOptions writes
    /// and Save reads.
    /// </summary>
    public class DrawingXMLConfig
    {
        public const string ConfigFileName = "WTComp.xml";
        public const string DefaultConfigFileName = "WTComp.default.xml";

        /// <summary>
        /// Set by Load and cleared when Load fails; GetOptions reads from it.
        /// </summary>
        private System.Xml.XPath.XPathDocument document;

        private string WTPath { get; set; }

        public string CurrentFunctionName { get; set; }
        public string CurrentFieldName { get; set; }

        /// <summary>
        /// Maps the current function name to a direction: "import" gives true, "export" gives
        /// false, and any other name or no selection gives null.
        /// </summary>
        public bool? IsImportSelected
        {
            get
            {
                switch (CurrentFunctionName)
                {
                    case "import":
                        return true;
                    case "export":
                        return false;
                    default:
                        return null;
                }
            }
        }

        /// <summary>
        /// Created by Load from the first node matching CuttingMeasurementXPath; Save reads its
        /// Value back into the file.
        /// </summary>
        private DrawingXMLCuttingMeasurementOption CuttingMeasurementOption { get; set; }

        /// <summary>
        /// Forwards to the option object that Load created, so it is only meaningful after a Load
        /// that found the node.
        /// </summary>
        public bool CuttingMeasurement
        {
            get { return CuttingMeasurementOption.CuttingMeasurement; }
            set { CuttingMeasurementOption.CuttingMeasurement = value; }
        }

        // xml xpath templates and related properties for constructing options nodes from xml:
        public const string CuttingMeasurementXPath = "//assembling/option[@clength_measurement]";
        public const string OptionsViewXPathTemplate = "//{0}/view[@name='{1}']";
        /// <summary>
        /// Same selection as the view template, but it selects every child element of that view.
        /// </summary>
        public const string OptionsNodesXPathTemplate = "//{0}/view[@name='{1}']/*";

        /// <summary>
        /// Null while no function is selected; a null field name formats as an empty string, giving
        /// name=''.
        /// </summary>
        private string OptionsNodesXPathString 
        {
            get
            {
                return
                    CurrentFunctionName == null ? null : String.Format(OptionsNodesXPathTemplate, CurrentFunctionName,
                                                                       CurrentFieldName);
            }
        }

        private string OptionsViewXPathString
        {
            get
            {
                return
                    CurrentFunctionName == null ? null : String.Format(OptionsViewXPathTemplate, CurrentFunctionName,
                                                                       CurrentFieldName);
            }
        }

        /// <summary>
        /// Both selection names start as null and stay null until GetOptions sets them.
        /// </summary>
        public DrawingXMLConfig(string wtPath) 
        {
            WTPath = wtPath;
            CurrentFunctionName = null;
            CurrentFieldName = null;
        }

        public void Load(string fileName)
        {
            try
            {
                // DTDs are parsed, but with no resolver, external resources that the file refers
                // to are not fetched.
                XmlReaderSettings settings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Parse, XmlResolver = null };
                using (XmlReader xmlReader = XmlReader.Create(Path.Combine(WTPath, fileName), settings))
                {
                    document = new System.Xml.XPath.XPathDocument(xmlReader);
                }
                // Only the first match is used; if none matches, the option object is not
                // replaced.
                System.Xml.XPath.XPathNodeIterator iterator = document.CreateNavigator().Select(System.Xml.XPath.XPathExpression.Compile(CuttingMeasurementXPath));
                if(iterator.MoveNext())
                {
                    CuttingMeasurementOption = new DrawingXMLCuttingMeasurementOption(iterator.Current);
                }
            }
            catch (Exception ex)
            {
                // Any failure during reading or parsing leaves no document and is rethrown with
                // the file name, keeping the original error as the inner exception.
                document = null;
                throw new DrawingXMLConfigException(String.Format("An error has occured when reading XML file from '{0}'", fileName), ex);
            }
        }

        public void Save(DrawingXMLConfigOptions drawingOptionsList)
        {
            XmlDocument xmlDoc = new XmlDocument();
            // The file is read from disk again rather than taken from the in-memory document, so
            // only the two nodes set below differ from what is on disk.
            using (XmlTextReader reader = new XmlTextReader(Path.Combine(WTPath, ConfigFileName)))
            {
                reader.XmlResolver = null;
                xmlDoc.Load(reader);
                reader.Close();
                XmlNode node = xmlDoc.SelectSingleNode(CuttingMeasurementXPath);
                if (node != null)
                {
                    node.Attributes[0].Value = CuttingMeasurementOption.Value;
                }
                // Targets the view selected by the most recent GetOptions call.
                node = xmlDoc.SelectSingleNode(OptionsViewXPathString);
                if (node != null)
                {
                    // Replaces every child of the view with the serialized options list.
                    node.InnerXml = drawingOptionsList.ToXmlString();
                }
                // The file is written back as ASCII with four-space indentation; characters outside
                // ASCII are written as character references.
                using (XmlWriter writer = XmlWriter.Create(Path.Combine(WTPath, ConfigFileName),
                         new XmlWriterSettings {Encoding = Encoding.ASCII, Indent = true, IndentChars = "    "}))
                {
                    xmlDoc.Save(writer);
                    writer.Close();
                }
            }
            
        }

        /// <summary>
        /// Selects the view for functionName/fieldName and builds an options list from its
        /// children. A layermapping child adds one layer option per "layer" child. An optimize
        /// child can add several options. Any other child adds one plain option. The names stay
        /// stored for a later Save.
        /// </summary>
        public DrawingXMLConfigOptions GetOptions(string functionName, string fieldName)
        {
            DrawingXMLConfigOptions optionsList = new DrawingXMLConfigOptions(fieldName);
            System.Xml.XPath.XPathNavigator navigator = document.CreateNavigator();
            if (navigator != null)
            {
                CurrentFunctionName = functionName;
                CurrentFieldName = fieldName;
                System.Xml.XPath.XPathNodeIterator nodes = navigator.Select(System.Xml.XPath.XPathExpression.Compile(OptionsNodesXPathString));
                if (nodes.Count > 0)
                {
                    while (nodes.MoveNext())
                    {
                        if (nodes.Current.Name == "layermapping")
                        {
                            // Layer children are looked up in the same namespace as the
                            // layermapping element.
                            LoadLayerOptions(optionsList, nodes.Current.SelectChildren("layer", nodes.Current.NamespaceURI));
                        }
                        else if (nodes.Current.Name == "optimize")
                        {
                            optionsList.AddRange(new DrawingXMLConfigOptimizeOption().GetOptionsFromXMLNode(nodes.Current));
                        }
                        else
                        {
                            optionsList.Add(new DrawingXMLConfigOption(nodes.Current));
                        }
                    }
                }
            }
            // Marks a list that came back with no options, for example when the view does not
            // exist or has no children.
            optionsList.IsInitiallyEmpty = optionsList.Count == 0;
            return optionsList;
        }

        /// <summary>
        /// Adds one layer option for each node left in the iterator.
        /// </summary>
        private void LoadLayerOptions(DrawingXMLConfigOptions optionsList, System.Xml.XPath.XPathNodeIterator nodes)
        {
            while (nodes.MoveNext())
            {
                optionsList.Add(new DrawingXMLConfigLayerOption(nodes.Current));
            }
        }
    }
}
