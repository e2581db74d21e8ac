using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using MisaRia.Games.Library;
using Microsoft.Xna.Framework;
namespace MisaRia.Games.ManicMiner {
  /// <summary>
  /// Helper methods to unpick the XML.
  /// </summary>
  internal static class ConfigHelper {
    #region Constants
    private const String TypeAttributeNotFoundNarrative = "TypeName attribute not found.";
    private const String TypeNotFoundFormat = "Type \"{0}\" not found.";
    private const String DefaultColorName = "Color";
    private const String DefaultDirectionName = "Direction";
    private const String DefaultOrientationName = "Orientation";
    private const String DefaultSpeedName = "Speed";
    private const String DefaultColName = "Col";
    private const String DefaultRowName = "Row";
    private const String GetterMethodPrefix = "get_";
    private const Char Underscore = '_';
    #endregion

    #region Methods
    /// <summary>
    /// Convenience method to extract a <see cref="Color"/> representation.
    /// </summary>
    /// <param name="node">The <see cref="XmlNode"/>.</param>
    /// <returns>The resulting <see cref="Color"/>.</returns>
    public static Color GetColorFromNode(XmlNode node) {
      return GetColorFromNode(node, DefaultColorName);
    }

    /// <summary>
    /// Convenience method to extract a <see cref="Color"/> representation.
    /// </summary>
    /// <param name="node">The <see cref="XmlNode"/>.</param>
    /// <param name="name">The attribute name.</param>
    /// <returns>The resulting <see cref="Color"/>.</returns>
    public static Color GetColorFromNode(XmlNode node, String name) {
      // A missing attribute makes the indexer return null, so this line throws rather than
      // asserting; callers must supply the attribute.
      String colorString = node.Attributes[name].Value.Trim();

      AssertHelper.Assert(colorString.Length > 0);

      Char firstCharacter = colorString[0];

      AssertHelper.Assert(Char.IsLetterOrDigit(firstCharacter));

      Color color;

      // Only the first character decides the format, so a named colour must start with a letter
      // and an RGB triple with a digit.
      if (Char.IsLetter(firstCharacter)) {
        //
        // Colour specified by enumeration.
        //
        GetColorFromNodeByEnum(colorString, out color);
      }
      else {
        //
        // Colour specified by RGB.
        //
        GetColorFromNodeByRGB(colorString, out color);
      }
      return color;
    }

    /// <summary>
    /// Extract a <see cref="Color"/> representation from the XML.
    /// </summary>
    /// <param name="colorString">The colour string.</param>
    /// <param name="color">The resulting <see cref="Color"/>.</param>
    private static void GetColorFromNodeByEnum(String colorString, out Color color) {
      //
      // Convert colour string into an instance of Color.
      //
      Type type = typeof(Color);

      // Every public method of Color is scanned, and static property getters appear here under
      // their compiled "get_" names.
      List<MethodInfo> methods = new List<MethodInfo>(type.GetMethods());

      Int32 n = methods.Count;
      Boolean found = false;

      color = Color.White; // Default.

      for (Int32 index = 0; index < n; index++) {
        MethodInfo method = methods[index];

        if (method.Name.StartsWith(GetterMethodPrefix)) {
          // For a getter such as "get_Red" the part after the underscore is "Red", the name
          // compared with the XML text.
          String colorName = method.Name.Split(Underscore)[1];

          // The comparison ignores case, so "red", "RED" and "Red" all match the same property.
          if (String.Compare(colorString, colorName, true) == 0) {
            // Only static getters can be invoked with a null target; the first match wins and
            // stops the scan.
            color = (Color)method.Invoke(null, null);
            found = true;
            break;
          }
        }
      }
      // When no name matches, execution reaches here with color still White, so the default only
      // matters if the assert does not halt.
      AssertHelper.Assert(found);
    }

    /// <summary>
    /// Extract a <see cref="Color"/> representation from the XML.
    /// </summary>
    /// <param name="colorString">The colour string.</param>
    /// <param name="color">The resulting <see cref="Color"/>.</param>
    private static void GetColorFromNodeByRGB(String colorString, out Color color) {
      //
      // Split colour string into an array of Byte-like strings.
      //
      String[] subStrings = colorString.Split(new Char[] { ',' });
      Byte[] bytes = new Byte[3];

      // Exactly three comma-separated parts are expected, e.g. "255,128,0" gives red 255, green
      // 128, blue 0.
      AssertHelper.Assert(subStrings.Length == 3);

      for (Int32 index = 0; index < 3; index++) {
        Byte value;
        // Each part must fit 0 to 255; a failed parse leaves that byte at zero once the assert is
        // past.
        Boolean parsed = TryParseByte(subStrings[index], out value);
        AssertHelper.Assert(parsed);
        bytes[index] = value;
      }
      color = new Color(bytes[0], bytes[1], bytes[2]);
    }

    public static Direction GetDirectionFromNode(XmlNode node) {
      // The match is case-insensitive against each value's ToString, so the XML text must spell a
      // listed member name.
      Direction[] AllDirections = new Direction[] {
        Direction.None, Direction.Left, Direction.Right, Direction.Up, Direction.Down
      };
      String stringValue = node.Attributes[DefaultDirectionName].Value.Trim();
      Direction direction = Direction.None;
      Int32 n = AllDirections.Length;
      Boolean found = false;

      for (Int32 index = 0; index < n; index++) {
        if (stringValue.Equals(AllDirections[index].ToString(), StringComparison.OrdinalIgnoreCase)) {
          direction = AllDirections[index];
          found = true;
          break;
        }
      }
      AssertHelper.Assert(found);
      return direction;
    }

    /// <summary>
    /// Col and Row are both required here; a missing one fails in the two-argument GetIntFromNode.
    /// </summary>
    public static BlockVector2 GetBlockPositionFromNode(XmlNode node) {
      Int32 col = GetIntFromNode(node, DefaultColName);
      Int32 row = GetIntFromNode(node, DefaultRowName);
      return new BlockVector2(col, row);
    }

    /// <summary>
    /// Convenience method to extract an <see cref="int"/> value.
    /// </summary>
    /// <param name="node">The <see cref="XmlNode"/>.</param>
    /// <param name="name">The attribute name.</param>
    /// <param name="defaultValue">The default value.</param>
    /// <returns>The resulting <see cref="int"/>.</returns>
    public static Int32 GetIntFromNode(XmlNode node, String name, Int32 defaultValue) {
      XmlAttribute attribute = node.Attributes[name];
      Int32 value = defaultValue;

      if (attribute != null) {
        String stringValue = attribute.Value.Trim();
        // A present but non-numeric or out-of-range attribute still throws from Int32.Parse; only
        // an absent attribute falls back to the default.
        value = Int32.Parse(stringValue);
      }
      return value;
    }

    /// <summary>
    /// Convenience method to extract an <see cref="int"/> value.
    /// </summary>
    /// <param name="node">The <see cref="XmlNode"/>.</param>
    /// <param name="name">The attribute name.</param>
    /// <returns>The resulting <see cref="int"/>.</returns>
    public static Int32 GetIntFromNode(XmlNode node, String name) {
      // Unlike the overload with a default, a missing attribute throws here because it is null.
      XmlAttribute attribute = node.Attributes[name];
      String stringValue = attribute.Value.Trim();
      return Int32.Parse(stringValue);
    }

    public static Orientation GetOrientationFromNode(XmlNode node) {
      Orientation[] AllOrientations = new Orientation[] {
        Orientation.None, Orientation.Horizontal, Orientation.Vertical
      };
      String stringValue = node.Attributes[DefaultOrientationName].Value.Trim();
      Orientation orientation = Orientation.None;
      Int32 n = AllOrientations.Length;
      Boolean found = false;

      for (Int32 index = 0; index < n; index++) {
        if (stringValue.Equals(AllOrientations[index].ToString(), StringComparison.OrdinalIgnoreCase)) {
          orientation = AllOrientations[index];
          found = true;
          break;
        }
      }
      AssertHelper.Assert(found);
      return orientation;
    }

    public static Speed GetSpeedFromNode(XmlNode node) {
      // If nothing matches, the Normal initial value is returned only when the assert does not
      // stop execution.
      Speed[] AllSpeeds = new Speed[] {
        Speed.VerySlow, Speed.Slow, Speed.Normal, Speed.Fast, Speed.VeryFast
      };
      String stringValue = node.Attributes[DefaultSpeedName].Value.Trim();
      Speed speed = Speed.Normal;
      Int32 n = AllSpeeds.Length;
      Boolean found = false;

      for (Int32 index = 0; index < n; index++) {
        if (stringValue.Equals(AllSpeeds[index].ToString(), StringComparison.OrdinalIgnoreCase)) {
          speed = AllSpeeds[index];
          found = true;
          break;
        }
      }
      AssertHelper.Assert(found);
      return speed;
    }

    /// <summary>
    /// Convenience method to extract a <see cref="String"/> representation.
    /// </summary>
    /// <param name="node">The <see cref="XmlNode"/>.</param>
    /// <param name="name">The attribute name.</param>
    /// <returns>The resulting <see cref="String"/>.</returns>
    public static String GetStringFromNode(XmlNode node, String name) {
      return GetStringFromNode(node, name, String.Empty);
    }

    /// <summary>
    /// Convenience method to extract a <see cref="String"/> representation.
    /// </summary>
    /// <param name="node">The <see cref="XmlNode"/>.</param>
    /// <param name="name">The attribute name.</param>
    /// <param name="defaultString">The default string.</param>
    /// <returns>The resulting <see cref="String"/>.</returns>
    public static String GetStringFromNode(XmlNode node, String name, String defaultString) {
      // An absent attribute yields the default, while a present but blank one yields an empty
      // string after trimming.
      XmlAttribute attribute = node.Attributes[name];
      String value;

      if (attribute == null) {
        value = defaultString;
      }
      else {
        value = attribute.Value.Trim();
      }
      return value;
    }

    /// <summary>
    /// Removes embedded whitespace from a <see cref="String"/>.
    /// </summary>
    /// <param name="s">The <see cref="String"/>.</param>
    /// <returns>The resulting <see cref="String"/>.</returns>
    public static String RemoveEmbeddedWhitespace(String s) {
      // Only carriage return, line feed, space and tab are removed; other whitespace characters
      // are kept.
      String[] Whitespace = new String[] { "\r", "\n", " ", "\t" };
      Int32 n = Whitespace.Length;

      for (Int32 index = 0; index < n; index++) {
        s = s.Replace(Whitespace[index], String.Empty);
      }
      return s;
    }

    private static Boolean TryParseByte(String stringValue, out Byte value) {
      Boolean success = true;

      try {
        value = Byte.Parse(stringValue);
      }
      catch (Exception) {
        // Every parse failure becomes a false return.
        value = 0;
        success = false;
      }
      return success;
    }

    /// <summary>
    /// An empty type name and an unresolved type are reported separately so the message says which
    /// one failed.
    /// </summary>
    public static void ValidateType(String typeName, Type type) {
      //
      // If this fails check that the various config files are up to date.
      //
      if (typeName.Length == 0) {
        throw new TypeLoadException(TypeAttributeNotFoundNarrative);
      }
      if (type == null) {
        throw new TypeLoadException(String.Format(TypeNotFoundFormat, typeName));
      }
    }
    #endregion
  }
}
