/*
 * Class attribute that names a property and a grouping mode. Its GroupModeSQLPolimorfismo property
 * builds, on first read, the implementation that matches Mode from Property, or from Conjunto plus
 * Property in Conjunto mode, and then caches it.
 */
using System;

namespace Dalnovio.Framework.Yoda
{
    [AttributeUsage(AttributeTargets.Class)]
    public class YodaGroupModeAttribute : Attribute
    {
        public string Property { get; set; }
        public YodaGroupMode Mode { get; set; }
        public YodaTipoConjunto Conjunto { get; set; }
        private IYodaCustomAttributeGroupMode _GroupModeSQLPolimorfismo { get; set; }
        public IYodaCustomAttributeGroupMode GroupModeSQLPolimorfismo
        {
            get
            {
                // The instance is built only once, so changing Mode, Property or Conjunto after
                // the first read has no effect; for a Mode that none of the cases lists, the
                // getter returns null.
                if (_GroupModeSQLPolimorfismo == null)
                {
                    switch (Mode)
                    {
                        case YodaGroupMode.Estabelecimento:
                        {
                            _GroupModeSQLPolimorfismo = new YodaGroupModeEstabelecimento(Property);
                            break;
                        }
                        case YodaGroupMode.Empresa:
                        {
                            _GroupModeSQLPolimorfismo = new YodaGroupModeEmpresa(Property);
                            break;
                        }
                        case YodaGroupMode.Conjunto:
                        {
                            _GroupModeSQLPolimorfismo = new YodaGroupModeConjunto(Conjunto, Property);
                            break;
                        }
                        case YodaGroupMode.GrupoEmpresarial:
                        {
                            _GroupModeSQLPolimorfismo = new YodaGroupModeGrupoEmpresarial(Property);
                            break;
                        }
                    }
                }
                return _GroupModeSQLPolimorfismo;
            }
        }

        /// <summary>
        /// Conjunto is not set here; only a named argument sets it, and only Conjunto mode reads
        /// it.
        /// </summary>
        public YodaGroupModeAttribute(YodaGroupMode a_mode, string a_field)
        {
            Mode = a_mode;
            Property = a_field;
        }
    }
}
