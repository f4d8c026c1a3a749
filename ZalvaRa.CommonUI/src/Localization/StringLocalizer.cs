using System;
using System.Collections.Generic;
using System.IO;
using ZalvaRa.DomainLogic.Logging;

namespace ZalvaRa.CommonUI.Localization
{
  /// <summary>
  /// Consists low-level strings for some localization.
  /// </summary>
  public class StringLocalizer
  {
    #region Static methods

    /// <summary>
    /// Gets singleton instance of StringLocalizer
    /// </summary>
    public static StringLocalizer Instance
    {
      get { return _instance; }
    }

    #endregion

    #region Strings localization

    /// <summary>
    /// Gets localized string.
    /// </summary>
    /// <param name="stringName">String name.</param>
    /// <param name="culture">String culture. If culture not exist, empty string will  return.</param>
    /// <returns>Localized string.</returns>
    /// <remarks>If parameter "stringName" not found, empty string will be returned.</remarks>
    /// <exception cref="LocalizationParseException">Not call ParseLocalizationFile before.</exception>
    public string GetString(string stringName, string culture)
    {
      // Unknown keys and unknown cultures both resolve to -1, so this call returns an empty string
      // rather than throwing; each miss is also logged.
      return GetString(GetStringID(stringName), GetCultureID(culture));
    }

    /// <summary>
    /// Gets string index by it's name.
    /// </summary>
    /// <param name="stringName">String name.</param>
    /// <returns>Index of the string in table.</returns>
    /// <remarks>If string name does not exist, -1 will be returned.</remarks>
    /// <exception cref="LocalizationParseException">Not call ParseLocalizationFile before.</exception>
    private int GetStringID(string stringName)
    {
      // Passing null as the key throws ArgumentNullException from the dictionary; only a missing
      // key is turned into -1.
      if (!_stringToID.ContainsKey(stringName))
      {
        Logger.Error("String name not exist in collection.");
        return -1;
      }

      return _stringToID[stringName];
    }

    /// <summary>
    /// Gets culture index by it's name.
    /// </summary>
    /// <param name="culture">Culture name.</param>
    /// <returns>Index of the culture in table.</returns>
    /// <remarks>If culture name does not exist, -1 will be returned.</remarks>
    /// <exception cref="LocalizationParseException">Not call ParseLocalizationFile before.</exception>
    private int GetCultureID(string culture)
    {
      if (!_cultures.ContainsKey(culture))
      {
        Logger.Error("Culture name not exist in collection.");
        return -1;
      }

      return _cultures[culture];
    }

    /// <summary>
    /// Gets localized string by string and culture identifiers.
    /// </summary>
    /// <param name="stringID">String identifier.</param>
    /// <param name="cultureID">Culture identifier.</param>
    /// <returns>Localized string.</returns>
    /// <exception cref="LocalizationParseException">Not call ParseLocalizationFile before.</exception>
    private string GetString(int stringID, int cultureID)
    {
      try
      {
        // The outer index is the culture column and the inner one is the row, so a key maps to the
        // same position in every culture list. A -1 from either lookup lands here and raises
        // ArgumentOutOfRangeException, which turns into the empty string.
        return _localizStrings[cultureID][stringID];
      }
      catch (ArgumentOutOfRangeException ex)
      {
        Logger.Error(ex);
        return "";
      }
    }

    #endregion

    #region File parser

    /// <summary>
    /// Parses localization file and assemble strings and cultures.
    /// </summary>
    /// <param name="filename">Name of the localization file.</param>
    /// <exception cref="FileNotFoundException">Localization file not exist.</exception>
    /// <exception cref="LocalizationParseException">Parse exception.</exception>
    public void ParseLocalizationFile(string filename)
    {
      if (!File.Exists(filename))
        throw new FileNotFoundException("Localization file not found");

      // Data from an earlier file is dropped before parsing, so a failed parse leaves a partly
      // filled table, not the old one.
      if (HasParsedBefore())
        ClearParsedData();

      using (StreamReader reader = new StreamReader(filename))
      {
        // An empty file returns here with no cultures loaded, so HasParsedBefore stays false and
        // every lookup yields an empty string.
        if (reader.EndOfStream)
          return;

        // TrimStart here is applied to the first line only; later lines are trimmed inside
        // ParseStrings.
        string line = reader.ReadLine().TrimStart();

        while (line != null && (IsComment(line) || IsEmptySpace(line)))
          line = reader.ReadLine();

        // The first line that is neither blank nor a comment must be the header, e.g. "CULTURES |
        // ru | uk"; field zero is the marker and is dropped.
        if (line == null || !line.StartsWith("CULTURES"))
          throw new LocalizationParseException();

        ParseAndSaveCultures(line);

        while (!reader.EndOfStream)
        {
          line = reader.ReadLine();

          if (IsComment(line) || IsEmptySpace(line))
            continue;

          ParseAndSaveStrings(line);
        }
      }
    }

    /// <summary>
    /// Gets info whether the object has parsed localization file for now.
    /// </summary>
    /// <returns>True if has, false if not.</returns>
    public bool HasParsedBefore()
    {
      // Loaded state is judged by the culture count alone, so a header with no culture names
      // counts as not parsed.
      return (_cultures.Count != 0);
    }

    /// <summary>
    /// Gets rid of all parsed data.
    /// </summary>
    private void ClearParsedData()
    {
      _cultures.Clear();
      _stringToID.Clear();
      _localizStrings.Clear();
    }

    /// <summary>
    /// Checks if the line is empty.
    /// </summary>
    /// <param name="line">Line to check.</param>
    /// <returns>True - if empty, false - if not.</returns>
    private bool IsEmptySpace(string line)
    {
      return (line.Trim() == "");
    }

    /// <summary>
    /// Checks if the line looks as a comment.
    /// </summary>
    /// <param name="line">Line to check.</param>
    /// <returns>True - if comment, false - if not.</returns>
    private bool IsComment(string line)
    {
      return line.TrimStart().StartsWith("#");
    }

    /// <summary>
    /// Parses line with localization cultures in file.
    /// </summary>
    /// <param name="line">Line containing cultures.</param>
    private void ParseAndSaveCultures(string line)
    {
      string[] fields = ParseStrings(line);
      var cultures = new List<string>();

      for (int i = 1; i < fields.Length; i++)
        cultures.Add(fields[i]);

      AddCultures(cultures);
    }

    /// <summary>
    /// Adds cultures to internal collection.
    /// </summary>
    /// <param name="cultures">Culture collecitons to add.</param>
    private void AddCultures(IEnumerable<string> cultures)
    {
      foreach (var culture in cultures)
      {
        // Each culture's value is its position in _localizStrings, e.g. "ru" gets 0 and "uk" gets
        // 1. A duplicate culture name throws ArgumentException from the dictionary.
        _cultures.Add(culture, _localizStrings.Count);
        _localizStrings.Add(new List<string>());
      }
    }

    /// <summary>
    /// Parses line with string in file.
    /// </summary>
    /// <param name="line">String to parse.</param>
    /// <returns>String array with parsed strings.</returns>
    private string[] ParseStrings(string line)
    {
      // The two-character sequence \n becomes a real newline before splitting. Empty fields are
      // removed, so "key||text" loses a column and fails the count check in ParseAndSaveStrings.
      string[] strings = line.Replace("\\n", "\n").Split(new [] {_stringSeparator}, StringSplitOptions.RemoveEmptyEntries);
      
      for (int i = 0; i < strings.Length; i++)
        strings[i] = strings[i].Trim();

      return strings;
    }

    /// <summary>
    /// Parses a line and saves localized strings.
    /// </summary>
    /// <param name="line">Line to parse.</param>
    private void ParseAndSaveStrings(string line)
    {
      string[] fields = ParseStrings(line);

      // A row needs the key plus exactly one text per culture. With two cultures, "Save |
      // Зберегти" has one text too few and throws LocalizationParseException.
      if (fields.Length - 1 == _cultures.Count)
      {
        // The new row index is the current length of the first culture list; every list grows by
        // one per row, so all lists stay the same length. A repeated key throws ArgumentException.
        _stringToID.Add(fields[0], _localizStrings[0].Count);
        
        for (int i = 1; i < fields.Length; i++)
        {
          int index = i - 1;
          _localizStrings[index].Add(fields[i]);
        }
      }
      else
        throw new LocalizationParseException();
    }

    #endregion

    /// <summary>
    /// Public constructor for StringLocalizer. Creates an empty localizer.
    /// </summary>
    public StringLocalizer()
    { }

    /// <summary>
    /// Singleton instance.
    /// </summary>
    private static StringLocalizer _instance = new StringLocalizer();

    /// <summary>
    /// Stores just to string identifiers for quick comparison.
    /// </summary>
    private Dictionary<string, int> _stringToID = new Dictionary<string, int>();

    /// <summary>
    /// Cultures to string identifiers for quick comparison.
    /// </summary>
    private Dictionary<string, int> _cultures = new Dictionary<string, int>();

    /// <summary>
    /// Stores localized strings per all cultures.
    /// </summary>
    private List<List<string>> _localizStrings = new List<List<string>>();

    /// <summary>
    /// Separator between strings.
    /// </summary>
    private readonly char _stringSeparator = '|';
  }

  /// <summary>
  /// Represents parse exceptions.
  /// </summary>
  class LocalizationParseException: Exception
  {
    /// <summary>
    /// Public constructor. Creates exception with some default message.
    /// </summary>
    public LocalizationParseException()
      : base("Could not parse localization file.")
    { }
  }
}
