/*
 * Describes a location (number, background, levels) for XML serialization, and provides generic
 * helpers that turn an object XmlSerializer can handle into an indented XML string and back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Assets.Common.Entities;
using Assets.Scripts.GameLogic.Utils;
using UnityEngine;
using UnityEngine.UI;

public class Location
{
  public Location(int number, List<Level> levels)
  {
    this.Number = number;
    this.Levels = levels;
  }

  /// <summary>
  /// This parameterless constructor serves XmlSerializer; it gives number 1 and an empty level
  /// list, and leaves Background null.
  /// </summary>
  public Location() : this(1, new List<Level>()) { }

  public override string ToString()
  {
    var sb = new StringBuilder();
    sb.Append(string.Format("-------- Location with number: {0} and Levels: \n", this.Number));
    foreach (var level in this.Levels)
    {
      sb.Append(" " + level);
    }
    return sb.ToString();
  }

  [XmlElement("Background")]
  public string Background;

  [XmlElement("Number")]
  public int Number;

  /// <summary>
  /// Serialized as a Levels element holding one Level element per item.
  /// </summary>
  [System.Xml.Serialization.XmlArrayItemAttribute("Level")]
  [System.Xml.Serialization.XmlArrayAttribute("Levels")]
  public System.Collections.Generic.List<Level> Levels;
}


public static class MainSerializator
{
  public static string Serialize<T>(T value)
  {
    var ser = new XmlSerializer(typeof(T));
    var settings = new XmlWriterSettings
    {
      Encoding = new UnicodeEncoding(false, false),
      Indent = true,
      OmitXmlDeclaration = false
    };

    using (var textWriter = new StringWriter())
    {
      // The XmlWriter is disposed before textWriter is read, which flushes its buffered output
      // into the string.
      using (var xmlWriter = XmlWriter.Create(textWriter, settings))
      {
        ser.Serialize(xmlWriter, value);
      }
      return textWriter.ToString();
    }
  }

  public static T Deserialize<T>(string xml)
  {
    // Null or empty input throws NullReferenceException up front instead of reaching the XML
    // parser.
    if (string.IsNullOrEmpty(xml))
    {
        throw new NullReferenceException();
    }

    var ser = new XmlSerializer(typeof(T));
    var settings = new XmlReaderSettings();
    // No settings need modifying here

    using (var textReader = new StringReader(xml))
    {
      using (var xmlReader = XmlReader.Create(textReader, settings))
      {
        return (T)ser.Deserialize(xmlReader);
      }
    }
  }
}
