using System;
using System.Globalization;

namespace NFSeWebiss
{
  /// <summary>
  /// Conversions of the values callers pass as text (Brazilian number and date formats).
  /// </summary>
  public class Utils
  {
    private static readonly CultureInfo ptBR = new CultureInfo("pt-BR");

    /// <summary>
    /// A number with a decimal comma, e.g. "1500,75".
    /// </summary>
    public static decimal ConvertToDecimal(string valor)
    {
      return decimal.Parse(valor, NumberStyles.Number, ptBR);
    }

    /// <summary>
    /// A date as dd/MM/yyyy (or yyyy-MM-dd).
    /// </summary>
    public static DateTime StringToDate(string data)
    {
      return DateTime.Parse(data, ptBR);
    }

    /// <summary>
    /// The text without the characters given, e.g. ("12.345.678/0001-99", ".-/") gives "12345678000199".
    /// </summary>
    public static string RemoveFormat(string texto, string caracteres)
    {
      foreach (char c in caracteres)
        texto = texto.Replace(c.ToString(), "");
      return texto;
    }
  }
}
