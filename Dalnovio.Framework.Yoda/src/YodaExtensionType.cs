using System;

namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Método de extensão para o tipos do .NET Framework
    /// </summary>
    public static class YodaExtensionType
    {
        /// <summary>
        /// Verifica se o tipo da enumeração é nulo.
        /// </summary>
        /// <param name="t">Tipo da enumeração que será verificado.</param>
        /// <returns>Retorna <code>true</code> caso a variável seja um tipo nulo ou falso caso não.</returns>
        public static bool IsNullableEnum(this Type t)
        {
            // GetUnderlyingType returns null for types that are not Nullable<T>. So DayOfWeek
            // gives false and only DayOfWeek? gives true.
            Type l_type = Nullable.GetUnderlyingType(t);
            return l_type != null && l_type.IsEnum;
        }
    }
}
