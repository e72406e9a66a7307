using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;

namespace GalviDex.WTCAMInterface.CustomTool
{
    /// <summary>
    /// The errors found while validating a custom field mapping file, all in one message.
    /// </summary>
    public class CustomXmlValidationException : Exception
    {
        public string CollectedMessage;

        public CustomXmlValidationException(string collectedMessage)
            : base(collectedMessage)
        {
            CollectedMessage = collectedMessage;
        }
    }

    /// <summary>
    /// A custom field mapping file &lt;NX|UG&gt;&lt;class&gt;.xml: formulas that give TOOL_DATABASE
    /// columns of an NX class their values.
    /// <code>
    /// &lt;FieldMapping T="02" ST="01" UGT="01" UGST="01"&gt;
    ///   &lt;Field name="DIA"&gt;OBRETIX(Tools.DMC) + 2 * OBRETIX(PartCut.CRadius)&lt;/Field&gt;
    /// &lt;/FieldMapping&gt;
    /// </code>
    /// The class in the file name names a built-in class (e.g. NX0201.xml) or a new one (e.g.
    /// NXNY01.xml) that wraps the built-in class with the T, ST, UGT and UGST of the file.
    /// </summary>
    public class CustomToolXMLReader
    {
        private const string Schema =
            @"<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'>
                <xs:element name='FieldMapping'>
                  <xs:complexType>
                    <xs:sequence>
                      <xs:element name='Field' minOccurs='0' maxOccurs='unbounded'>
                        <xs:complexType>
                          <xs:simpleContent>
                            <xs:extension base='xs:string'>
                              <xs:attribute name='name' type='xs:string' use='required'/>
                            </xs:extension>
                          </xs:simpleContent>
                        </xs:complexType>
                      </xs:element>
                    </xs:sequence>
                    <xs:attribute name='T' type='xs:string' use='required'/>
                    <xs:attribute name='ST' type='xs:string' use='required'/>
                    <xs:attribute name='UGT' type='xs:string' use='optional'/>
                    <xs:attribute name='UGST' type='xs:string' use='optional'/>
                  </xs:complexType>
                </xs:element>
              </xs:schema>";

        private readonly Dictionary<string, string> formulas = new Dictionary<string, string>();

        public string FileName;
        /// <summary>The NX class (StyleId) the file name gives, e.g. NY01 for NXNY01.xml.</summary>
        public string nxClassInFileName;
        /// <summary>T + ST + UGT + UGST of the file's FieldMapping.</summary>
        public string nxClassInData;
        /// <summary>The interpreted value of each mapped column.</summary>
        public Dictionary<string, string> ParameterValues = new Dictionary<string, string>();

        public CustomToolXMLReader(string xmlPath)
        {
            FileName = Path.GetFileName(xmlPath);
            nxClassInFileName = Regex.Replace(Path.GetFileNameWithoutExtension(xmlPath), "^(NX|UG)", "", RegexOptions.IgnoreCase);

            var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
            settings.Schemas.Add(null, XmlReader.Create(new StringReader(Schema)));
            var errors = new List<string>();
            settings.ValidationEventHandler += (s, e) => errors.Add(string.Format("Line {0}, position {1}: {2}", e.Exception.LineNumber, e.Exception.LinePosition, e.Message));
            XElement root;
            using (var reader = XmlReader.Create(xmlPath, settings))
                root = XElement.Load(reader, LoadOptions.SetLineInfo);
            if (errors.Count > 0)
                throw new CustomXmlValidationException(string.Join("\n", errors));

            nxClassInData = (string)root.Attribute("T") + (string)root.Attribute("ST") + (string)root.Attribute("UGT") + (string)root.Attribute("UGST");
            foreach (XElement field in root.Elements("Field"))
                formulas[(string)field.Attribute("name")] = field.Value;
        }

        /// <summary>
        /// Evaluates each formula for the tool the interpreter is set up for; a null result gives an
        /// empty column.
        /// </summary>
        public void ReadAndInterpretValues(CustomToolInterpreter interpreter)
        {
            ParameterValues = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> formula in formulas)
            {
                interpreter.Parse(formula.Value);
                ParameterValues[formula.Key] = interpreter.result.IsNull ? "" : interpreter.result.StringValue;
            }
        }
    }
}
