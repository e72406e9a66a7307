/*
 * Represents drawing configuration options that are read from XML through an XPathNavigator and
 * written back as XML text. Each option type overrides FillFromXMLNode to read a different node
 * shape and XmlNodeString to write it back. GetOptionsFromXMLNode lets a type turn one node into
 * several options, as the optimize type does with its attributes. DrawingXMLConfigOptions collects
 * them, and its ToXmlString writes plain options first, then all optimize options as attributes of
 * one optimize element, then all layer options inside one layermapping element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.XPath;


namespace GalviDex.Platform {
  public class DrawingXMLConfigException : Base.WTException {
    public DrawingXMLConfigException() : base("A DrawingXMLConfig error has occured") { }
    public DrawingXMLConfigException(string message) : base(message) { }
    public DrawingXMLConfigException(string message, Exception innerException)
      : base(message, innerException) { }
  }

  /// <summary>
  /// A list of options; FieldName is kept only for subclasses, and IsInitiallyEmpty is stored but
  /// not read by this class.
  /// </summary>
  public class DrawingXMLConfigOptions : List<DrawingXMLConfigOption> {

    /// <summary>
    /// This is static, so it is shared by every instance: GetOptionByName stores the name here and
    /// NameIsEqualTo reads it during Find.
    /// </summary>
    static String SearchedName;

    #region FieldName
    protected string FieldName { get; set; }
    #endregion

    #region ... properties ... *******************************************
    public bool IsInitiallyEmpty { get; set; }

    public DrawingXMLConfigOptions(string fieldName) {
      FieldName = fieldName;
    }
    #endregion


    /// <summary>
    /// Compares with == against the name last stored by GetOptionByName, so the match is ordinal
    /// and case-sensitive.
    /// </summary>
    static bool NameIsEqualTo(DrawingXMLConfigOption option) {
      return (option.Name == SearchedName);
    }


    /// <summary>
    /// List.Find returns the first option whose Name matches, or null when none does.
    /// </summary>
    public DrawingXMLConfigOption GetOptionByName(string name) {
      SearchedName = name;
      return Find(NameIsEqualTo);
    }

    /// <summary>
    /// Writes one tab-indented line per option, e.g. "\tlayer: CONTOUR=5\n", after a leading
    /// newline.
    /// </summary>
    public override string ToString() {
      if (Count == 0)
        return "DrawingXMLConfigOptions is empty";
      string res = "\n";
      foreach (DrawingXMLConfigOption option in this) {
        res += String.Format("\t{0}: {1}={2}\n", 
                             option.OptionType, option.Name, option.Value);
      }
      return res;
    }

    /// <summary>
    /// Keeps list order within each group, but the output order is fixed: other options, then the
    /// optimize element, then the layermapping element.
    /// </summary>
    public virtual string ToXmlString() {
      StringBuilder res = new StringBuilder();

      foreach (DrawingXMLConfigOption option in this) {
        // Optimize and layer options are skipped here because the two blocks below write them.
        if (option is DrawingXMLConfigOptimizeOption || option is DrawingXMLConfigLayerOption)
          continue;
        else
          res.Append(option.XmlNodeString);
      }

      { // local scope
        // Becomes true once the opening "<optimize" has been written, so that it is written only
        // once.
        bool first = false;
        foreach (DrawingXMLConfigOption option in this) {
          if (!(option is DrawingXMLConfigOptimizeOption))
            continue;
          // With two optimize options a=1 and b=2, this gives "<optimize" plus a newline, then '
          // a="1" b="2" />'.
          if (!first) {
            res.AppendLine(@"<optimize");
            first = true;
          }
          res.Append(option.XmlNodeString);
        }
        // Closes the element only if at least one optimize option was found; with none, nothing is
        // written.
        if (first) res.Append(@" />");
      }

      { // local scope
        bool first = false;
        foreach (DrawingXMLConfigOption option in this) {
          if (!(option is DrawingXMLConfigLayerOption))
            continue;
          if (!first) {
            // Layer elements are appended directly after the opening tag and comment, and the
            // closing tag follows the last one.
            res.Append(@"<layermapping><!--     ISG-Layer    -->");
            first = true;
          }
          res.Append(option.XmlNodeString);
        }
        if (first) res.Append(@"</layermapping>");
      }
      return res.ToString();
    }
  }

  public class DrawingXMLConfigOption {
    #region ... properties ... *******************************************
    public string OptionType { get; set; }

    public string Name { get; set; }

    public string Value { get; set; }
    #endregion


    public DrawingXMLConfigOption() { }

    /// <summary>
    /// The base constructor calls the virtual FillFromXMLNode, so a subclass override runs here
    /// before the subclass constructor body.
    /// </summary>
    public DrawingXMLConfigOption(XPathNavigator node) {
      FillFromXMLNode(node);
    }

    /// <summary>
    /// Takes the element name as OptionType, then the name and value of its first attribute; the
    /// caller's navigator is left on that attribute. If there is no attribute, the move fails and
    /// Name and Value come from the element itself.
    /// </summary>
    public virtual void FillFromXMLNode(XPathNavigator node) {
      OptionType = node.Name;
      node.MoveToFirstAttribute();
      Name = node.Name;
      Value = node.Value;
    }

    public virtual DrawingXMLConfigOptions GetOptionsFromXMLNode(XPathNavigator node) {
      // Wraps the single option so callers can treat every option type as giving a list.
      return new DrawingXMLConfigOptions("") { new DrawingXMLConfigOption(node) };
    }


    /// <summary>
    /// Value is escaped, so an ampersand, quote or angle bracket in it stays part of the value.
    /// </summary>
    public virtual string XmlNodeString {
      // For OptionType "scale", Name "factor" and Value "a<b", this gives <scale
      // factor="a&lt;b"/>.
      get {
        return String.Format(@"<{0} {1}=""{2}""/>",
                             OptionType, Name, SecurityElement.Escape(Value));
      }
    }

    public override string ToString() {
      return String.Format("{3}( {0}: {1}={2} )",
                           OptionType, Name, Value, GetType().Name);
    }
  }


  /// <summary>
  /// Layer mapping entry: Name is the source layer and Value the target_layer attribute.
  /// </summary>
  public class DrawingXMLConfigLayerOption : DrawingXMLConfigOption {
    /// <summary>
    /// Copy from DrawingXmlConfiguration; used in the GetLocalize resource script!
    /// </summary>
    public static List<string> PossibleValues = new List<string> {"CONTOUR", "MEASURE",
      "HIDDEN", "CENTER", "TEXT", "CUT", "NOCUT", "CONTOURSHANK", "MEASURESHANK",
      "HIDDENSHANK", "CENTERSHANK", "TEXTSHANK", "CONTOUR2", "HIDDEN2", "MEASURE2",
      "TOOL", "MEASURETOOL"};

    public DrawingXMLConfigLayerOption() {
      // Only the parameterless constructor sets "layer"; the node constructor takes the type from
      // the element name.
      OptionType = "layer";
    }

    public DrawingXMLConfigLayerOption(XPathNavigator node) : base(node) {
    }

    /// <summary>
    /// Reads the two named attributes without moving the navigator; XPathNavigator.GetAttribute
    /// returns an empty string for a missing attribute.
    /// </summary>
    public override void FillFromXMLNode(XPathNavigator node) {
      OptionType = node.Name; // Layer
      Name = node.GetAttribute("name", node.NamespaceURI);
      Value = node.GetAttribute("target_layer", node.NamespaceURI);
    }

    public override string XmlNodeString {
      get {
        // Name "CONTOUR" and Value "5" give <layer name="CONTOUR" target_layer="5"/>.
        return String.Format(@"<{0} name=""{1}"" target_layer=""{2}""/>",
                             OptionType, SecurityElement.Escape(Name), SecurityElement.Escape(Value));
      }
    }
  }


  /// <summary>
  /// Option whose string Value is kept in step with a boolean property.
  /// </summary>
  public class DrawingXMLCuttingMeasurementOption : DrawingXMLConfigOption {
    #region CuttingMeasurement
    bool _CuttingMeasurement;
    public bool CuttingMeasurement {
      get { return _CuttingMeasurement; }
      set {
        _CuttingMeasurement = value;
        // Writes lowercase "true" or "false" back into Value, so XmlNodeString always emits that
        // form.
        Value = _CuttingMeasurement ? "true" : "false";
      }
    }
    #endregion

    public DrawingXMLCuttingMeasurementOption() { }

    public DrawingXMLCuttingMeasurementOption(XPathNavigator node) : base(node) { }

    public override void FillFromXMLNode(XPathNavigator node) {
      base.FillFromXMLNode(node);
      try {
        // Convert.ToBoolean accepts "True" or "false" in any case, while "1" or "yes" throws
        // FormatException and is read as false; either way Value is normalized afterwards.
        CuttingMeasurement = Convert.ToBoolean(Value);
      }
      catch (FormatException) { CuttingMeasurement = false; }
    }
  }


  public class DrawingXMLConfigOptimizeOption : DrawingXMLConfigOption {
    public DrawingXMLConfigOptimizeOption() { ; }
    public DrawingXMLConfigOptimizeOption(XPathNavigator node) : base(node) { }

    /// <summary>
    /// Returns only a leading space and one attribute, e.g. ' level="2"', because ToXmlString wraps
    /// all optimize options in one element.
    /// </summary>
    public override string XmlNodeString {
      get {
        // it's supposed, that this object is part in a bigger context
        // (there is generated a whole 'Optimize'-node inside DrawingXMLConfig)!
        return String.Format(@" {0}=""{1}""",
                             Name, SecurityElement.Escape(Value));
      }
    }

    /// <summary>
    /// Here the navigator is on an attribute of the optimize element, so its name and value become
    /// Name and Value.
    /// </summary>
    public override void FillFromXMLNode(XPathNavigator node) {
      OptionType = "optimize"; // "Optimize"-Node will be generated at the end,
      Name = node.Name;
      Value = node.Value;
    }

    /// <summary>
    /// &lt;optimize a="1" b="2"/&gt; yields two options, a=1 and b=2; an element without attributes
    /// yields an empty list. The navigator is left on the last attribute.
    /// </summary>
    public override DrawingXMLConfigOptions GetOptionsFromXMLNode(XPathNavigator node) {
      DrawingXMLConfigOptions res = new DrawingXMLConfigOptions("");
      // '/Optimize' node itself has no attribute!
      // Read all Attributes from "/Optimize/@*"
      if (node.MoveToFirstAttribute()) {
        do {
          // call basic constructor to create Objects of our type!
          DrawingXMLConfigOptimizeOption option = new DrawingXMLConfigOptimizeOption(node);
          res.Add(option);
        } while (node.MoveToNextAttribute());
      }
      return res;
    }
  }
}
