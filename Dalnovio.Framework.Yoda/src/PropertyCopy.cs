namespace Dalnovio.Framework.Yoda
{
    /// <summary>
    /// Copia altera as instâncias em runtime sem a necessidade de utilizar reflection 
    /// </summary>
    /// <typeparam name="TTarget">Classe que será a instância dos dados que estão sendo copiados</typeparam>
    public static class PropertyCopy<TTarget> where TTarget : class, new()
    {
        /// <summary>
        /// Delegates to PropertyCopier. Each TSource/TTarget pair closes a separate static generic
        /// type, so any static setup there runs once per pair.
        /// </summary>
        public static TTarget CopyFrom<TSource>(TSource source) where TSource : class
        {
            return PropertyCopier<TSource, TTarget>.Copy(source);
        }
    }

    /// <summary>
    /// Copia altera as instâncias em runtime sem a necessidade de utilizar reflection 
    /// </summary>
    public static class PropertyCopy
    {
        /// <typeparam name="TSource">Classe de origem</typeparam>
        /// <typeparam name="TTarget">Classe de destino</typeparam>
        public static void Copy<TSource, TTarget>(TSource source, TTarget target)
            where TSource : class
            where TTarget : class
        {
            // Writes into an existing target instead of producing a new instance.
            PropertyCopier<TSource, TTarget>.Copy(source, target);
        }
    }
}
